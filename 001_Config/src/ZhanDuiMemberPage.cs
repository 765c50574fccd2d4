/*
 * The member tab of the corps window: loads the member list into pooled rows and, for the player's
 * own corps, shows the weekly reward box. Open hides all rows, asks the network for members 0
 * through MemCnt-1 and redraws when they arrive, sets the count label, and hides the box before
 * RefreshBox may show it again. Refresh reuses rows cloned from the first one, stacking new ones
 * downward. RefreshBox fetches the weekly reward state, stores BoxNum for the member rows' menus
 * and binds the box click to claiming or to a help tip. BoxClick claims the first pending reward
 * and then calls RefreshBox.
 */
using UnityEngine;
using usercmd;
using System.Collections.Generic;

public class ZhanDuiMemberPage : BasePanel
{
    public static ZhanDuiMemberPage instance { get; private set; }

    private UIScrollView ScrollView;
    private UILabel MemberCount;
    /// <summary>
    /// ItemList[0] is the template row from slot 1; clones are added as needed and only ever
    /// hidden, never removed.
    /// </summary>
    private List<ZhanDuiMemberItem> ItemList = new List<ZhanDuiMemberItem>(); 
    private GameObject BoxGO;
    private MyUIButtonListener BoxBtnListener;

    private UISprite BoxBackSprite;
    private UILabel BoxSate;
    private UILabel BoxPercent;

    /// <summary>
    /// NormalColor is used for the already-claimed box text and GreenColor for the claimable text.
    /// </summary>
    private Color NormalColor = new Color(0.51953125f, 0.609375f, 0.4453125f);
    private Color GreenColor = new Color(0.2890625f, 0.6328125f, 0.00390625f);

    private UITexture Icon;
    private CorpWeekTargetReward curRewardInfo;

    /// <summary>
    /// Copied from reward.StepBoxNum; member rows read it for the distribute menu label and its
    /// click-time check.
    /// </summary>
    public uint BoxNum = 0;
    /// <summary>
    /// True when any Rewarded entry has a WeekCnt equal to NowWeek; BoxClick uses it to choose its
    /// message.
    /// </summary>
    private bool rewarded = false;

   public override void Awake()
   {
       base.Awake();
       instance = this;
       UIReference r = this.gameObject.GetComponent<UIReference>();
       if (r != null)
       {
           ScrollView = r.ObjectList[0].GetComponent<UIScrollView>();

           ItemList.Add(r.ObjectList[1].AddComponent<ZhanDuiMemberItem>());
           MemberCount = r.ObjectList[3].GetComponent<UILabel>();

           BoxGO = r.ObjectList[2];
           BoxBtnListener = BoxGO.AddComponent<MyUIButtonListener>();

           BoxBackSprite = r.ObjectList[5].GetComponent<UISprite>();
           BoxSate = r.ObjectList[6].GetComponent<UILabel>();
           BoxPercent = r.ObjectList[7].GetComponent<UILabel>();
           Icon = r.ObjectList[8].GetComponent<UITexture>();
           Icon.mainTexture = ResManager.GetResouse<Texture2D>("chests_3");
       }
   }

   public override void Open()
   {
       base.Open();
       // Hides every row straight away so the previous list is not shown while the request is
       // pending.
       Refresh(null);
       // Requests the index range 0 to MemCnt-1, for example 0 to 11 for a corps with 12 members.
       NetworkUpdater.instance.GetCorpMembersList((mlist, err) =>
           {
               if (mlist != null)
               {
                   Refresh(mlist.Players);
               }
           }, ZhanDuiMainInfoPage.curCorpInfo.CorpId, 0, ZhanDuiMainInfoPage.curCorpInfo.MemCnt - 1);
       MemberCount.text = LanguageManager.GetLanguage(4875, ZhanDuiMainInfoPage.curCorpInfo.MemCnt, ZhanDuiMainInfoPage.curCorpInfo.MaxMemCnt);


       // Hidden by default; only a non-null reply in RefreshBox shows it, and RefreshBox runs here
       // only for the player's own corps with ZhanDuiMuBiaoOpen set to "1".
       BoxGO.SetActive(false);
       if (UINetData.Instance.SelfPlayerDetailInfo.CorpId == ZhanDuiMainInfoPage.curCorpInfo.CorpId && (Config.ConfigObj.GameConfig.Get("ZhanDuiMuBiaoOpen") != null && Config.ConfigObj.GameConfig.Get("ZhanDuiMuBiaoOpen").Key == "1"))
       {
           RefreshBox();
       }
   }

