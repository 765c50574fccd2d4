/*
 * A corps detail window with five tabs (info, members, honour, messages, events), each backed by
 * its own page component. Awake takes the tab buttons, the event-count label and the page hosts
 * from the UIReference slots, then wires each button to a handler. Open stores the given CorpInfo
 * in the static curCorpInfo, selects the info tab and updates the event badge. Each tab handler
 * records State, highlights its button, opens its page and closes the other four, so one page is
 * visible at a time. The member rows and the member page read and write curCorpInfo, so Open must
 * run before those pages are used.
 */
using UnityEngine;
using usercmd;
using Config;
using chatspace;

public class ZhanDuiMainInfoPage : BasePanel
{

    /// <summary>
    /// Assigned in Awake; member rows use it to re-run EventCheck and reopen the member page after
    /// a leader change or kick.
    /// </summary>
    public static ZhanDuiMainInfoPage instance { get; private set; }

    private GameObject InfoTap;
    private GameObject MemberTap;
    private GameObject HonourTap;
    private GameObject MessageTap;
    private GameObject BigEventTap;

    private UILabel BigEventCount;

    public ZhanDuiInfoPage InfoPage { get; private set; }
    public ZhanDuiMemberPage MemberPage{ get; private set; }
    public ZhanDuiHonourPage HonourPage { get; private set; }
    public ZhanDuiMessagePage MessagePage { get; private set; }
    public ZhanDuiEventPage EventPage { get; private set; }

    /// <summary>
    /// 0 until a tab is chosen, then 1 info, 2 members, 3 honour, 4 events, 5 messages; Refresh
    /// reads it to decide which tab to redraw.
    /// </summary>
    private int State = 0;
    /// <summary>
    /// Static so member rows and the member page can read it; ZhanDuiMemberItem also writes the
    /// leader's Id into its Leader field.
    /// </summary>
    public static CorpInfo curCorpInfo;

    public override void Awake()
    {
        base.Awake();
        instance = this;
        // Slots 0–3 and 9 hold the tab buttons, 11 the event-count label, and 5–8 and 10 host the
        // pages in the same tab order.
        UIReference r = this.GetComponent<UIReference>();
        if (r != null)
        {
            InfoTap = r.ObjectList[0];
            r.ObjectList[0].AddComponent<MyUIButtonListener>().onClick = InfoTapClick;

            MemberTap = r.ObjectList[1];
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = MemberTapClick;

            HonourTap = r.ObjectList[2];
            r.ObjectList[2].AddComponent<MyUIButtonListener>().onClick = HonourTapClick;

            MessageTap = r.ObjectList[3];
            r.ObjectList[3].AddComponent<MyUIButtonListener>().onClick = MessageTapClick;

            BigEventTap = r.ObjectList[9];
            r.ObjectList[9].AddComponent<MyUIButtonListener>().onClick = BigEventTapClick;

            BigEventCount = r.ObjectList[11].GetComponent<UILabel>();


            // The pages are attached here at runtime, so without a UIReference these properties
            // stay null and every tab handler would fail.
            InfoPage = r.ObjectList[5].AddComponent<ZhanDuiInfoPage>();
            MemberPage = r.ObjectList[6].AddComponent<ZhanDuiMemberPage>();
            HonourPage = r.ObjectList[7].AddComponent<ZhanDuiHonourPage>();
            MessagePage = r.ObjectList[8].AddComponent<ZhanDuiMessagePage>();
            EventPage = r.ObjectList[10].AddComponent<ZhanDuiEventPage>();

        }
    }

    public void Open(CorpInfo info)
    {
        this.Open();

        // Set after the base Open and before the info tab opens and EventCheck runs, because
        // EventCheck compares this corps with the player's own.
        curCorpInfo = info;

        // The argument is ignored by every handler, which is why Refresh can pass null.
        InfoTapClick(InfoTap);

        EventCheck();
    }

    public void Refresh()
    {
        // Only states 1, 2 and 4 are redrawn; 0, 3 and 5 do nothing here.
        switch (State)
        {
            case 1:
                InfoTapClick(null);
                break;
            case 2:
                MemberTapClick(null);
                break;
            case 4:
                BigEventTapClick(null);
                break;
        }
    }

    private void InfoTapClick(GameObject go)
    {
        State = 1;
        OnSetButtonLight(InfoTap);
        InfoPage.Open();

        MemberPage.Close();
        HonourPage.Close();
        EventPage.Close();
        MessagePage.Close();
    
    }

    private void MemberTapClick(GameObject go)
    {
        State = 2;
        OnSetButtonLight(MemberTap);
        InfoPage.Close();

        MemberPage.Open();
        HonourPage.Close();
        EventPage.Close();
        MessagePage.Close();
    }

    private void HonourTapClick(GameObject go)
    {
        State = 3;
        OnSetButtonLight(HonourTap);

        InfoPage.Close();
        MemberPage.Close();
        HonourPage.Open();
        EventPage.Close();
        MessagePage.Close();
    }

    private void BigEventTapClick(GameObject go)
    {
        State = 4;
        OnSetButtonLight(BigEventTap);

        InfoPage.Close();
        MemberPage.Close();
        HonourPage.Close();
        EventPage.Open();
        MessagePage.Close();
    }

    private void MessageTapClick(GameObject go)
    {
        State = 5;
        OnSetButtonLight(MessageTap);

        InfoPage.Close();
        MemberPage.Close();
        HonourPage.Close();
        EventPage.Close();
        MessagePage.Open();
    }



    public void OnSetButtonLight(GameObject obj)
    {
        // All five buttons are reset before one is lit, so the previous selection never stays
        // highlighted.
        ChangeBtnColor(InfoTap, false);
        ChangeBtnColor(MemberTap, false);
        ChangeBtnColor(HonourTap, false);
        ChangeBtnColor(MessageTap, false);
        ChangeBtnColor(BigEventTap, false);

        ChangeBtnColor(obj, true);
    }

    /// <summary>
    /// Expects children named icon, title and bg under the button; if one is missing, Find returns
    /// null and the following GetComponent call throws.
    /// </summary>
    private void ChangeBtnColor(GameObject obj, bool isSelect)
    {
        if (isSelect)
        {
            obj.transform.Find("icon").GetComponent<UISprite>().color = GameData.Green;
            obj.transform.Find("title").GetComponent<UILabel>().color = GameData.Green;
            obj.transform.Find("bg").GetComponent<UISprite>().spriteName = "xuanze_2";
        }
        else
        {
            obj.transform.Find("icon").GetComponent<UISprite>().color = GameData.White;
            obj.transform.Find("title").GetComponent<UILabel>().color = GameData.White;
            obj.transform.Find("bg").GetComponent<UISprite>().spriteName = "liebiao2";
        }
    }

    public void EventCheck()
    {
        // Hidden first so a count left over from a previously shown corps disappears, including
        // when the viewed corps is not the player's own.
        BigEventCount.gameObject.SetActive(false);
        if (UINetData.Instance.SelfPlayerDetailInfo.CorpId == curCorpInfo.CorpId)
        {
            NetworkUpdater.instance.GetCorpRoutineNum((rout,err) =>
            {
                if (rout != null)
                {
                    // The badge shows only for a reply with Num above zero; a null reply or a zero
                    // count leaves it hidden.
                    if (rout.Num > 0)
                    {
                        BigEventCount.gameObject.SetActive(true);
                        BigEventCount.text = rout.Num.ToString();
                    }
                }
            });
        }
    }

   
}
