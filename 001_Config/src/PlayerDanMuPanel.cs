/*
 * Scrolls chat messages from the shared network queue across the game screen, one new message per
 * frame at most. CheckBarrage takes one Barrage from UINetData.BarrageList, clones the label
 * template, places the clone behind the last label on screen and adds it to BarrageList.
 * UpdateBarrage then slides each label left and destroys it once it passes x = -1200. The static
 * OnSetting opens or closes the single instance from the local danmu setting and the server notice
 * state. The UIPanel is enabled only while at least one label is on screen.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;

public class PlayerDanMuPanel : BasePanel
{
    /// <summary>
    /// 游戏场单例
    /// </summary>
    private static PlayerDanMuPanel instance;
    /// <summary>
    /// 弹幕容器预制体
    /// </summary>
    private GameObject DanMuLable;
    /// <summary>
    /// 未移出画面外的弹幕
    /// </summary>
    private List<GameObject> BarrageList = new List<GameObject>();

    /// <summary>
    /// 弹幕速度
    /// </summary>
    public float MoveSpeed = 180f;

    public override void Awake()
    {
        base.Awake();
        instance = this;
        UIReference r = this.GetComponent<UIReference>();
        if (r != null)
        {
            // The first UIReference entry is the label template that each message is cloned from.
            // The LateDanMuLoveList child is only created when the UIReference exists.
            DanMuLable = r.ObjectList[0]; //弹幕预制体
            GameObject obg = (GameObject)ResManager.GetGameObj("LateDanMuloveList");
            obg.AddComponent<LateDanMuLoveList>().SetPanelType(LateDanMuLoveList.PanelType.PlayerGame);
            obg.transform.parent = base.transform;
            obg.transform.localScale = Vector3.one;
            obg.transform.localPosition = new Vector3(325f, -65, 0);
        }
        // The panel starts disabled. UpdateBarrage enables it when the first label appears.
        this.curUIPanel.enabled = false;
    }
    public override void Open()
    {
        base.Open();
        // Opening discards the labels still on screen and any messages that queued while the panel
        // was closed.
        ClearBarrage();
    }
    public override void Close()
    {
        base.Close();
    }
    public override void Update()
    {
        base.Update();
        // CheckBarrage runs before UpdateBarrage, so a new label already moves in the frame it is
        // created.
        CheckBarrage();
        UpdateBarrage();
    }


    public static void OnSetting()
    {
        if (instance != null)
        {
            // The panel is shown only when danmu is enabled locally and no server notice is open;
            // in every other case it is closed.
            if (LocalDataManager.DanMuOpen && !SeverNoticeMessage.isOpen)
            {
                instance.Open();
            }
            else
            {
                instance.Close();
            }
        }
    }

    /// <summary>
    /// 更新消息队列
    /// </summary>
    private void CheckBarrage()
    {
        if (UINetData.BarrageList.Count > 0)
        {
            // Only one message is taken per call, so a backlog drains at one message per frame.
            GameObject obj = (GameObject)GameObject.Instantiate(DanMuLable.gameObject);
            obj.transform.parent = DanMuLable.transform.parent;
            obj.transform.localPosition = getPosition();
            obj.transform.localScale = Vector3.one;
            usercmd.Barrage info = UINetData.BarrageList.Dequeue();
            UILabel lable = obj.GetComponent<UILabel>();
            // A watcher counts as VIP only when both VipCard and VipLevel are nonzero.
            bool isVIP = info.Watcher.VipCard != 0 && info.Watcher.VipLevel != 0; //玩家是vip
            // Type 100 shows the content alone. Other types put the nickname in front, and for
            // non-VIP watchers the name is wrapped in an NGUI color tag that [-] closes.
            if (info.Type != 100)//通知发言,窗口类型为通知专属
            {
                if (isVIP)
                    lable.text = info.Watcher.NickName + ":" + info.Content;
                else
                    lable.text = "[00FF00]" + info.Watcher.NickName + ":[-]" + info.Content;
            }
            else
            {
                lable.text = info.Content;
            }
            GameUtils.SetVipColor(isVIP, lable, Color.white);
            obj.SetActive(true);
            BarrageList.Add(obj);
        }
    }
    private Vector3 getPosition()
    {
        // Each label starts 80 units after the right edge of the last one, and never left of 600.
        // For example, if the last label is at x=700 with width 300, the next goes to 1080. If it
        // has scrolled to x=100 with width 200, the result 380 is raised to 600. An empty list
        // also gives 600.
        Vector3 pos = new Vector3(BarrageList.Count > 0 ? BarrageList[BarrageList.Count - 1].transform.localPosition.x + BarrageList[BarrageList.Count - 1].GetComponent<UILabel>().width + 80 : 600, 18, 0);
        if (pos.x < 600)
        {
            pos.x = 600;
        }
        return pos;
    }


    /// <summary>
    /// 让弹幕移动
    /// </summary>
    private void UpdateBarrage()
    {
        for (int i = 0; i < BarrageList.Count; i++)
        {
            if (BarrageList[i] != null)
            {
                if (BarrageList[i].transform.localPosition.x > -1200)
                {
                    // At the default speed of 180 units per second, a label that starts at 600
                    // needs 10 seconds to travel the 1800 units to -1200.
                    BarrageList[i].transform.localPosition += -Vector3.right * MoveSpeed * Time.deltaTime;
                }
                else
                {
                    Destroy(BarrageList[i]);
                    BarrageList.RemoveAt(i);
                    // Stepping back keeps the loop on the element that RemoveAt shifted into slot
                    // i.
                    i--;
                }
            }
        }
        // The panel's enabled flag is written only when it changes.
        if (curUIPanel.enabled != (BarrageList.Count > 0))
        {
            curUIPanel.enabled = (BarrageList.Count > 0);
        }
    }

    /// <summary>
    /// 清除弹幕
    /// </summary>
    private void ClearBarrage()
    {
        for (int i = 0; i < BarrageList.Count; i++)
        {
            if (BarrageList[i] != null)
            {
                Destroy(BarrageList[i]);
            }
        }
        BarrageList.Clear();
        UINetData.BarrageList.Clear();
    }
}
