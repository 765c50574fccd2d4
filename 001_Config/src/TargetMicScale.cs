/*
 * Scales a mic marker to camera size over parent scale, clamped to 0.001 to 0.017, updating on
 * every other frame from a random start parity. It is placed at local y -0.8.
 */
using UnityEngine;

public class TargetMicScale : MonoBehaviour
{

    public Transform Parent;
    public float Scale = 0.02f;
    public float Key = 0.002f;
    int count;

    // Use this for initialization
    void Start()
    {
        transform.localPosition = new Vector3(0f, -1f + 0.2f, -0.05f);
        transform.localRotation = Quaternion.identity;
        count = Random.Range(0, 2);
    }

    // Update is called once per frame
    void Update()
    {
        if ((count & 1) == 1)
        {
            transform.localScale = Vector3.one * Mathf.Clamp((CameraFollow.Size * Key) / Parent.localScale.x, 0.001f, 0.017f);
        }
        count++;
    }
}
