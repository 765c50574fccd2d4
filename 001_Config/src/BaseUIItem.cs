using UnityEngine;

// Base of the list rows and small parts inside panels.
public class BaseUIItem : MonoBehaviour
{
    public GameObject SelfGO;
    public Transform SelfTF;

    public virtual void Awake()
    {
        SelfGO = gameObject;
        SelfTF = transform;
    }

    public virtual void Start()
    {
    }
}
