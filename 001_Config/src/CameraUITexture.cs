using UnityEngine;

// Shows what mCamera sees in the UITexture on the same object.
public class CameraUITexture : MonoBehaviour
{
    public Camera mCamera;

    void Start()
    {
        UITexture tex = GetComponent<UITexture>();
        if (mCamera == null || tex == null)
        {
            return;
        }
        RenderTexture rt = new RenderTexture(tex.width, tex.height, 24);
        mCamera.targetTexture = rt;
        tex.mainTexture = rt;
    }
}
