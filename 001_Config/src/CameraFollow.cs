/*
 * After each frame's updates, moves this camera to a point and orthographic size derived from the
 * player's balls, easing the size, and publishes the result in static fields for other code.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    /// <summary>
    /// 需要跟随的目标，主
    /// </summary>
    public Vector3 Target;

    public static float SizeFen1;
    public static Camera selfCamera;

    public static float Size = 0;
    public static float ScaleSize;
    
    private float sqrmanitude;
    private float view,r;
    private Vector4 rect;

    void Start () 
    {
        selfCamera = GetComponent<Camera>();
        selfCamera.farClipPlane = 1500f;
        selfCamera.nearClipPlane = -1500f;
        selfCamera.depth = -3;

    }

    void LateUpdate () 
    {
        if (PlayerManager.instance.SelfPlayerBalls != null && PlayerManager.instance.SelfPlayerBalls.Count > 0)
        {
            GetOrthAndtarget();
            transform.position = Target;

            // The size eases toward view at a rate of 5 × deltaTime and stops once within 0.01.
            if (Mathf.Abs(view - selfCamera.orthographicSize) > 0.01f)
            {
                selfCamera.orthographicSize = Mathf.Lerp(selfCamera.orthographicSize, view, 5 * Time.deltaTime);
            }
            // Size, ScaleSize and SizeFen1 keep their last values while the player has no balls.
            Size = selfCamera.orthographicSize;
            ScaleSize = Size * 0.0015f;
            SizeFen1 = 1f / Size;
        }
    }

    /// <summary>
    /// 根据球球面积和数量，重新设定视角,获得摄像头的位置
    /// </summary>
    void GetOrthAndtarget() 
    {
        rect = PlayerManager.instance.GetPlayerView();
        r = rect.w;

        // With r taken from rect.w, this gives 8·√r below about r = 28.4 and 1.5·r above it,
        // clamped to 10..100: r = 4 gives 16, and r = 100 gives 100.
        view = Mathf.Min(Mathf.Max(r * Mathf.Max(8 / Mathf.Sqrt(r), 1.5f), 10f),100);
        Target = new Vector3(rect.x, rect.y, 0);
    }

}
