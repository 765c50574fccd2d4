/*
 * Draws one player's avatar on the ladder: the round icon, two frame textures chosen by the
 * player's level, and optional effects. Awake caches the materials and the anchor for effects, and
 * SetInfo must then be called with ladder data before the icon does anything. Clicking the icon
 * opens the mini profile for the stored player, and Disable removes the effect that marks the
 * local player.
 */
using UnityEngine;

public class AccumulationIconItem : MonoBehaviour
{
    private Material Level;
    private GameObject LevelBottomObj;
    private Material LevelBottom;
    private GameObject OtherObj;
    private Material Icon;
    private Transform EffectTrans;
    private UIReference r;

    private usercmd.RLadderInfo Info;

    /// <summary>
    /// The r == null guard makes a second Awake call a no-op. Reading Renderer.material gives each
    /// renderer its own material instance, so setting textures later changes only this icon.
    /// </summary>
    void Awake()
    {
        if(r == null)
        {
            r = GetComponent<UIReference>();
            LevelBottomObj = r.ObjectList[0];
            LevelBottom = r.Get<Renderer>(0).material;            
            Level = r.Get<Renderer>(1).material;
            Icon = r.Get<Renderer>(2).material;
            NGUITools.AddMissingComponent<MyUIButtonListener>(r.ObjectList[2]).onClick = OnClickIcon;
            EffectTrans = r.ObjectList[3].transform;
        }
    }

    public void SetInfo(usercmd.RLadderInfo Info)
    {
        if(Info == null)
        {
            return;
        }
        this.Info = Info;       
        // The extra bottom frame object is shown only when the entry is the local player.
        LevelBottomObj.SetActive(Info.Id == LocalDataManager.ID);
        // The icon texture arrives later through the callback, while the frame textures below are
        // set at once.
        DXLoad.instance.DownLoadIcon((int)Info.Icon, Info.PassIcon, (tex) =>
        {
            Icon.mainTexture = tex;
        });
        // The frame texture names come from the level, e.g. Level 3 gives "touxiangkuang_x_3" and
        // "touxiangkuang_3".
        LevelBottom.mainTexture = AccUtils.LoadTexture("touxiangkuang_x_" + Info.Level);
        Level.mainTexture = AccUtils.LoadTexture("touxiangkuang_" + Info.Level);
    }

    private GameObject IsSelfFX;
    public void SetIsSelf(bool isself)
    {
        // Passing false adds nothing and does not remove an effect that is already there; only
        // Disable removes it.
        if(isself)
        {
            IsSelfFX = AccUtils.LoadEffect("ZiJiTouXiang", EffectTrans);
        }
    }

    public void PlayEffect(string name,bool destroy,float time)
    {
        GameObject fx = AccUtils.LoadEffect(name, EffectTrans);
        // When destroy is false, the effect stays under EffectTrans until that object goes away.
        if(destroy)
        {
            GameObject.Destroy(fx, time);
        }
    }

    public void Disable()
    {
        if (IsSelfFX != null)
            GameObject.Destroy(IsSelfFX);
    }

    public void OnClickIcon(GameObject go)
    {
        // Clicks made before SetInfo has stored any data are ignored.
        if (Info == null)
        {
            return;
        }
        PlayerMiniInfoUIPanel.Show(Info.Id, null, null, true);
    }
}
