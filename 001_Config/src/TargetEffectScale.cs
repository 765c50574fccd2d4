/*
 * Makes an empty child that holds one equipment effect, and shows that effect only while the
 * linked DrawCircle's Score is at least 281. Create sets the parent and the DrawCircle. SetEffect
 * then loads, replaces or keeps the effect by id, and LateUpdate switches it on or off each frame.
 * The 281 threshold matches the one TargetEquipments and TargetTWScale use.
 */
using UnityEngine;
using Config.ConfigObj;

public class TargetEffectScale : MonoBehaviour
{

    public const string ObName = "TargetEffect";
    public Transform[] Children = new Transform[2];
    Transform SelfTF;
    DrawCircle selfDraw;
    /// <summary>
    /// 当前的特效
    /// </summary>
    GameObject curP;
    int curid = 0;

    public static TargetEffectScale Create(Transform Parent, DrawCircle dc)
    {
        GameObject go = new GameObject(ObName);
        go.transform.parent = Parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
        TargetEffectScale tw = go.AddComponent<TargetEffectScale>();
        tw.selfDraw = dc;
        tw.SelfTF = go.transform;
        return tw;
    }

    public void SetEffect(int id)
    {
        // A different id destroys the current effect so the block below reloads it. Calling again
        // with the same id and an effect in place leaves that effect alone.
        if (curP != null && curid != id)
        {
            GameObject.Destroy(curP);
            curP = null;
        }
        curid = id;
        if (curP == null)
        {
            curP = ResManager.GetGameObj(ShopConfig.getEquip(id).IconP);
            if (curP != null)
            {
                curP.transform.parent = SelfTF;
                // Offset 0.005 units toward negative local z and enlarged 3.25 times. The model in
                // TargetTWScale uses scale 2.4 with no offset.
                curP.transform.localPosition = Vector3.zero - Vector3.forward * 0.005f;
                curP.transform.localScale = Vector3.one * 3.25f;
                curP.transform.localRotation = Quaternion.identity;
                // Only for id 2009: child Quad1 shows outside Team rooms, and child Quad3, if
                // present, shows only in Team rooms. A missing Quad1 would throw here.
                if (id == 2009)
                {
                    curP.transform.FindChild("Quad1").gameObject.SetActive(!(PlayerManager.instance.curRoomType == RoomType.Team));
                    if (curP.transform.FindChild("Quad3") != null)
                    {
                        curP.transform.FindChild("Quad3").gameObject.SetActive(PlayerManager.instance.curRoomType == RoomType.Team);
                    }
                }
                UICenter.ResetShader(curP);
            }
        }
    }

    void LateUpdate()
    {
        if (curP != null)
        {
            if (selfDraw.Score >= 281f)
            {
                // SetActive is called only when the state must change, not on every frame.
                if (!curP.activeInHierarchy)
                {
                    curP.SetActive(true);
                }
            }
            else
            {
                if (curP.activeInHierarchy)
                {
                    curP.SetActive(false);
                }
            }
        }
    }
}
