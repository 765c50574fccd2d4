/*
 * Turns a physical shake of the device into a server search for another user, then shows the first
 * user found with follow, play-together, profile and chat buttons. Update compares each frame's
 * accelerometer reading with the previous one. A shake, accepted at most once a second, restarts
 * the YaoOpen coroutine, which polls StartSendYao several times while the dot-cycling tip and spin
 * animations run. The first reply with users stores currUser, fills the card through
 * RefreshItemUI, stops polling and switches to a 5-second UpdateYao heartbeat. Update also pins
 * the screen to whichever landscape side it sees first, and Close releases that pin and stops
 * every coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using usercmd;


public class YaoOpenPopPanel : BaseUIPopPanel
{


	public GameObject CloseBtn;

    public GameObject YaoPersonItem;
    private PlayerNameItem NameItem;
    public UILabel AccountLabel;
    public UISprite SexSp;
    public UILabel JuliLabel;
    public GameObject GuanzhuBtn;
    public UISprite GaunzhuSp;
    public UILabel GaunzhuLabel;
    public GameObject YiqiyouxiBtn;

    public GameObject searchTip;

    public GameObject yaoTip;

    public GameObject yaoyiyaoObj;
    public TweenRotation yaoyiyaoAmin;
    public GameObject FxYaoYiYao;
    public TweenRotation yaoyiyaoIconAim;

    private RetUser currUser;
    private UsersNearby currUserNearBy;

    private LevelItem Level;

    /// <summary>
    /// Set by the first non-empty reply in a search, so later replies from the same search are
    /// ignored; cleared when a new shake starts a search.
    /// </summary>
    private bool isGetPerson = false;

    private int YaoOpenCount = 0;

    /// <summary>
    /// Set once Update pins a landscape side, and cleared in Close so the next opening can pin
    /// again.
    /// </summary>
    private bool isLockScreen = false;

    /// <summary>
    /// True while a search runs; a shake during a search plays the sound but does not restart
    /// polling.
    /// </summary>
    private bool isYaoYiYao = false;

    /// <summary>
    /// Realtime of the last accepted shake, used to drop shakes less than one second apart.
    /// </summary>
    private float yaoStartTime = 0;

    /// <summary>
    /// Threshold for the magnitude of the cross product of two consecutive accelerometer readings;
    /// Awake replaces it with the "YaoYiYaoAcceleration" config value when one exists.
    /// </summary>
    private float yaoyiyaoValue = 0.925f;
    /// <summary>
    /// Seconds between polls in YaoOpen; it is also multiplied by the poll count to form the value
    /// sent with each request.
    /// </summary>
    private float yaoyiyaoGetDetal = 1;
    /// <summary>
    /// Poll count limit; with the defaults 1 and 7, YaoOpen sends eight requests over about seven
    /// seconds.
    /// </summary>
    private int yaoyiyaoGetNum = 7;

    private float old_y;
    private float new_y;
    private float max_y;
    private float min_y;
    private float d_y;

    private Vector3 oldacc;
    private Vector3 newacc;

    public override void Awake()
    {
        base.Awake();
        this.curPanel = UIPopPanelType.YaoOpenPopPanel;

		UIReference curReferce = base.GetComponent<UIReference>();
		
		if (curReferce != null)
		{
		    CloseBtn = curReferce.ObjectList[0];

            CloseBtn.AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                // Stops polling, the heartbeat and the tip movie before switching to the
                // find-friends popup.
                StopAllCoroutines();

                UICenter.instance.OpenPopPanel(UIPopPanelType.FindFriendsPopPanel);
            };

            YaoPersonItem = curReferce.ObjectList[1];
            // AddMissingComponent reuses an existing PlayerNameItem on that object instead of
            // adding a second one.
            NameItem = NGUITools.AddMissingComponent<PlayerNameItem>(curReferce.ObjectList[2]);
            AccountLabel = curReferce.ObjectList[3].GetComponent<UILabel>();
            SexSp = curReferce.ObjectList[4].GetComponent<UISprite>();
            JuliLabel = curReferce.ObjectList[5].GetComponent<UILabel>();

            GuanzhuBtn = curReferce.ObjectList[6];
            GaunzhuSp = curReferce.ObjectList[6].GetComponent<UISprite>();
            GuanzhuBtn.AddComponent<MyUIButtonListener>().onClick = GuanZhuHandler;


            YiqiyouxiBtn = curReferce.ObjectList[7];
            YiqiyouxiBtn.AddComponent<MyUIButtonListener>().onClick = YiqiYouXiHandler;

            curReferce.ObjectList[8].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                if (currUser != null)
                {
                    PlayerMiniInfoUIPanel.Show(currUser.Id);
                }
            };

            searchTip = curReferce.ObjectList[9];

            yaoTip = curReferce.ObjectList[10];

            yaoyiyaoObj = curReferce.ObjectList[11];
            yaoyiyaoAmin = curReferce.ObjectList[12].GetComponent<TweenRotation>();

            GaunzhuLabel = curReferce.ObjectList[13].GetComponent<UILabel>();

            FxYaoYiYao = curReferce.ObjectList[15];
            yaoyiyaoIconAim = curReferce.ObjectList[16].GetComponent<TweenRotation>();

            Level = curReferce.ObjectList[17].AddComponent<LevelItem>();

            // Starts with the user card hidden and the shake prompt shown, which is the state
            // before any search.
            YaoPersonItem.SetActive(false);

            searchTip.SetActive(false);
            yaoTip.SetActive(true);

            curReferce.ObjectList[18].AddComponent<MyUIButtonListener>().onClick = delegate(GameObject go)
            {
                if (currUser != null)
                {
                    // Chat opens only if the power check with 1 reports success. The contact is
                    // then set as a Shortcut chat and, once that completes, table 1 is selected
                    // and the pop panels are closed.
                    chatspace.ChatModule.Instance.ToReqChatPower(1, currUser.Id, (succ) =>
                    {
                        if (succ)
                        {
                            chatspace.ChatData.Instance.SetCurContact(chatspace.ChatType.Shortcut, string.Empty, currUser.Id, () =>
                            {
                                GameCenterPanel.Instance.SetCurTable(1);
                                UICenter.instance.OpenPopPanel(UIPopPanelType.None);
                            });
                        }
                    });
                }
            };

            if (Config.ConfigManager.Instance.GetGameConfig("YaoYiYaoAcceleration") != null)
            {
                // The invariant culture makes a value such as "0.9" parse the same on devices
                // whose locale uses a decimal comma; a value that does not parse throws out of
                // Awake.
                yaoyiyaoValue = float.Parse(Config.ConfigManager.Instance.GetGameConfig("YaoYiYaoAcceleration").Key, CultureInfo.InvariantCulture);
            }
            if (Config.ConfigManager.Instance.GetGameConfig("yaoyiyaoGetDetal") != null)
            {
                yaoyiyaoGetDetal = float.Parse(Config.ConfigManager.Instance.GetGameConfig("yaoyiyaoGetDetal").Key, CultureInfo.InvariantCulture);
            }
            if (Config.ConfigManager.Instance.GetGameConfig("yaoyiyaoGetNum") != null)
            {
                yaoyiyaoGetNum = int.Parse(Config.ConfigManager.Instance.GetGameConfig("yaoyiyaoGetNum").Key);
            }
        }
    }

    void GuanZhuHandler(GameObject go)
    {
        if (currUser != null)
        {
            // If the user is not followed, this adds a follow with 2 and records RelType 2. If the
            // user is followed, it asks for confirmation with message 1826 and button text 1828,
            // then unfollows and records RelType 1. RefreshItemUI repaints the button in both
            // cases.
            if (!ResNameTool.checkIsFollow(currUser.RelType))
            {
                if (currUser != null)
                {
                    NetworkUpdater.instance.HttpAddFollow((err) =>
                    {
                        if (err.RetCode == 0)
                        {
                            currUser.RelType = 2;
                            RefreshItemUI();
                            PopMessageUIItem.Show(4171);
                        }
                    }, currUser.Id, 2);
                }
            }
            else
            {
                MessageBoxUIPanel.instance.Open(
                    LanguageManager.GetLanguage("1826"),
                     () =>
                     {
                         NetworkUpdater.instance.HttpUnFollow((err) =>
                         {
                             if (err.RetCode == 0)
                             {
                                 currUser.RelType = 1;
                                 RefreshItemUI();
                             }
                         }, currUser.Id);
                     }, null, false, LanguageManager.GetLanguage(1828));
                MessageBoxUIPanel.instance.SetOKButtonColor(false);
            }
        }

    }

    void YiqiYouXiHandler(GameObject go)
    {
        if (currUser != null)
        {
            NetworkUpdater.instance.FFJoinGame((info, err) =>
            {
                if (err == null)
                {
                    // States 0 and 2 only show a fixed message. State 1 tries to start a team and
                    // invite this user, and state 4 goes through ReqDoInvite with the reply's
                    // LeaderId. Any other state does nothing.
                    if (info.State == 0)
                    {
                        PopMessageUIItem.Show("对方已经离线啦");
                    }
                    else if (info.State == 1)
                    {
                        if (!NetManager.instanceTeam.isConnectedLoginOK)
                        {
                            // Without a logged-in team connection this only starts connecting and
                            // shows message 721; the player has to press again once the connection
                            // is made.
                            NetworkUpdater.instance.ConnectTeamSever(null, false);
                            PopMessageUIItem.Show(LanguageManager.GetLanguage("721"));
                        }
                        else
                        {
                            NetworkUpdater.instance.CheckTeamSeverOpenTime(true, () =>
                            {
                                if (!NetworkUpdater.isTeamSeverOpen)
                                {
                                    // When the server is closed, message 749 carries its open
                                    // time.
                                    PopMessageUIItem.Show(LanguageManager.GetLanguage("749", QQMath.GetDefualtTime(NetworkUpdater.GetSeverOpenTime())));
                                }
                                else
                                {
                                    // Creates a team and invites just this user, passing 5 to
                                    // ReqTeamInvite.
                                    NetworkUpdater.instance.ReqCreateTeam(null);

                                    if (currUser != null)
                                    {
                                        List<ulong> plist = new List<ulong>();
                                        plist.Add(currUser.Id);
                                        NetworkUpdater.instance.ReqTeamInvite(plist, 5);
                                    }

                                }
                            });
                        }
                    }
                    else if (info.State == 2)
                    {
                        PopMessageUIItem.Show("对方已经开始游戏了");
                    }
                    else if (info.State == 4)
                    {
                        NetworkUpdater.instance.ReqDoInvite(info.LeaderId, false, () =>
                        {
                            // On completion OverRoom is called, the panel switches to GameName and
                            // BeInvidePanel is opened in team mode.
                            PlayerManager.instance.OverRoom();
                            UICenter.instance.ChangePanel(UIPanelType.GameName);
                            BeInvidePanel.curInvideType = InvideType.Team;
                            UICenter.instance.OpenPopPanel(UIPopPanelType.BeInvidePanel);
                        }, 1, 5);
                    }
                }
			}, currUser.Id);
        }
    }


    public override void Start()
    {
        base.Start();
        // Requests GPS once, when the panel starts.
        NetworkUpdater.instance.GetGPS(1, 1);

        // Seeds the previous reading so the first Update compares two real samples.
        oldacc = Input.acceleration;
    }


    public override void Open()
    {
        base.Open();
        // Hides the spin animation and the effect in case a previous opening left them on.
        ControlSearchMovie(false);

    }

    public override void Close()
    {
        base.Close();
        // Restores autorotation to both landscape sides, undoing the single-side pin set in
        // Update.
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        isLockScreen = false;

        // Ends any running search, heartbeat and tip movie, and clears isYaoYiYao so a later shake
        // can start a new search.
        StopAllCoroutines();
        isYaoYiYao = false;

    }

    void StartSendYao()
    {
        // The value sent is the poll count times the interval, truncated: with an interval of 0.5,
        // the counts 0, 1, 2 and 3 send 0, 0, 1 and 1.
        NetworkUpdater.instance.YaoGetUser((info, msg) =>
        {
            if (msg == null)
            {
                Debuger.Log("info.Users: " + info.Users.Count);
                // Because of the isGetPerson guard, only the first non-empty reply in a search
                // fills the card; an empty list leaves polling running.
                if (info.Users != null && info.Users.Count > 0
                    && !isGetPerson)
                {

                    // Ending the search here lets the next shake start a new one immediately.
                    isYaoYiYao = false;

                    isGetPerson = true;
                    currUserNearBy = info;
                    currUser = info.Users[0];
                    RefreshItemUI();
                    // Stops the YaoOpen polling and the tip movie, then starts the heartbeat in
                    // their place.
                    StopAllCoroutines();
                    StartCoroutine(UpdateYao());
                    SoundManager.instance.PlayEvent("UI_Sound_2");
                    Handheld.Vibrate();

                    searchTip.SetActive(false);
                    ControlSearchMovie(false);
                    // YaoPlay 0 shows "zd_kaishi" on the play button; any other value shows
                    // "bg_yuanlv".
                    if (currUser.YaoPlay == 0)
                    {

                        if (YiqiyouxiBtn != null)
                        {
                            YiqiyouxiBtn.GetComponent<UISprite>().spriteName = "zd_kaishi";
                        }
                    }
                    else
                    {

                        if (YiqiyouxiBtn != null)
                        {
                            YiqiyouxiBtn.GetComponent<UISprite>().spriteName = "bg_yuanlv";
                        }
                    }

                }
            }
        }, (int)(YaoOpenCount * yaoyiyaoGetDetal));
    }

    void RefreshItemUI()
    {
        if (YaoPersonItem != null && currUserNearBy != null && currUser != null)
        {
            // The distance from the player's position in the reply to the user's position is
            // truncated to an int, formatted by GetDistance and inserted into message 4421.
            JuliLabel.text = LanguageManager.GetLanguage(4421, QQMath.GetDistance((int)QQMath.GetDestance(currUserNearBy.MyLati, currUserNearBy.MyLongi, currUser.Latitude, currUser.Longitude)));
            YaoPersonItem.SetActive(true);
            SexSp.spriteName = ResNameTool.GetSex((int)currUser.Sex);
            NameItem.SetInfo(currUser.VipCard, currUser.VipLevel, currUser.Account, currUser.Icon, currUser.PassIcon);

            // Uses the same sprite pair as the play button, with text 238 when followed and 211
            // when not.
            if (ResNameTool.checkIsFollow(currUser.RelType))
            {
                GaunzhuSp.spriteName = "zd_kaishi";
                GaunzhuLabel.text = LanguageManager.GetLanguage(238);
            }
            else
            {
                GaunzhuSp.spriteName = "bg_yuanlv";
                GaunzhuLabel.text = LanguageManager.GetLanguage(211);
            }

            if (Level != null)
            {
                Level.SetInfo(currUser.Level, currUser.Scores);
					
					// Shifts the level badge left by 0.8 of its offset, so an offset of 10 puts it
					// at x = -58.3.
					Level.transform.localPosition = new Vector3(-50.3f, 35f, 0) - Vector3.right * Level.newLevelItem.offset*0.8f;
            }
        }
    }

    IEnumerator UpdateYao()
    {
        while (true)
        {
            // Repeats every 5 seconds until StopAllCoroutines runs in Close, in the close button
            // or on a new shake.
            yield return new WaitForSeconds(5);
            NetworkUpdater.instance.YaoUpdateTime(null);
        }
    }

    IEnumerator YaoOpen()
    {
        StartSendYao();

        // Sends once at count 0, then once after each interval until the count reaches
        // yaoyiyaoGetNum, so a limit of 7 gives eight requests.
        while (YaoOpenCount < yaoyiyaoGetNum)
        {
            yield return new WaitForSeconds(yaoyiyaoGetDetal);

            YaoOpenCount++;

            StartSendYao();
        }

        // Reached only if no reply stopped this coroutine first: the search ends with no user, the
        // animation is hidden and a new shake is allowed.
        ControlSearchMovie(false);
        isYaoYiYao = false;
    }

    bool checkYaoOK()
    {
        // The cross product's magnitude is |a|·|b|·sin of the angle between them. A still device
        // reading (0,-1,0) twice gives 0, while (0,-1,0) followed by (1,0,0) gives 1, which is
        // above the default 0.925.
        Vector3 v3 = Vector3.Cross(oldacc, newacc);
        
        if (v3.magnitude > yaoyiyaoValue)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void Update()
    {
        newacc = Input.acceleration;

        // Because the difference is taken against a yaoStartTime that starts at 0, no shake is
        // accepted in the first second after the app starts.
        if (checkYaoOK() && Mathf.Abs(yaoStartTime - Time.realtimeSinceStartup) > 1f)
        {
            SoundManager.instance.PlayEvent("UI_Sound_1");
            yaoStartTime = Time.realtimeSinceStartup;
            if (!isYaoYiYao)
            {

                // A new search resets the found flag and the counter, and StopAllCoroutines also
                // ends the heartbeat left from the last user found.
                isGetPerson = false;
                YaoOpenCount = 0;

                StopAllCoroutines();
                StartCoroutine(YaoOpen());

                if (YaoPersonItem != null)
                {
                    YaoPersonItem.SetActive(false);
                }

                searchTip.SetActive(true);
                StartCoroutine(YaoSearchTipMovie());

                yaoTip.SetActive(false);

                ControlSearchMovie(true);

                isYaoYiYao = true;
            }

        }

        if (!isLockScreen)
        {
            // Pins autorotation to the first landscape side detected; face-up, portrait and
            // unknown orientations leave the screen unpinned and are checked again on the next
            // frame.
            if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
            {
                Screen.orientation = ScreenOrientation.AutoRotation;
                Screen.autorotateToLandscapeLeft = true;
                Screen.autorotateToLandscapeRight = false;
                Screen.autorotateToPortrait = false;
                Screen.autorotateToPortraitUpsideDown = false;

                isLockScreen = true;

            }
            else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
            {
                Screen.orientation = ScreenOrientation.AutoRotation;
                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToLandscapeRight = true;
                Screen.autorotateToPortrait = false;
                Screen.autorotateToPortraitUpsideDown = false;

                isLockScreen = true;
            }
        }


        // Kept last so the next frame's checkYaoOK compares consecutive readings.
        oldacc = newacc;
    }

    void ControlSearchMovie(bool isStart)
    {
        // Start mode shows and plays both tweens and the effect. Stop mode hides the spinner and
        // the effect, and disables the icon tween.
        if (isStart)
        {

            if (yaoyiyaoAmin != null && yaoyiyaoAmin.gameObject != null)
            {

                yaoyiyaoAmin.gameObject.SetActive(true);

                yaoyiyaoAmin.enabled = true;

                yaoyiyaoAmin.PlayForward();
            }

            if (FxYaoYiYao != null)
            {
                FxYaoYiYao.SetActive(true);

            }

            if (yaoyiyaoIconAim != null && yaoyiyaoIconAim.gameObject != null)
            {
                yaoyiyaoIconAim.enabled = true;
                yaoyiyaoIconAim.PlayForward();
            }
        }
        else
        {

            if (yaoyiyaoAmin != null && yaoyiyaoAmin.gameObject != null)
            {

                yaoyiyaoAmin.gameObject.SetActive(false);

            }

            if (FxYaoYiYao != null)
            {
                FxYaoYiYao.SetActive(false);

            }

            if (yaoyiyaoIconAim != null && yaoyiyaoIconAim.gameObject != null)
            {

                yaoyiyaoIconAim.enabled = false;
                // Resets the icon to no rotation, so the next search's animation starts from its
                // rest pose.
                yaoyiyaoIconAim.transform.localRotation = Quaternion.identity;
            }

        }


    }

    IEnumerator YaoSearchTipMovie()
    {
        int i = 0;

        while (true)
        {
            yield return new WaitForSeconds(0.2f);

            string dotStr = string.Empty;

            // i cycles from 0 to 3 every 0.2 seconds, giving no dots, then one, two and three, so
            // a full cycle takes 0.8 seconds.
            if (i == 1)
            {
                dotStr = "•";
            }
            else if (i == 2)
            {
                dotStr = "••";
            }
            else if (i == 3)
            {
                dotStr = "•••";
            }


            i++;
            if (i >= 4)
            {
                i = 0;
            }

            // The text changes only while the tip is visible, though the loop keeps running until
            // it is stopped.
            if (searchTip != null && searchTip.activeInHierarchy)
            {
                searchTip.GetComponent<UILabel>().text = LanguageManager.GetLanguage(4324) + dotStr;
            }
        }

    }
}
