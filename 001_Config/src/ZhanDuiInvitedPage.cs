/*
 * Shows the first pending team invitation held by ZhanDuiMainPanel and sends the player's answer.
 * Open fills the card from curCorpInviting.Inviting[0]. It lays the card out for a type 1 invite,
 * answered through AgreeToCreateCorp, or a type 2 invite, answered through AgreeToJoinCorp. OK and
 * No send the matching request with 1 or 0. After that the player either moves into the accepted
 * team, or the head invitation is dropped and the next one shown, with the main panel taking over
 * once none remain. The invitation list and the counter in UINetData are shared with the main
 * panel, and both are edited here.
 */
using System;
using UnityEngine;

public class ZhanDuiInvitedPage : BasePanel
{
    UITexture Icon;
    UITexture IconBox;
    UILabel Name;
    UILabel Des;
    UILabel Title;
    UILabel Rank;
    UILabel Cup;
    UILabel Fans;
    GameObject xianSp;

    /// <summary>
    /// The invitation on screen, always the head of the shared list at the last Open; OK and No
    /// read its type, team ID and name from here.
    /// </summary>
    usercmd.InvitingItem curInviting;

    public override void Awake()
    {
        base.Awake();

        // Children are found by fixed position in the UIReference list: 0 is the title, 1
        // declines, 2 accepts, 3 and 9 are the logo and its frame, 4 to 8 are text labels, and 10
        // is toggled together with the stats labels.
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            Title = r.ObjectList[0].GetComponent<UILabel>();

            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => { OK(); };
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (GameObject go) => { No(); };

            Icon = r.ObjectList[3].GetComponent<UITexture>();
            IconBox = r.ObjectList[9].GetComponent<UITexture>();
            Name = r.ObjectList[4].GetComponent<UILabel>();
            Des = r.ObjectList[5].GetComponent<UILabel>();
            Rank = r.ObjectList[6].GetComponent<UILabel>();
            Cup = r.ObjectList[7].GetComponent<UILabel>();
            Fans = r.ObjectList[8].GetComponent<UILabel>();
            xianSp = r.ObjectList[10];
        }
    }

    public override void Open()
    {
        base.Open();

        // Precondition: the list must be non-empty, which the main panel checks before opening
        // this page.
        curInviting = ZhanDuiMainPanel.instance.curCorpInviting.Inviting[0];
        // The logo arrives asynchronously, and the callback sets the texture whenever the download
        // finishes, so the text can be filled before the logo appears.
        DXLoad.instance.DownLoadZhanDuiIcon(curInviting.ClassicLogo,curInviting.Logo, (tex) => { Icon.mainTexture = tex; });
        // The frame is a texture resource whose name is built from the team level.
        IconBox.mainTexture = ResManager.GetResouse<Texture2D>("zdbox_" + curInviting.Level);

        Name.text = curInviting.CorpName;
        Des.text = curInviting.Desc;

        // Type 1 hides the rank, cup and fans labels and moves the name and description up to fill
        // the space; type 2 shows them. Any other value leaves visibility and positions as they
        // were last set.
        switch (curInviting.InviteType)
        {
            case 1:
                Rank.gameObject.SetActive(false);
                Cup.gameObject.SetActive(false);
                Fans.gameObject.SetActive(false);
                xianSp.SetActive(false);
                Title.text = LanguageManager.GetLanguage(4110, curInviting.Account + "");
                
                Icon.transform.localPosition = new Vector3(0, 42.8125f, 0);
                Name.transform.localPosition = new Vector3(0, -92, 0);
                Des.transform.localPosition = new Vector3(0, -138, 0);
                break;
            case 2:
                Rank.gameObject.SetActive(true);
                Cup.gameObject.SetActive(true);
                Fans.gameObject.SetActive(true);
                xianSp.SetActive(true);
                // A rank of zero or below shows a language string instead of a number.
                Rank.text = curInviting.Rank > 0 ? curInviting.Rank + "" : LanguageManager.GetLanguage(1681);
                Cup.text = curInviting.CupNum + "";
                Fans.text = curInviting.FansNum + "";
                Title.text = LanguageManager.GetLanguage(4111, curInviting.Account + "");
                Icon.transform.localPosition = new Vector3(0, 42.09f, 0);
                Name.transform.localPosition = new Vector3(0, -74, 0);
                Des.transform.localPosition = new Vector3(0, -114, 0);
                break;
        }
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Accepts the shown invitation; both request kinds pass 1 as the last argument, where No
    /// passes 0.
    /// </summary>
    void OK()
    {
        // On success every pending invitation is dropped and the counter zeroed, the player's team
        // ID is set, and the navigation stack is reset to just this team. Reopening the main panel
        // then loads the new team through Title1Click.
        Action okaction = () =>
        {
            UINetData.Instance.RelationStat.CorpMsg.CorpInvitNum = 0;
            ZhanDuiMainPanel.instance.curCorpInviting.Inviting.Clear();
            UINetData.Instance.SelfPlayerDetailInfo.CorpId = curInviting.CorpId;
            ZhanDuiMainPanel.CorpIDList.Clear();
            ZhanDuiMainPanel.CurCorpID = curInviting.CorpId;
            ZhanDuiMainPanel.instance.Open();
            // The name panel may not exist; when it does, CheckRedNum runs after the counter has
            // changed.
            if (BaseGameNameUIPanel.instance != null)
            {
                BaseGameNameUIPanel.instance.CheckRedNum();
            }
        };
        // A failed accept discards the invitation the same way a decline does: the counter drops
        // by one but never below zero, the head entry is removed, and the page reopens on the next
        // invitation or hands back to the main panel.
        Action failaction = () =>
        {
            if (UINetData.Instance.RelationStat.CorpMsg.CorpInvitNum > 0)
                UINetData.Instance.RelationStat.CorpMsg.CorpInvitNum--;
            ZhanDuiMainPanel.instance.curCorpInviting.Inviting.RemoveAt(0);
            if (ZhanDuiMainPanel.instance.curCorpInviting.Inviting.Count > 0)
            {
                Open();
            }
            else
            {
                ZhanDuiMainPanel.instance.Open();
            }
            if (BaseGameNameUIPanel.instance != null)
            {
                BaseGameNameUIPanel.instance.CheckRedNum();
            }
        };
        switch (curInviting.InviteType)
        {
            case 1:
                NetworkUpdater.instance.AgreeToCreateCorp((err) =>
                {
                    if (err.RetCode == 0)
                    {
                        okaction();
                        PopMessageUIItem.Show(4675);
                    }
                    else
                    {
                        failaction();
                    }
                }, curInviting.CorpId, 1);
                break;
            case 2:
                NetworkUpdater.instance.AgreeToJoinCorp((err) =>
                {
                    if (err.RetCode == 0)
                    {
                        okaction();
                        PopMessageUIItem.Show(LanguageManager.GetLanguage(4897, curInviting.CorpName));
                    }
                    else
                    {
                        failaction();
                    }
                }, curInviting.CorpId, 1);
                break;
        }
    }

    void No()
    {
        // Same steps as failaction in OK.
        Action noaction = () =>
        {
            if (UINetData.Instance.RelationStat.CorpMsg.CorpInvitNum > 0)
                UINetData.Instance.RelationStat.CorpMsg.CorpInvitNum--;
            ZhanDuiMainPanel.instance.curCorpInviting.Inviting.RemoveAt(0);
            if (ZhanDuiMainPanel.instance.curCorpInviting.Inviting.Count > 0)
            {
                Open();
            }
            else
            {
                ZhanDuiMainPanel.instance.Open();
            }
            if (BaseGameNameUIPanel.instance != null)
            {
                BaseGameNameUIPanel.instance.CheckRedNum();
            }
        };
        switch (curInviting.InviteType)
        {
            case 1:
                NetworkUpdater.instance.AgreeToCreateCorp((err) =>
                {
                    if(err.RetCode == 0)
                    {
                        PopMessageUIItem.Show(4677);
                    }
                    // Runs whatever the server answers, so the invitation is removed locally even
                    // when the decline fails; only the confirmation message depends on RetCode 0.
                    noaction();
                }, curInviting.CorpId, 0);
                break;
            case 2:
                NetworkUpdater.instance.AgreeToJoinCorp((err) =>
                {
                    if (err.RetCode == 0)
                    {
                        PopMessageUIItem.Show(4676);
                    }
                    noaction();
                }, curInviting.CorpId, 0);
                break;
        }
    }
}
