using System.Reflection;
using UnityEngine;

//直接继承UIPanel需要添加UnPanel组件（与unity自身有冲突）
public abstract class BasePanel : MonoBehaviour
{
    public static BasePanel curTempPanel;
    public static BasePanel curPopTempPanel;
    public static BasePanel lastPanel;

    public virtual void LoadPrefabDone()
    {

    }
    #region Unity
    bool isAwake = false;
    public virtual void Awake()
    {
        System.Reflection.MethodInfo mi = this.GetType().GetMethod("Init", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        if (mi != null)
            mi.Invoke(null, null);

        isAwake = true;
    }
    public virtual void Start()
    {

    }
    public virtual void OnDestroy()
    {
    }
    //是否接收更新
    protected bool bIsRev;
    protected bool bIsOpen;
    public virtual void Update()
    {

    }
    #endregion
    #region 子界面
    //开始刷新调用
    public virtual void Open()
    {
        if (!isAwake)
            Awake();
        lastPanel = null;
    }
    //刷新调用
    public virtual void Refresh()
    {

    }
    //关闭调用
    public virtual void Close()
    {
        
    }
    #endregion

    private BasePanel pLastOpenPanel;
    public void OpenAfterClosed(BasePanel panel)
    {
        if (pLastOpenPanel==null || pLastOpenPanel==panel)
        {
            pLastOpenPanel = panel;
            panel.Open();
        }
    }

    public void StopAfterClosed()
    {
        pLastOpenPanel = null;
    }
}
