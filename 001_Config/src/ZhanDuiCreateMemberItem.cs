/*
 * Shows one member slot on the corp creation page. The slot is either an empty placeholder whose
 * button invites a member, or the member's icon, account name and a leader marker; clicking the
 * icon opens that member's mini-info panel.
 */
using UnityEngine;
using usercmd;

public class ZhanDuiCreateMemberItem : MonoBehaviour
{
    GameObject EmptyGO;
    GameObject RootGO;
    UITexture Icon;
    UILabel Namelable;
    GameObject LeaderGO;
    UISprite StateSprite;

    CorpUser curData;

    void Awake()
    {
        UIReference Reference = GetComponent<UIReference>();
        if (Reference != null)
        {

            EmptyGO = Reference.ObjectList[0];
            RootGO = Reference.ObjectList[1];

            // The invite handler is taken from ZhanDuiCreatePage.instance when Awake runs, so that
            // page's instance must already exist when this item awakes.
            Reference.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = ZhanDuiCreatePage.instance.InviteMember;
            Icon = Reference.ObjectList[3].GetComponent<UITexture>();
            Reference.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = IconClick;
            Namelable = Reference.ObjectList[4].GetComponent<UILabel>();
            LeaderGO = Reference.ObjectList[5];
            StateSprite = Reference.ObjectList[6].GetComponent<UISprite>();
        }
    }

    public void SetInfo(CorpUser data)
    {
        curData = data;
        // A null member shows the placeholder and returns early; the old texture and name are
        // hidden, not cleared.
        EmptyGO.SetActive(data == null);
        RootGO.SetActive(data != null);
        if (data == null)
        {
            return;
        }

        // A non-empty PassIcon takes priority; otherwise the numeric Icon is turned into a string
        // and loaded.
        DXLoad.instance.DownLoadTexture(!string.IsNullOrEmpty(data.PassIcon)? data.PassIcon:data.Icon.ToString(), tex=> {
            Icon.mainTexture = tex;
        });
        Namelable.text = data.Account;
        // The leader marker compares against the corp held by ZhanDuiMainPanel.instance, not
        // against anything passed to SetInfo.
        LeaderGO.SetActive(data.Id == ZhanDuiMainPanel.instance.curCorpInfo.Leader);

        StateSprite.enabled = false;
    }

    void IconClick(GameObject go)
    {
        if (curData != null)
        {
            PlayerMiniInfoUIPanel.Show(curData.Id, null, null, true);
        }
    }
}