   public void Refresh(List<CorpUser> userlist)
   {
       foreach (ZhanDuiMemberItem item in ItemList)
       {
           item.gameObject.SetActive(false);
       }
       // A null or empty list leaves every row hidden.
       if (userlist == null || userlist.Count == 0)
       {
           return;
       }

       // Adds only missing rows, each placed 78 units below the previous; with one row and three
       // users, clones go to the template's position minus 78 and minus 156.
       for (int i = ItemList.Count; i < userlist.Count; i++)
       {
           GameObject obj = GameObject.Instantiate(ItemList[0].gameObject) as GameObject;
           obj.transform.parent = ScrollView.transform;
           obj.transform.localScale = Vector3.one;
           obj.transform.localPosition = ItemList[i - 1].transform.localPosition - Vector3.up * 78;
           ItemList.Add(obj.GetComponent<ZhanDuiMemberItem>());
       }

       for (int i = 0; i < userlist.Count; i++)
       {
           ItemList[i].gameObject.SetActive(true);
           // Set before SetInfo so the row's menu actions know the list size.
           ItemList[i].membercount = userlist.Count;
           ItemList[i].SetInfo(userlist[i]);
       }

       // Runs after the rows are shown so the scroll view is reset to the new content.
       ScrollView.ResetPosition();
   }

   public void RefreshBox()
   {
       // Cleared first so a tap while the request is pending does nothing.
       BoxBtnListener.onClick = null;

       NetworkUpdater.instance.CheckCorpWeekReward((reward, err) =>
           {
               if (reward != null)
               {
                   BoxGO.SetActive(true);
                   curRewardInfo = reward;
                   BoxNum = reward.StepBoxNum;
                   // Three states: pending rewards make the box claimable via BoxClick; otherwise
                   // a Rewarded entry for NowWeek shows text 4927 plus BoxNum; otherwise progress
                   // such as "40/100" from NowScore and NeedScore; both latter states bind the
                   // help tip.
                   if (reward.Rewards.Count > 0)
                   {
                       BoxSate.text = LanguageManager.GetLanguage(4852);
                       BoxBackSprite.spriteName = "huiyuanbx_1";
                       BoxSate.color = GreenColor;
                       BoxPercent.gameObject.SetActive(false);
                       BoxBtnListener.onClick = BoxClick;
                   }
                   else
                   {
                       BoxBtnListener.onClick = BoxTipClick;
                       rewarded = false;
                       for (int i = 0; i < reward.Rewarded.Count; i++)
                       {
                           if (reward.Rewarded[i].WeekCnt == reward.NowWeek)
                           {
                               rewarded = true;

                           }
                       }

                       if(rewarded)
                       {
                           BoxSate.text = LanguageManager.GetLanguage(4927) + BoxNum;
                           BoxBackSprite.spriteName = "huiyuanbx_2";
                           BoxSate.color = NormalColor;
                           BoxPercent.gameObject.SetActive(false);
                       }
                       else
                       {
                           BoxSate.text = string.Empty;
                           BoxBackSprite.spriteName = "huiyuanbx_2";
                           BoxPercent.gameObject.SetActive(true);
                           BoxPercent.text = string.Format("{0}/{1}", reward.NowScore, reward.NeedScore);
                       }
                   }
               }
           });
   }

   //领取
   public void BoxClick(GameObject go)
   {
       // Claims Rewards[0].WeekCnt, shows only the first returned object, then RefreshBox rebinds
       // the click for the new state.
       if (curRewardInfo != null && curRewardInfo.Rewards.Count > 0)
       {
           NetworkUpdater.instance.GetCorpWeekReward((box, err) =>
               {
                   if (box != null)
                   {
                       if (box.Objs.Count > 0)
                       {
                           RewardPop.Show(box.Objs[0].Id, box.Objs[0].Num);
                       }
                       RefreshBox();
                   }
               }, curRewardInfo.Rewards[0].WeekCnt);
       }
       else if (rewarded)
       {
           PopMessageUIItem.Show(4930);//已领过该礼包
       }
       else
       {
           PopMessageUIItem.Show(4893);//没有达成
       }
    }

   //宝箱说明
   public void BoxTipClick(GameObject go)
   {
       // Shown when no reward is claimable, in place of BoxClick.
       HowTipsItem.Show(LanguageManager.GetLanguage(7807), LanguageManager.GetLanguage(7808),false);
   }
}
