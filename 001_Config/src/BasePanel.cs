/*
 * Base behaviour for UI panels. Awake caches the UIPlayTween and UIPanel on the same object, looks
 * up a parameterless static Init declared on the runtime type, invokes it if found, and marks the
 * panel awake. Open activates the object and runs Awake itself if that has not happened yet. Close
 * releases the shared curTempPanel slot when it points at this panel. The remaining helpers wrap
 * component and child lookups so that a null object or transform yields null.
 */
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
    public UIPlayTween PlayTween;
    public UIPanel curUIPanel;
    public virtual void Awake()
    {
        PlayTween = GetComponent<UIPlayTween>();
        curUIPanel = GetComponent<UIPanel>();
        // GetMethod is given no FlattenHierarchy flag, so only an Init declared on the concrete
        // panel type is found; a panel without one simply skips this step.
        System.Reflection.MethodInfo mi = this.GetType().GetMethod("Init", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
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
        gameObject.SetActive(true);
        // Awake sets isAwake, so calling Open again does not repeat Awake through this path.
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
        // The shared slot is cleared only when this panel owns it, so closing some other panel
        // leaves the current one registered.
        if (curTempPanel == this)
            curTempPanel = null;
    }
    #endregion

    private BasePanel pLastOpenPanel;
    public void OpenAfterClosed(BasePanel panel)
    {
        // Only the first panel passed, or the same one again, is opened; any other panel is
        // ignored until StopAfterClosed clears the record.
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

    public T Add<T>(GameObject go) where T : Component
    {
        // AddMissingComponent returns the existing component when there is one, so repeated calls
        // do not stack duplicates.
        return go == null ? null : NGUITools.AddMissingComponent<T>(go);
    }

    public T Add<T>(Transform tf) where T : Component
    {
        return tf == null ? null : Add<T>(tf.gameObject);
    }

    public T Get<T>(GameObject go) where T : Component
    {
        return go == null ? null : go.GetComponent<T>();
    }

    public T Get<T>(Transform tf) where T : Component
    {
        return tf == null ? null : tf.GetComponent<T>();
    }

    public Transform Get(string path)
    {
        return transform.Find(path);
    }

    public Transform Get(Transform parent, string path)
    {
        return parent == null ? null : parent.Find(path);
    }
}
