/*
 * Attaches an equipment effect under a ControlBase's transform, shows it while SelfDC's Score is
 * at least 281, and turns it toward the ball's movement. Create sets the ControlBase and parent.
 * SetEffect loads the effect by id the way TargetEffectScale does, but uses Icon, scale 2.4 and no
 * z offset.
 */
using UnityEngine;
using Config.ConfigObj;
public class TargetTWScale : MonoBehaviour
{

    public const string OBName = "TargetTW";

    Transform SelfTF;

    ControlBase selfCB;

    public static TargetTWScale Create(ControlBase cb)
    {
        GameObject go = new GameObject(OBName);
        go.transform.parent = cb.SelfTF;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
        TargetTWScale tw = go.AddComponent<TargetTWScale>();
        tw.selfCB = cb;
        return tw;
    }

    void Awake()
    {
        SelfTF = transform;
    }



    /// <summary>
    /// 当前的特效
    /// </summary>
    GameObject curP;
    int curid = 0;

    public void SetEffect(int id)
    {
        // A different id destroys the current effect so it is reloaded below. The same id keeps
        // the effect.
        if (curP != null && curid != id)
        {
            GameObject.Destroy(curP);
            curP = null;
        }
        curid = id;
        if (curP == null)
        {
            curP = ResManager.GetGameObj(ShopConfig.getEquip(id).Icon);
            if (curP != null)
            {
                curP.transform.parent = SelfTF;
                curP.transform.localPosition = Vector3.zero;
                curP.transform.localScale = Vector3.one * 2.4f;
                curP.transform.localRotation = Quaternion.identity;
                UICenter.ResetShader(curP);
            }
        }
    }

    void LateUpdate()
    {
        if (curP != null)
        {
            if (selfCB.SelfDC.Score >= 281f)
            {
                if (!curP.activeInHierarchy)
                {
                    curP.SetActive(true);
                }
                // The effect turns only when squared velocity is above 0.001, so a stopped ball
                // keeps its last heading. FromToRotation maps local +x onto NetVelocity. Lerp
                // closes 12 times deltaTime of the gap each frame, about 0.2 at 60 fps.
                if (selfCB.NetVelocity.sqrMagnitude > 0.001f)
                { SelfTF.localRotation = Quaternion.Lerp(SelfTF.localRotation, Quaternion.FromToRotation(Vector3.right, selfCB.NetVelocity), 12f * Time.deltaTime); }
            }
            else
            {
                // Below the threshold the effect is hidden, and its last rotation is kept.
                if (curP.activeInHierarchy)
                {
                    curP.SetActive(false);
                }
            }
        }
    }

}
