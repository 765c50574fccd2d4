using UnityEngine;

// Base of the pop-up panels that UICenter opens over the current screen (one current: UICenter.instance.CurUIPopPanel).
public class BaseUIPopPanel : MonoBehaviour
{
    // LBS定位请求的来源 (NetworkUpdater.GetGPS的_getGPSType)
    public static class LBSType
    {
        public const int Normal = 0;
        public const int yao = 1;
        public const int Radar = 2;
    }

    static UIPopPanelType delayType = UIPopPanelType.None;

    // 当前弹窗关闭后再打开
    public static void DelayOpen(UIPopPanelType type)
    {
        if (UICenter.instance.CurUIPopPanel == UIPopPanelType.None)
        {
            UICenter.instance.OpenPopPanel(type);
        }
        else
        {
            delayType = type;
        }
    }

    public static UIPopPanelType TakeDelayOpen()
    {
        UIPopPanelType type = delayType;
        delayType = UIPopPanelType.None;
        return type;
    }

    public UIPopPanelType curPanel = UIPopPanelType.None;

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }

    public T Add<T>(GameObject go) where T : Component
    {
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
