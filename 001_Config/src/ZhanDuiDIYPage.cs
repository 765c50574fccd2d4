/*
 * Lets the player compose a corp logo from one of 28 icon shapes, a front colour and a back
 * colour, and submits the choice as one packed integer. Open unpacks the current ClassicLogo into
 * the three selections. The arrow and swatch handlers update the preview. OnOK packs the
 * selections and sends the update, and on success the shared corp info is changed and OnUpdate is
 * raised.
 */
using UnityEngine;
using usercmd;

public class ZhanDuiDIYPage : BasePanel
{
    public UITexture IconBack;
    public UITexture FirstIcon;

    private int selectFrontColor;
    private int selectBackColor;
    private int selectIcon = 1;
    private int iconID;

    public System.Action OnUpdate;

    public override void Awake()
    {
        base.Awake();
        UIReference Reference = base.GetComponent<UIReference>();
        if (Reference != null)
        {
            // Objects 4 to 15 are the twelve swatches: the first six take front colours and the
            // last six take back colours. Each swatch is renamed to its offset so the shared
            // handler can recover it; for example, object 11 becomes "7", which gives back colour
            // 1.
            for (int i = 4; i < 16; i++)
            {
                Reference.ObjectList[i].GetComponent<UITexture>().color = (i - 4) < 6 ? GameData.ZhanDuiFrontColor[(i - 4) % 6] : GameData.ZhanDuiBackColor[(i - 4) % 6];
                Reference.ObjectList[i].name = (i - 4).ToString();
                Reference.ObjectList[i].AddComponent<MyUIButtonListener>().onClick = (go) =>
                {
                    int index = int.Parse(go.name);
                    ColorClick(index < 6, index % 6);
                };
            }

            Reference.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = (go) => { ChangeClick(true); };
            Reference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (go) => { ChangeClick(false); };

            FirstIcon = Reference.ObjectList[0].GetComponent<UITexture>();
            IconBack = Reference.ObjectList[1].GetComponent<UITexture>();
        }
    }

    public override void Open()
    {
        base.Open();
        iconID = UINetData.Instance.SelfCorpInfo.ClassicLogo;
        // Values below 10 count as having no packed logo. selectIcon is set to 2 so the left step
        // in ChangeClick lands on icon 1, and both colours start at 0.
        if (iconID < 10)
        {
            selectIcon = 2;
            ChangeClick(true);
            ColorClick(true ,0);
            ColorClick(false, 0);
        }
        else
        {
            // This reverses OnOK's packing, with +1 offsetting the decrement that
            // ChangeClick(true) does next. For example, 5003002 gives 5+1=6, stepped back to icon
            // 5, then front colour 3 and back colour 2.
            selectIcon = iconID / 1000000 + 1;
            iconID = iconID % 1000000;
            selectFrontColor = iconID / 1000;
            selectBackColor = iconID % 1000;

            ChangeClick(true);
            ColorClick(true, selectFrontColor);
            ColorClick(false, selectBackColor);
        }
    }

    void ChangeClick(bool left)
    {
        // Stepping wraps within 1 to 28 in both directions, so left from 1 goes to 28 and right
        // from 28 goes to 1.
        if (left)
        {
            selectIcon--;
            if(selectIcon<1)
            {
                selectIcon = 28;
            }
        }
        else
        {
            selectIcon++;
            if(selectIcon>28)
            {
                selectIcon = 1;
            }
        }
        FirstIcon.mainTexture = ResManager.GetResouse<Texture2D>("ZDDIY" + selectIcon);
    }

    void ColorClick(bool isfront ,int id)
    {
        if (isfront)
        {
            FirstIcon.color = GameData.ZhanDuiFrontColor[id];
            selectFrontColor = id;
        }
        else
        {
            IconBack.color = GameData.ZhanDuiBackColor[id];
            selectBackColor = id;
        }
    }

    public void OnOK()
    {
        // Packs the selections as icon*1000000 + front*1000 + back; for example, icon 12, front 4
        // and back 1 give 12004001.
        iconID = selectIcon * 1000 * 1000 + selectFrontColor * 1000 + selectBackColor;
        NetworkUpdater.instance.UpdateCorpLogo(OnChangeIcon, UINetData.Instance.SelfCorpInfo.CorpId, string.Empty, iconID);
       
    }

    void OnChangeIcon(usercmd.RetErrorMsg msg)
    {
        ResultCode code = (ResultCode)(int)msg.RetCode;

        if (code == ResultCode.ResultCode_Successed)
        {
            // If the preview widget is gone by the time the reply arrives, nothing is updated.
            if (FirstIcon == null)
            { 
                return;
            }
            PopMessageUIItem.Show(782);
            // Logo is cleared because ZhanDuiIconPop.Open reads ClassicLogo only when Logo is
            // empty.
            UINetData.Instance.SelfCorpInfo.ClassicLogo = iconID;
            UINetData.Instance.SelfCorpInfo.Logo = string.Empty;

            if (OnUpdate != null)
            {
                OnUpdate();
            }
        }
    }
}
