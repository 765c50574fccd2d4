/*
 * Shows a player's name and avatar with an optional VIP frame. Init caches widgets from
 * UIReference slots once and remembers the name label's starting color and effect. SetInfo sets
 * the name, avatar and VIP look together, SetVip changes only the frame, and Reset clears the VIP
 * look. The remembered color and effect are passed to GameUtils.SetVipColor, and SetOriginal
 * replaces them.
 */
using UnityEngine;

public class PlayerNameItem : MonoBehaviour 
{
    UILabel Name;
    UITexture Icon;
    UIReference r;
    Color Original;
    UILabel.Effect OriginalEffect;
    UITexture VipCircle;
    UITexture VipBack;
    UITexture VipNum;
    public void Awake()
    {
        Init();
    }

    /// <summary>
    /// SetInfo, SetVip and Reset each call Init first, so they work even when called before Unity
    /// has run Awake.
    /// </summary>
    void Init()
    {
        if (r == null)
        {
            r = GetComponent<UIReference>();
            Name = r.ObjectList[2].GetComponent<UILabel>();
            Icon = r.ObjectList[4].GetComponent<UITexture>();
            Original = Name.color;
            OriginalEffect = Name.effectStyle;
            VipCircle = r.ObjectList[0].GetComponent<UITexture>();
            VipBack = r.ObjectList[1].GetComponent<UITexture>();
            VipNum = r.ObjectList[3].GetComponent<UITexture>();
        }
    }

    /// <summary>
    /// Call this only after Awake or Init has run; otherwise Init later overwrites these values
    /// with the label's current color and effect.
    /// </summary>
    public void SetOriginal(Color color,UILabel.Effect Effect = UILabel.Effect.None)
    {
        Original = color;
        OriginalEffect = Effect;
    }

	public void SetInfo(uint card, uint level, string name = null, uint icon = 10000,string passicon = null)
    {
        Init();
        // A null name leaves the label's text and color untouched.
        if(name != null)
        Name.text = name;
        // An icon of 10000 or more, which is the default, leaves the avatar as it is.
        if (icon < 10000)
        {
            DXLoad.instance.DownLoadIcon((int)icon, passicon, (Texture2D texture)=>
            {
                Icon.mainTexture = texture;
            });
        }
        // The VIP frame appears only with a nonzero card and a positive level; the textures are
        // named from both, so card 2 and level 3 give "Pkuang_V3_2" and "Pkuang_VP2".
        if (card != 0 && level > 0)
        {
            if (name != null)
            GameUtils.SetVipColor(true, Name, Original);
            VipCircle.gameObject.SetActive(true);
            VipNum.mainTexture = ResManager.GetResouse<Texture2D>("Pkuang_V" + level + "_" + card);
            VipBack.mainTexture = ResManager.GetResouse<Texture2D>("Pkuang_VP" + card);
            // Avatars wider than 100 use the "VIPkuang_" ring and narrower ones the "VIPkuangx_"
            // ring.
            if (Icon.width > 100)
            {
                VipCircle.mainTexture = ResManager.GetResouse<Texture2D>("VIPkuang_" + card); ;
            }
            else
            {
                VipCircle.mainTexture = ResManager.GetResouse<Texture2D>("VIPkuangx_" + card); ;
            }
        }
        else
        {
            if (name != null)
            GameUtils.SetVipColor(false, Name, Original, OriginalEffect);
            VipCircle.gameObject.SetActive(false);
       }
    }

    public void SetVip(uint card, uint level)
    {
        Init();
        if (card != 0 && level > 0)
        {
            VipCircle.gameObject.SetActive(true);
            VipNum.mainTexture = ResManager.GetResouse<Texture2D>("Pkuang_V" + level + "_" + card);
            VipBack.mainTexture = ResManager.GetResouse<Texture2D>("Pkuang_VP" + card);
            if (Icon.width > 100)
            {
                VipCircle.mainTexture = ResManager.GetResouse<Texture2D>("VIPkuang_" + card); ;
            }
            else
            {
                VipCircle.mainTexture = ResManager.GetResouse<Texture2D>("VIPkuangx_" + card); ;
            }
        }
        else
        {
            VipCircle.gameObject.SetActive(false);
        }
    }

    public void Reset()
    {
        Init();
        GameUtils.SetVipColor(false, Name, Original, OriginalEffect);
        VipCircle.gameObject.SetActive(false);
     }
}
