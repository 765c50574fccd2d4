/*
 * Manages the main screen's side and top button bars. Awake pulls each button from the UIReference
 * list, routes most clicks through OnClickHandler by object name, and hides some buttons based on
 * config and device checks. InitPanel then sets the bar position, recomputes red dots, checks
 * questionnaire rights and decides on the sign-in button, fetching chest info from the server when
 * none is cached. Server replies arrive in callbacks that toggle buttons and red dots, and each is
 * followed by a grid Reposition so the visible buttons close up. The collapsed or expanded state
 * is kept in LocalDataManager.RightButtonOpen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using usercmd;

public class RightButtonPanel : MonoBehaviour
{
    public GameObject controlBtn;
    public GameObject FindFriendsBtn;
    public GameObject shezhiBtn;
    public GameObject guanzhanBtn;
    public GameObject wenjuanBtn;
    public GameObject qiuqiugushiBtn;
    public GameObject callPlayerBtn;
    public GameObject CallPlayerRed;
    public GameObject bbtBtn;
    public GameObject bugReportBtn;
    public GameObject SiginBtn;
    public GameObject GameHelpBtn;

    public GameObject SignRedObj;

    public UIGrid RightGrid;
    public UIGrid TopGrid;
    private UISprite IconSprite;
    public static RightButtonPanel instance;
    /// <summary>
    /// Questionnaire right from the server reply; 2 selects the download popup, and it stays 0
    /// until CheckWenJuan gets a successful reply.
    /// </summary>
    private uint WenJuanRight;
    private GameObject TotalRed;
    private GameObject ShezhiRed;
    private GameObject BBtRed;
    /// <summary>
    /// Highest user ID that gets the sign-in button without the chest check; 0 when OpenSignUserID
    /// is not configured.
    /// </summary>
    private UInt64 SignUserID;

    private GameObject RedBagGO;
    private UILabel RedBgaCount;

    void Awake()
    {
        instance = this;
        UIReference r = GetComponent<UIReference>();
        if (r != null)
        {
            controlBtn = r.ObjectList[0];

            FindFriendsBtn = r.ObjectList[1];
            r.ObjectList[1].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                // Friend search opens only after the player's own details have arrived.
                if (UINetData.Instance.SelfPlayerDetailInfo != null)
                {
                    UICenter.instance.OpenPopPanel(UIPopPanelType.FindFriendsPopPanel);
                }
            };

            shezhiBtn = r.ObjectList[2];
            guanzhanBtn = r.ObjectList[3];
            wenjuanBtn = r.ObjectList[4];
            qiuqiugushiBtn = r.ObjectList[5];
            SignRedObj = r.ObjectList[6];
            callPlayerBtn = r.ObjectList[8];
            bbtBtn = r.ObjectList[9];
            bugReportBtn = r.ObjectList[10];
            r.ObjectList[10].AddComponent<MyUIButtonListener>().onClick = (go) =>
            {
                AdviceUIPanel.Show(1);
            };

            // Visible by default only while GameData.IsWaiWangbobbeta is set; the tail check below
            // can also turn it on.
            bugReportBtn.SetActive(GameData.IsWaiWangbobbeta);

            if (Config.ConfigObj.GameConfig.Get("OpenBugReportTailID") != null)
            {
                // The configured tail selects users by the ending digits of their ID. Below 100 it
                // matches the last two digits, from 100 to 999 the last three, and larger values
                // match nobody. Example: tail 7 shows the button for ID 1207, and tail 207 for ID
                // 51207. A non-numeric Key makes UInt64.Parse throw.
                UInt64 tail = UInt64.Parse(Config.ConfigObj.GameConfig.Get("OpenBugReportTailID").Key);

                if (tail < 100)
                {
                    if ((LocalDataManager.ID%100)==tail)
                    {
                        bugReportBtn.SetActive(true);
                    }
                }
                else if(tail < 1000)
                {
                    if ((LocalDataManager.ID % 1000) == tail)
                    {
                        bugReportBtn.SetActive(true);
                    }
                }
                
                
            }

            if (Config.ConfigObj.GameConfig.Get("OpenSignUserID") != null)
            {
                SignUserID = UInt64.Parse(Config.ConfigObj.GameConfig.Get("OpenSignUserID").Key);
            }

            SiginBtn = r.ObjectList[13];

            // OnClickHandler switches on the object name, and no name is assigned here, so this
            // click reaches the SiginBtn case only if the object already carries that name.
            r.ObjectList[13].AddComponent<MyUIButtonListener>().onClick = OnClickHandler;


            // Both start hidden; CheckWenJuan and CheckCallPlayerOpen show them when the server
            // allows.
            wenjuanBtn.SetActive(false);
            callPlayerBtn.SetActive(false);

            RightGrid = r.ObjectList[11].GetComponent<UIGrid>();
            RightGrid.gameObject.SetActive(true);
            RightGrid.Reposition();
            IconSprite = r.ObjectList[12].GetComponent<UISprite>();
            controlBtn.AddComponent<MyUIButtonListener>().onClick = this.OnControlHandler;

            // Names are assigned because OnClickHandler dispatches on go.name.
            shezhiBtn.name = "shezhiBtn";
            shezhiBtn.AddComponent<MyUIButtonListener>().onClick = this.OnClickHandler;

            guanzhanBtn.name = "guanzhanBtn";
            guanzhanBtn.AddComponent<MyUIButtonListener>().onClick = this.OnClickHandler;
            wenjuanBtn.name = "wenjuanBtn";
            wenjuanBtn.AddComponent<MyUIButtonListener>().onClick = this.OnClickHandler;
            qiuqiugushiBtn.name = "qiuqiugushiBtn";
            qiuqiugushiBtn.AddComponent<MyUIButtonListener>().onClick = this.OnClickHandler;
            callPlayerBtn.name = "callPlayerBtn";
            callPlayerBtn.AddComponent<MyUIButtonListener>().onClick = this.OnClickHandler;
            bbtBtn.name = "bbtBtn";
            bbtBtn.AddComponent<MyUIButtonListener>().onClick = this.OnClickHandler;
            bugReportBtn.name = "bugReportBtn";
            // This object already got a listener earlier, so that listener is fetched and its
            // handler replaced; the switch still leads to AdviceUIPanel.Show(1).
            bugReportBtn.GetComponent<MyUIButtonListener>().onClick = this.OnClickHandler;

            TotalRed = r.ObjectList[14];
            TotalRed.SetActive(false);
            ShezhiRed = r.ObjectList[15];
            ShezhiRed.SetActive(false);

            RedBagGO = r.ObjectList[16];
            RedBagGO.SetActive(false);
            RedBagGO.AddComponent<MyUIButtonListener>().onClick = this.RedBagClick;
            RedBgaCount = r.ObjectList[17].GetComponent<UILabel>();

            CallPlayerRed = r.ObjectList[18];
            CallPlayerRed.SetActive(false);
            BBtRed = r.ObjectList[19];
            BBtRed.SetActive(false);
            // A config value of "0" turns the spectate button off, and a missing entry leaves it
            // on.
            if (Config.ConfigManager.Instance.GetGameConfig("ON_GuanZhan") != null && Config.ConfigManager.Instance.GetGameConfig("ON_GuanZhan").Key == "0")
            {
                guanzhanBtn.SetActive(false);
            }

            TopGrid = r.ObjectList[20].GetComponent<UIGrid>();

            GameHelpBtn = r.ObjectList[21];
            GameHelpBtn.name = "GameHelpBtn";
            GameHelpBtn.AddComponent<MyUIButtonListener>().onClick = this.OnClickHandler;
            if (Config.ConfigManager.Instance.GetGameConfig("ON_GameHelp") != null && Config.ConfigManager.Instance.GetGameConfig("ON_GameHelp").Key == "0")
            {
                GameHelpBtn.SetActive(false);
            }

            int memory = SystemInfo.systemMemorySize;
            // systemMemorySize is in megabytes, so devices under 522 MB never show the help
            // button, whatever the config says.
            if(memory < 522)
            {
                GameHelpBtn.SetActive(false);
            }
        }
    }

    public void InitPanel()
    {
        checkPostion();
        CheckRed();
        CheckWenJuan();

        // Users at or below SignUserID depend only on the SigninOpen switch. All others also need
        // the chest info to report IsOpen, and that info is requested here when it is not cached.
        if (LocalDataManager.ID <= SignUserID)
        {
            SiginBtn.SetActive(Config.ConfigObj.GameConfig.Check("SigninOpen", 1));
            RightGrid.Reposition();
            TopGrid.Reposition();
        }
        else if (UINetData.Instance.ChestsInfo != null)
        {
            SiginBtn.SetActive(Config.ConfigObj.GameConfig.Check("SigninOpen", 1) && UINetData.Instance.ChestsInfo.IsOpen);
            RightGrid.Reposition();
            TopGrid.Reposition();
        }
        else
        {
            NetworkUpdater.instance.HttpReqNewBoxList((list, er) =>
            {
                // A failed request hides the sign-in button. On success the chest info is cached
                // first and the same rule applies, and red dots are recounted only if the button
                // ends up visible.
                if(list == null)
                {
                    SiginBtn.SetActive(false);
                }
                else
                {
                    UINetData.Instance.OnChsetsInfo(list);
                    SiginBtn.SetActive(Config.ConfigObj.GameConfig.Check("SigninOpen", 1) && UINetData.Instance.ChestsInfo.IsOpen);
                }
                RightGrid.Reposition();
                TopGrid.Reposition();

                if(SiginBtn.activeInHierarchy)
                    CheckRed();
            });
        }
    }

    private void checkPostion()
    {
        // The grid is hidden by moving it 3000 units up rather than by deactivating it, and the
        // icon sprite swaps to match the state.
        RightGrid.transform.localPosition = LocalDataManager.RightButtonOpen ? new Vector3(508, 200, 0) : Vector3.up *3000; 
        if (IconSprite != null)
        {
            IconSprite.spriteName = LocalDataManager.RightButtonOpen ? "tianjia_2" : "tianjia_1";
        }
    }

    private void OnControlHandler(GameObject go)
    {
        if (RightGrid != null)
        {
            // Flips the saved open state and applies it at once.
            LocalDataManager.RightButtonOpen = !LocalDataManager.RightButtonOpen;
            checkPostion();
        }
    }

    private void OnClickHandler(GameObject go)
    {
        switch (go.name)
        {
            case "shezhiBtn":
                GameSettingPopPanel.Show();
                break;
            case "guanzhanBtn":
                UICenter.instance.ChangePanel(UIPanelType.GuanZhanPanel);
                break;
            case "wenjuanBtn":
                if (WenJuanRight == 2)
                {
                    UICenter.instance.OpenPopPanel(UIPopPanelType.WenJuanDownLoadPopPanel);
                }
                else
                {
                    UICenter.instance.OpenPopPanel(UIPopPanelType.WenJuan1PopPanel);
                }
                break;
            case "qiuqiugushiBtn":
                UICenter.instance.ChangePanel(UIPanelType.BallStoryUIPanel);
                break;
            case "callPlayerBtn":

                // The recall list is refreshed from the server only when a cached list already has
                // users. The popup opens with the fresh list, and a null reply does nothing.
                if (UINetData.RecallList != null && UINetData.RecallList.Users.Count > 0)
                {
                    NetworkUpdater.instance.RetRecallList((list, err) => 
                    {
                        if (list != null)
                        {
                            UINetData.RecallList = list;
                            CallPlayerPopUI.Show();
                        }
                    });
                }
                break;
            case "bbtBtn":
                if (GameData.IsWaiWangbobbeta)
                {
                    PopMessageUIItem.Show("测试服不支持邀请获得棒棒糖",PopMessageUIItem.PopType.Success,false);
                    // On GameData.IsWaiWangbobbeta, this break skips the popup after the message
                    // is shown.
                    break;
                }
                UICenter.instance.OpenPopPanel(UIPopPanelType.GetBBTPopPanel);
                break;
            case "bugReportBtn":
                AdviceUIPanel.Show(1);
                break;
            case "SiginBtn":
                SigninPopUIPanel.Show();
                break;
            case "GameHelpBtn":
                NetworkUpdater.instance.OpenWebView(string.Empty);
                break;
        }
    }

    public void CheckCallPlayerOpen()
    {
        // First-game players never get the recall button, and the method returns before the grid
        // is repositioned.
        if (LocalDataManager.IsFirstGame)
        {
            return;
        }

        if (UINetData.RecallList != null && UINetData.RecallList.Users.Count > 0 )
        {
            // The button shows while more than one second remains before CallPlayerEndTime, which
            // OnCallPlayerList sets to the reply time plus EndTime seconds. Its red dot and the
            // total red dot turn on when any listed user has CallType 2 or 3.
            if ((UINetData.CallPlayerEndTime - DateTime.Now).TotalSeconds > 1)
            {
                this.callPlayerBtn.SetActive(true);
                CallPlayerRed.SetActive(false);
                foreach (var item in UINetData.RecallList.Users)
                {
                    if(item.CallType > 1 && item.CallType < 4)
                    {
                        CallPlayerRed.SetActive(true);
                        TotalRed.SetActive(true);
                        break;
                    }
                }
            }
            else
            {
                this.callPlayerBtn.SetActive(false);
            }
        }
        else
        {
            this.callPlayerBtn.SetActive(false);
        }
        TopGrid.Reposition();
    }

    public void OnCallPlayerList(RetRecallList list, RetErrorMsg msg)
    {
        if (list != null )
        {
            UINetData.RecallList = list;
            // EndTime is treated as the number of seconds remaining from now.
            UINetData.CallPlayerEndTime = DateTime.Now.AddSeconds(list.EndTime);
            CheckCallPlayerOpen();
            // A non-empty Calleds list opens SelectCallYouPlayerPopUI right after the button state
            // is updated.
            if (list.Calleds.Count > 0)
            {
                SelectCallYouPlayerPopUI.Show();
            }
        }
    }

    /// <summary>
    /// 检查问卷存在
    /// </summary>
    public void CheckWenJuan()
    {
        // The button is hidden before the request, so it stays off when the reply fails;
        // WenJuanRight is updated only on success.
        DisPlayWenJuanBtn(false);
        NetworkUpdater.instance.PbesurveyPbeRight((info, err) =>
        {
            if (err == null)
            {
                if (info.Right == 0)
                {
                    DisPlayWenJuanBtn(false);
                }

                else
                {
                    DisPlayWenJuanBtn(true);
                }

                WenJuanRight = info.Right;
            }
        });
    }

    /// <summary>
    /// 显示问卷按钮
    /// </summary>
    /// <param name="display"></param>
    public void DisPlayWenJuanBtn(bool display)
    {
        if (display)
        {
            if (wenjuanBtn != null)
            {
                wenjuanBtn.SetActive(true);
                RightGrid.Reposition();
                
            }
        }
        else
        {
            if (wenjuanBtn != null)
            {
                wenjuanBtn.SetActive(false);
                RightGrid.Reposition();
            }
        }
    }

    public void CheckRedBag()
    {
        NetworkUpdater.instance.RedRetCheckRedEnvelope((info,err)=> 
        {
            if (info != null)
            {
                RedBagGO.SetActive(info.HaveEnv);
                // The count label is hidden at zero, and OnActive is sent without requiring any
                // receiver.
                RedBgaCount.gameObject.SetActive(info.UNum != 0);
                RedBgaCount.text = info.UNum.ToString();
                RedBagGO.SendMessage("OnActive", true, SendMessageOptions.DontRequireReceiver);
                TopGrid.Reposition();
            }
        });
    }

    public void RedBagClick(GameObject go)
    {
        // The popup opens only when the reply carries a non-null list.
        NetworkUpdater.instance.RedRetRedEnvelopeList((list,err)=> 
        {
            if (list != null)
            {
                RedBagMainPopUIPanel.Show(list);
            }
        });
    }

    public void CheckRed()
    {
        // count collects the red-dot reasons known right away. An unbound account lights the
        // settings dot, and CheckWeixinReward(1) returning false with WeiXinAward set to "1"
        // lights the BBT dot.
        int count = 0;
        if (UINetData.Instance.SelfPlayerDetailInfo != null && !UINetData.Instance.SelfPlayerDetailInfo.IsBind)
        {
            count++;
            ShezhiRed.SetActive(true);
        }
        else
        {
            ShezhiRed.SetActive(false);
        }
        BBtRed.SetActive(false);
        if (UINetData.Instance.CheckWeixinReward(1) == false && (Config.ConfigManager.Instance.GetGameConfig("WeiXinAward") != null && Config.ConfigManager.Instance.GetGameConfig("WeiXinAward").Key == "1"))
        {
            count++;
            BBtRed.SetActive(true);
        }
        
        if(Config.ConfigObj.GameConfig.Check("CallPlayerOpen",1)) 
        {
            // The reply goes to OnCallPlayerList, which may light the recall and total dots after
            // TotalRed is set below.
            NetworkUpdater.instance.RetRecallList(OnCallPlayerList);
        }
        else
        {
            callPlayerBtn.SetActive(false);
        }

        if (Config.ConfigObj.GameConfig.Check("CheckRedBag", 1))
        {
            CheckRedBag();
        }
        else
        {
            RedBagGO.SetActive(false);
        }
        // At this point TotalRed reflects only the immediate reasons; the sign-in reply below adds
        // to the same captured count and sets TotalRed again.
        TotalRed.SetActive(count > 0);

        if (SiginBtn.activeInHierarchy)
        {
            NetworkUpdater.instance.GetSigninInfo((SigninInfo info, RetErrorMsg msg) =>
            {
                if (SignRedObj == null)
                {
                    return;
                }
                if (msg == null && info != null)
                {
                    var daylist = new List<int>();
                    // CurDays index i stands for day i+1, which counts as signed when its value is
                    // above zero. Example: CurDays {1,0,1} gives days 1 and 3, so on server day 2
                    // the sign-in dot shows.
                    for (int i = 0; i < info.CurDays.Count; i++)
                    {
                        if (info.CurDays[i] > 0)
                        {
                            daylist.Add(i + 1);
                        }
                    }

                    if (!daylist.Contains(UINetData.SeverTime.Day))
                    {
                        count++;
                        SignRedObj.SetActive(true);
                    }
                    else
                    {
                        SignRedObj.SetActive(false);
                    }
                    // Also keeps TotalRed on when the recall dot is visible on a visible button,
                    // since that dot was set outside this count.
                    TotalRed.SetActive(count > 0 || (CallPlayerRed.activeSelf && callPlayerBtn.activeSelf));
                }
            }, UINetData.SeverTime.Year, UINetData.SeverTime.Month);
        }
    }

}
