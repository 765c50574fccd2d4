/*
 * Drives a moving food ball that draws with the NormalMove shape and the player's FoodIconID
 * material. When it has a food icon and no playing animation, it starts at a random tilt and turns
 * to face its direction of travel.
 */
using UnityEngine;

public class ControlStaticMove : ControlBase
{
    Vector3 euler;
    bool canRota = false;
    /// <summary>
    /// A random whole-degree tilt from 0 to 359 around z, picked once when the instance is created.
    /// </summary>
    Vector3 RAngles;

    protected override void Awake()
    {
        base.Awake();
        SelfDC.curDrawType = DrawCircle.DrawType.NormalMove;
        RAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(0, 360));
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Only balls with a food icon and no running animation rotate; the others stay at zero
        // rotation.
        canRota = (SelfDC.curAnimation == null || !SelfDC.curAnimation.isPlaying) && SelfDC.FoodIconID > 0;
        if (canRota)
        {
            SelfTF.localEulerAngles = RAngles;
        }
        else
        {
            SelfTF.localEulerAngles = Vector3.zero;
        }
    }

    protected void Update()
    {
        NetMoveing();

        if (canRota && NetVelocity.sqrMagnitude > 0.002f)
        {
            // Z is dropped so the turn stays in the plane. Resetting the x and y Euler angles
            // afterwards keeps the rotation a pure spin about z, with the ball's up axis toward
            // travel.
            NetVelocity.z = 0;
            SelfTF.localRotation = Quaternion.Lerp(SelfTF.localRotation, Quaternion.FromToRotation(Vector3.up, NetVelocity), 12f * Time.deltaTime);
            euler = SelfTF.eulerAngles;
            euler.y = 0f;
            euler.x = 0f;
            SelfTF.eulerAngles = euler;
        }
    }

    public override void SetPlayer(ulong playerid, string pname)
    {
        if (playerid > 0)
        {
            base.SetPlayer(playerid, pname);
            SelfDC.SetIconID(0, PlayerManager.instance.PlayerDic[playerid].FoodIconID);
        }
    }
}
