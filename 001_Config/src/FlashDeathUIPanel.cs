/*
 * Shows the death screen with a revive countdown. Open chooses between two layouts based on
 * PlayerManager.HeartCount. With hearts left it shows a centered continue button and the heart
 * row; otherwise it shows exit, a ticket-paid continue and the ticket tip. Update counts the
 * static RelifeCd down once per second, and at zero it revives automatically if hearts remain or
 * ends the room otherwise. Every revive path calls MsgRelife with the local player name.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using usercmd;
using Config;

public class FlashDeathUIPanel : BaseUIPanel
{
    public GameObject ExitGO;
    public GameObject CotinueGO;
    public GameObject CenterCotiueGO;
    public UILabel CountLable;
    public UILabel TipsLable;
    public GameObject HeartRootGO;
    public UILabel HeartLable;
    public GameObject AddFx;
    public GameObject MinFx;
    public UILabel TopLable;
    public Transform CountOutTF;
    public Transform TicketTF;
    public List<UISprite> HeartList = new List<UISprite>();
    /// <summary>
    /// Seconds left to revive. It is static, so it must be set before Open displays it, and Update
    /// decrements it directly.
    /// </summary>
    public static uint RelifeCd = 0;
    float curtime = 0;
    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.FlashDeath;
        UIReference init = this.GetComponent<UIReference>();
        if (init != null)
        {
            ExitGO = init.ObjectList[0];
            CotinueGO = init.ObjectList[1];
            CenterCotiueGO = init.ObjectList[2];
            CountLable = init.ObjectList[3].GetComponent<UILabel>();
            TipsLable = init.ObjectList[4].GetComponent<UILabel>();
            HeartRootGO = init.ObjectList[5];
            // Objects 6 to 8 become the three heart sprites, in that order.
            for (int i = 6; i < 9; i++)
            {
                HeartList.Add(init.ObjectList[i].GetComponent<UISprite>());
            }
            HeartLable = init.ObjectList[9].GetComponent<UILabel>();
            TopLable = init.ObjectList[10].GetComponent<UILabel>();
            ExitGO.AddComponent<MyUIButtonListener>().onClick = ExitClick;
            CotinueGO.AddComponent<MyUIButtonListener>().onClick = ContinueClick;
            CenterCotiueGO.AddComponent<MyUIButtonListener>().onClick = CenterContinueClick;
            AddFx = init.ObjectList[12];
            MinFx = init.ObjectList[11];
            CountOutTF = init.ObjectList[13].transform;
            TicketTF = init.ObjectList[14].transform;
            // Places the ticket icon inside the tip text. The text before '*' is measured first,
            // then '*' is replaced by six spaces, and the icon is placed 4 units past the measured
            // part, offset by half the full width. For example, a left part 100 wide and a full
            // label 200 wide give x = 100 + 4 - 100 = 4. The text must contain '*'; otherwise
            // IndexOf returns -1 and Substring throws.
            string content = LanguageManager.GetLanguage("1691", "x1");
            string leftContent = content.Substring(0, content.IndexOf('*')); // 获得左边文字
            TipsLable.text = leftContent;
            float datawidth = TipsLable.width;
            content = content.Replace("*", "      ");
            TipsLable.text = content;
            TicketTF.localPosition = new Vector3(datawidth + 4 - TipsLable.width * 0.5f, 0, 0);
        }
    }

    public override void Open()
    {
        base.Open();
        CountLable.text = RelifeCd.ToString();
        TopLable.text = "[859c72]" + LanguageManager.GetLanguage("112", "[-][ff8d87]" + PlayerManager.instance.EatedName + "[-][859c72]") + "[-]";
        if (PlayerManager.HeartCount > 0)
        {
            TipsLable.enabled = false;
            ExitGO.SetActive(false);
            CotinueGO.SetActive(false);
            CenterCotiueGO.SetActive(true);
            HeartRootGO.SetActive(true);
            // Shows lastHeartCount at once. After 1.9 seconds it redraws with the current count,
            // passing the previous count and the AddFx and MinFx objects to RefreshHeartCount.
            UICenter.RefreshHeartCount(HeartList, HeartLable, PlayerManager.lastHeartCount, false, 0, null, null);
            Loom.QueueOnMainThread(delegate
            {
                UICenter.RefreshHeartCount(HeartList, HeartLable, PlayerManager.HeartCount, false, PlayerManager.lastHeartCount, AddFx, MinFx);
            }, 1.9f);
            CountOutTF.localPosition = new Vector3(0, 70, 0);
        }
        else
        {
            TipsLable.enabled = true;
            ExitGO.SetActive(true);
            CotinueGO.SetActive(true);
            CenterCotiueGO.SetActive(false);
            HeartRootGO.SetActive(false);
            CountOutTF.localPosition = new Vector3(0, 55, 0);
        }
    }

    public override void Close()
    {
        base.Close();
    }


    public override void Update()
    {
        base.Update();
        curtime += Time.deltaTime;
        // curtime is reset to 0 after each tick, which drops any overshoot, so each step lasts at
        // least one second. For example, RelifeCd 3 reaches 0 on the third tick and triggers the
        // automatic choice.
        if (curtime >= 1 && RelifeCd > 0)
        {
            RelifeCd--;
            CountLable.text = RelifeCd.ToString();
            if (RelifeCd == 0)
            {
                if (PlayerManager.HeartCount > 0)
                {
                    CenterContinueClick(null);
                }
                else
                {
                    ExitClick(null);
                }
            }
            curtime = 0;
        }
    }
    public void ExitClick(GameObject go)
    {
        NetworkUpdater.instance.ReqEndQRoom();
    }

    public void ContinueClick(GameObject go) 
    {
        if (UINetData.Instance.TicketCount > 0)
        {
            CenterContinueClick(null);
            // The local ticket count drops right after the revive request is sent, without waiting
            // for a reply.
            UINetData.Instance.TicketCount--;
        }
        else
        {
            PopMessageUIItem.Show(LanguageManager.GetLanguage("1700"), PopMessageUIItem.PopType.Success, false);
        }
        
    }

    public void CenterContinueClick(GameObject go)
    {
        NetworkUpdater.instance.MsgRelife(LocalDataManager.PlayerName);
    }
}
