/// <summary>
/// AbCacheInfo 的另一半：加载完成的字符串回调
/// </summary>
public partial class AbCacheInfo
{
    /// <summary>
    /// Appends cb to listCallBack, creating the list on first use; a repeated cb is added again.
    /// </summary>
    public void addCB(AbResMgr.NotifyHandlerString cb)
    {
        if (listCallBack == null)
        {
            listCallBack = new System.Collections.Generic.List<AbResMgr.NotifyHandlerString>();
        }
        listCallBack.Add(cb);
    }
}
