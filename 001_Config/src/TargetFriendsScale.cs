/*
 * Sizes a friend marker to the camera size relative to its parent, and hides its renderer while
 * the parent looks too small. Start places the marker and hides it; Update does its work only on
 * every other frame.
 */
using UnityEngine;

public class TargetFriendsScale : MonoBehaviour
{

    public Renderer renderer;
    public Transform Parent;
    public float Scale = 0.02f;
    public float Key = 0.002f;
    int count;

    // Use this for initialization
    void Start()
    {
        // Random.Range with ints excludes the top, so this gives 0 or 1. Markers therefore split
        // their updates across alternate frames.
        count = Random.Range(0, 2);
        transform.localPosition = new Vector3(0f, 0.5f, -0.05f);
        transform.localRotation = Quaternion.identity;
        renderer = GetComponentInChildren<Renderer>();
        renderer.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if ((count & 1) == 1)
        {
            if (Parent.localScale.x * CameraFollow.SizeFen1 > 0.05f)
            {
                // Example: Size 10, Key 0.002, parent x scale 2 gives 0.01, which lies inside the
                // 0.001 to 0.017 clamp.
                transform.localScale = Vector3.one * Mathf.Clamp((CameraFollow.Size * Key) / Parent.localScale.x, 0.001f, 0.017f);
                if (!renderer.enabled)
                {
                    renderer.enabled = true;
                }
            }
            else
            {
                if (renderer.enabled)
                {
                    renderer.enabled = false;
                }
            }
        }
        count++;
    }
}
