/*
 * Shows up to six teams waiting to start a match, with a countdown. Show stores the server message
 * statically, then opens or refreshes the panel. Refresh orders teams by first arrival so each
 * keeps its slot across updates. Update counts down and closes the popups when time runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using usercmd;

public class ZhanDuiReadyItem : MonoBehaviour
{
    UITexture Icon;
    UITexture IconBox;
    UILabel Name;
    UILabel Cup;
    
    bool played;

    public void Awake()
    {
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            Name = r.ObjectList[0].GetComponent<UILabel>();
            Icon = r.ObjectList[1].GetComponent<UITexture>();
            IconBox = r.ObjectList[2].GetComponent<UITexture>();
            Cup = r.ObjectList[3].GetComponent<UILabel>();
        }
    }

    /// <summary>
    /// A null entry clears the name and hides the icon; only those two are changed.
    /// </summary>
    public void SetInfo(usercmd.RetStartBGame.CorpInfo info)
    {
        if (info != null)
        {
            if (!Icon.gameObject.activeInHierarchy)
                Icon.gameObject.SetActive(true);
            Name.text = info.Name;
            Cup.text = info.CupNum + "";
            DXLoad.instance.DownLoadZhanDuiIcon((int)info.ClassicLogo,info.Logo ,(tex) => { Icon.mainTexture = tex; });
            IconBox.mainTexture = ResManager.GetResouse<Texture2D>("zdbox_" + info.Level);

            // played is never reset, so the sound plays once per slot object, on its first filled
            // SetInfo.
            if (!played)
            {
                SoundManager.instance.PlayEvent("Ui_TeamWaitingJoin");
                played = true;
            }
        }
        else
        {
            Name.text = string.Empty;
            if (Icon.gameObject.activeInHierarchy)
                Icon.gameObject.SetActive(false);
        }
    }
}

public class ZhanDuiReadyPanel : BaseUIPopPanel
{
    public static ZhanDuiReadyPanel instance;
    List<ZhanDuiReadyItem> ItemList = new List<ZhanDuiReadyItem>();
    UILabel TimeLable;
    static RetStartBGame curStartBGame;
    float CountOutTime;
    float curtime = 0;
    Dictionary<ulong, int> followdic = new Dictionary<ulong, int>();

    float counttime = 10;

    /// <summary>
    /// The message is stored before opening because Open's Refresh reads it; the panel must not
    /// open without it.
    /// </summary>
    public static void Show(RetStartBGame bgame)
    {
        curStartBGame = bgame;

        if (UICenter.instance.CurUIPopPanel == UIPopPanelType.ZhanDuiReadyPanel)
        {
            instance.Refresh();
        }
        else
            UICenter.instance.OpenPopPanel(UIPopPanelType.ZhanDuiReadyPanel);
    }

    public override void Awake()
    {
        base.Awake();
        instance = this;
        curPanel = UIPopPanelType.ZhanDuiReadyPanel;
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            TimeLable = r.ObjectList[1].GetComponent<UILabel>();

            // The template gets its component before cloning, so each clone already carries one
            // for GetComponent to find. Five clones, each 185 units right of the last, give six
            // slots.
            ItemList.Add(r.ObjectList[0].AddComponent<ZhanDuiReadyItem>());

            for (int i = 1; i < 6; i++)
            {
                GameObject go = UnityEngine.Object.Instantiate(r.ObjectList[0]) as GameObject;
                go.transform.parent = r.ObjectList[0].transform.parent;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = ItemList[i-1].transform.localPosition + Vector3.right * 185;
                ItemList.Add(go.GetComponent<ZhanDuiReadyItem>());
            }
        }
    }

    public override void Open()
    {
        base.Open();
        Refresh();
        counttime = 10;
        followdic.Clear();
    }

    public void Refresh()
    {
        // Every refresh restarts the countdown from LTime plus 3.
        CountOutTime = curStartBGame.LTime+3;//设置倒计时

        // followdic gives each team ID the next sequence number the first time it is seen.
        // Example: corps [A, B] give A 0 and B 1; a later [C, B, A] adds C as 2 and sorts to A, B,
        // C.
        for (int i = 0; i < curStartBGame.Corps.Count; i++)
        {
            if(!followdic.ContainsKey(curStartBGame.Corps[i].Id))
            {
                followdic.Add(curStartBGame.Corps[i].Id, followdic.Count);
            }
        }

        curStartBGame.Corps.Sort(delegate (RetStartBGame.CorpInfo a, RetStartBGame.CorpInfo b)
        {
            return followdic[a.Id] - followdic[b.Id];
        });
        //排序

        for (int i = 0; i < ItemList.Count; i++)
        {
            // Teams past the sixth are not shown, and unused slots are blanked.
            if (i < curStartBGame.Corps.Count)
            {
                ItemList[i].SetInfo(curStartBGame.Corps[i]);
            }
            else
            {
                ItemList[i].SetInfo(null);
            }
        }
    }



    public override void Update()
    {
        base.Update();
        // The label is rewritten at most every half second, while CountOutTime drops every frame.
        if (curtime <= 0)
        {
            TimeLable.text = LanguageManager.GetLanguage(4494, QQMath.GetTime((uint)CountOutTime));
            curtime = 0.5f;
        }

        CountOutTime -= Time.deltaTime;
        curtime -= Time.deltaTime;

        // Once the time falls below zero, a message is shown and all popups close.
        if (CountOutTime < 0)
        {
            PopMessageUIItem.Show(4614);
            UICenter.instance.OpenPopPanel(UIPopPanelType.None);
        }
    }
}
