using UnityEngine;

// Base of the full screens that UICenter switches (one current: UICenter.instance.CurUIPanel).
public class BaseUIPanel : MonoBehaviour
{
    public UIPanelType curPanel = UIPanelType.None;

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
