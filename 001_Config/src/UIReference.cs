using System.Collections.Generic;
using UnityEngine;

// The list of a prefab's parts, filled by the prefab; panels reach their widgets by index.
public class UIReference : MonoBehaviour
{
    public List<GameObject> ObjectList = new List<GameObject>();

    public T Get<T>(int index) where T : Component
    {
        return ObjectList[index].GetComponent<T>();
    }
}
