using UnityEngine;

// Keeps the renderers of an effect at the sorting order of the UIPanel it sits in.
public class RenderQueue : MonoBehaviour
{
    public int renderQueue;

    void LateUpdate()
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
        {
            r.sortingOrder = renderQueue;
        }
    }
}
