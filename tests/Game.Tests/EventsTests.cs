using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using GameServer;
using Xunit;

// WeChat rewards, daily sign-in, red bags, notices and marquee, recall, surveys, reports and feedback and deep links on the running program against the server
// stand-in, driven through the panels' static entry points and the NetworkUpdater requests their buttons make.
public class EventsTests
{
    private const int Refused = usercmd.NetCmd.MSG_ERROR_ERROR_TRY_TOO_MANY;

    // A second account on the server, its password the MD5 of "pw" as the client sends it.
    private static GameServers.Account Other(Harness h, string device)
    {
        GameServers.Account other = h.GameServers.DeviceAccount(device);
        other.Password = Harness.Md5("pw");
        return other;
    }

    // Runs a panel's handler whose view work stops on the prefab parts that do not ship, after its request went out.
    private static void Click(Type type, object target, string method, params object[] args)
    {
        try
        {
            type.GetMethod(method).Invoke(target, args);
        }
        catch (TargetInvocationException e) when (e.InnerException is NullReferenceException || e.InnerException is ArgumentOutOfRangeException || e.InnerException is DivideByZeroException)
        {
        }
    }

    [Fact]
    public void Signin_TodayAndMadeUpDaysTakeMoney_SevenDayRewardCollectedOnceThenRefused()
    {
        // A fixed day the shipped CheckinConfig covers (2026-2028), late enough in its month that six days back
        // stay in it: 12:00 of 18 December in the servers' and the client's UTC+8.
        using (Harness h = Harness.Lobby(clock: new DateTimeOffset(2026, 12, 18, 4, 0, 0, TimeSpan.Zero)))
        using (GameServers gs = h.GameServers)
        {
            ulong id = h.Id();
            Type panel = h.GameType("SigninPopUIPanel");
            DateTime today = ((DateTime)h.Static("UINetData", "SeverTime")).Date;
            gs.Joined(id, today.AddDays(-6));
            Func<object> info = () => h.Static("SigninPopUIPanel", "curInfo");

            // RightButtonPanel's sign-in button: the month asked for, the calendar opened.
            Assert.True(h.StepFor(() => h.Static("RightButtonPanel", "instance") != null));
            object buttons = h.Static("RightButtonPanel", "instance");
            Harness.Call(buttons, "OnClickHandler", Harness.Get(buttons, "SiginBtn"));
            Assert.True(h.StepFor(() => info() != null && h.Static("SigninPopUIPanel", "instance") != null));
            Assert.Equal(6, h.Static("SigninPopUIPanel", "LeakNum"));
            Assert.Equal(0, h.Static("SigninPopUIPanel", "SigninNum"));
            // Each day's cell in the column of its weekday (the month starts on a Tuesday), the columns left to right.
            IList cells = (IList)Harness.Get(h.Static("SigninPopUIPanel", "instance"), "OnShowList");
            Func<int, float> x = d => ((UnityEngine.Component)cells[d - 1]).transform.localPosition.x;
            float[] columns = Enumerable.Range(1, cells.Count).Select(x).Distinct().OrderBy(c => c).ToArray();
            Assert.Equal(Enumerable.Range(1, cells.Count).Select(d => (int)new DateTime(today.Year, today.Month, d).DayOfWeek),
                Enumerable.Range(1, cells.Count).Select(d => Array.IndexOf(columns, x(d))));

            // Today's button, then a made-up day picked six days back: every day since is filled, 100 money each.
            object calendar = h.Static("SigninPopUIPanel", "instance");
            Click(panel, calendar, "SigninClick", new object[] { null });
            Assert.True(h.StepFor(() => ((IList)h.Static("SigninPopUIPanel", "CurDays")).Contains(today.Day)));
            GameServers.Command sign = gs.Commands.Last(c => c.Cmd == usercmd.NetCmd.MSG_ADD_SIGNIN);
            Assert.Equal(new[] { today.Month.ToString(), today.Day.ToString() }, new[] { sign.Args["month"], sign.Args["day"] });
            panel.GetField("SelectTime").SetValue(null, today.AddDays(-6));
            panel.GetField("SelectDay").SetValue(null, today.AddDays(-6).Day);
            Click(panel, calendar, "FillSigninClick", new object[] { null });
            Assert.True(h.StepFor(() => gs.Money(id) != 1000));
            Assert.Equal(1000 - 6 * 100, gs.Money(id));

            panel.GetMethod("Show").Invoke(null, null);
            Assert.True(h.StepFor(() => (int)h.Static("SigninPopUIPanel", "SigninNum") == 7));
            Assert.Equal(0, h.Static("SigninPopUIPanel", "LeakNum"));
            Assert.Equal(Enumerable.Range(today.Day - 6, 7), ((IList)h.Static("SigninPopUIPanel", "CurDays")).Cast<int>());

            // The 7-day chest (SigninTakePop's take button): taken once, refused the second time; not yet 14 days.
            // What Reward7Click opens (it reads the month's chest at index month - 1 of the year's list; the table
            // lists only the months it covers, so it is looked up by its month here).
            IList months = (IList)((IDictionary)h.Static("Config.ConfigObj.CheckinConfig", "CheckinYearDic"))[today.Year];
            object days7 = Harness.Get(months.Cast<object>().First(m => (int)Harness.Get(m, "Month") == today.Month), "Days7");
            Type take = h.GameType("SigninTakePop");
            Click(take, null, "Show", 7, today.Month, days7, true, null, null);
            Click(take, h.Static("SigninTakePop", "instance"), "TakeBtn", new object[] { null });
            Assert.True(h.StepFor(() => gs.Commands.Any(c => c.Cmd == usercmd.NetCmd.MSG_RECV_SREWARD)));
            panel.GetMethod("Show").Invoke(null, null);
            Assert.True(h.StepFor(() => (bool)Harness.Get(info(), "Day7Award")));
            Assert.Equal((uint)Refused, h.Code("RecvSReward", today.Month, 7));
            Assert.Equal((uint)Refused, h.Code("RecvSReward", today.Month, 14));
        }
    }

    [Fact]
    public void WeixinReward_BothTabsShow_WrongCodeRefused_ThePlayersCodeRewarded()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            ulong id = h.Id();
            object data = h.Static("UINetData", "Instance");
            Assert.True(h.StepFor(() => Harness.Get(data, "WeixinRewardOpen") != null && Harness.Get(data, "WeixinRewardCheck") != null));

            // RightButtonPanel's lollipop button: GetBBTPopPanel shows both WeChat tabs (GameConfig's switches).
            object buttons = h.Static("RightButtonPanel", "instance");
            Harness.Call(buttons, "OnClickHandler", Harness.Get(buttons, "bbtBtn"));
            object bbt = h.Static("GetBBTPopPanel", "Instant");
            Assert.True(((UnityEngine.Component)Harness.Get(bbt, "Tab_2")).gameObject.activeInHierarchy);
            Assert.True(((UnityEngine.Component)Harness.Get(bbt, "Tab_3")).gameObject.activeInHierarchy);

            // The first tab's get button opens the code box: a wrong code is refused, the player's code rewarded.
            object tab = ((UnityEngine.GameObject)Harness.Get(bbt, "Content_2")).GetComponent(h.GameType("WeixinRewardPopPanel"));
            Harness.Call(tab, "OpenGetAwardHandler", new object[] { null });
            object box = h.Static("WeixinRewardtankuangPopPanel", "instance");
            UIInput code = (UIInput)Harness.Get(box, "codeInput");
            IList shown = (IList)h.Static("PopMessageUIItem", "Items");
            int before = gs.EMoney(id);
            code.value = "12345";
            Harness.Call(box, "GetAwardHandler", new object[] { null });
            // Among the messages on screen (the lobby's own may still show): the refusal.
            Assert.True(h.StepFor(() => shown.Cast<object>().Any(m => ((UILabel)Harness.Get(m, "Text")).text == "Wrong verification code.")));
            code.value = gs.WeixinCode(id);
            Harness.Call(box, "GetAwardHandler", new object[] { null });
            Assert.True(h.StepFor(() => (bool)Harness.Call(data, "CheckWeixinReward", 1)));
            Assert.Equal(before + 10, gs.EMoney(id));
        }
    }

    [Fact]
    public void RedBag_SentToFans_OpenedAndTakenByAnother()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            ulong sender = h.Id();
            GameServers.Account fan = Other(h, "fan-device");
            // No fan yet: the list empty, no pages; its next-page button keeps it on its first page.
            Click(h.GameType("RedBagMainPopUIPanel"), null, "Show", h.Ask("RedRetRedEnvelopeList")[0]);
            object pop = h.Static("RedBagMainPopUIPanel", "instance");
            Assert.Empty((IList)Harness.Get(h.Static("RedBagMainPopUIPanel", "Info"), "RedEnvs"));
            ((UnityEngine.GameObject)((IList)Harness.Get(((UnityEngine.Component)pop).GetComponent(h.GameType("UIReference")), "ObjectList"))[3]).SendMessage("OnClick");
            gs.Follow(fan.Id, sender);
            // RightButtonPanel's red-bag button, the way to the send page: a bag to send today.
            Assert.True((bool)Harness.Get(h.Ask("RedRetCheckRedEnvelope")[0], "HaveEnv"));

            // The button's RedBagMainPopUIPanel opens on its list, its pages hidden; the system's bag there opens its page,
            // whose send button the send page (the fan counted). Its voice tab: a recording started and stopped, the
            // phone's RecordOver with the file it wrote, then Send: the voice uploaded, its address sent to the fans; one a day.
            Click(h.GameType("RedBagMainPopUIPanel"), null, "Show", h.Ask("RedRetRedEnvelopeList")[0]);
            Func<string, UnityEngine.GameObject> part = name => ((UnityEngine.Component)Harness.Get(pop, name)).gameObject;
            Assert.False(part("mRedBagOpenPage").activeSelf || part("mRedBagSendPage").activeSelf);
            Assert.True(((UnityEngine.Component)((IList)Harness.Get(pop, "RedBagItems"))[0]).gameObject.activeSelf); // the system's bag's row
            Harness.Call(pop, "ClickItemButton", ((UnityEngine.Component)((IList)Harness.Get(pop, "RedBagItems"))[0]).gameObject);
            Harness.Call(h.Static("PlayerHandle", "Instance"), "RequestRelation", h.Ask("HttpReRelationStat", false));
            Harness.Call(Harness.Get(pop, "mRedBagOpenPage"), "SendButton", new object[] { null });
            Assert.True(part("mRedBagSendPage").activeSelf && !part("mRedBagOpenPage").activeSelf);
            object page = h.Static("RedBagSendPage", "instance");
            // Its X closes it on the list; the open page's send button opens it again.
            ((UnityEngine.GameObject)((IList)Harness.Get(part("mRedBagSendPage").GetComponent(h.GameType("UIReference")), "ObjectList"))[9]).SendMessage("OnClick");
            Assert.False(part("mRedBagSendPage").activeSelf);
            Harness.Call(Harness.Get(pop, "mRedBagOpenPage"), "SendButton", new object[] { null });
            Harness.Call(page, "RecordClick");
            Harness.Call(page, "StartRecordHandler", new object[] { null });
            Harness.Call(page, "StartRecordHandler", new object[] { null });
            string recording = (string)h.Static("DXLoad", "AudioPath") + "/audio_" + sender + ".amr";
            System.IO.File.WriteAllBytes(recording, new byte[] { 35, 33, 65, 77, 82, 10, 1, 2, 3 });
            Harness.Call(h.Static("NetworkUpdater", "instance"), "RecordOver", recording + "|3");
            page.GetType().GetMethod("Send", Type.EmptyTypes).Invoke(page, null);
            Assert.True(h.StepFor(() => gs.Commands.Any(c => c.Cmd == usercmd.NetCmd.MSG_SEND_REDENVELOPE)));
            string text = gs.Commands.Single(c => c.Cmd == usercmd.NetCmd.MSG_SEND_REDENVELOPE).Args["text"];
            Assert.StartsWith("audience/" + sender + "/", text);
            Assert.Contains("[audio]=", text);
            Assert.True(h.StepFor(() => !part("mRedBagSendPage").activeSelf)); // closed after the send
            Assert.Equal((uint)Refused, h.Code("RedSendRedEnvelope", text));

            // The fan logs in: RightButtonPanel's check, the list it shows, scratch open, take.
            h.Login(fan.Name, "pw", "OnRecordIDAndAccountLogo");
            Assert.Equal(fan.Id, h.Id());
            object check = h.Ask("RedRetCheckRedEnvelope")[0];
            Assert.True((bool)Harness.Get(check, "HaveEnv"));
            Assert.Equal(1, Harness.Get(check, "UNum"));
            object list = h.Ask("RedRetRedEnvelopeList")[0];
            Click(h.GameType("RedBagMainPopUIPanel"), null, "Show", list);
            object bag = ((IList)Harness.Get(h.Static("RedBagMainPopUIPanel", "Info"), "RedEnvs"))[0];
            Assert.Equal(new object[] { sender, text, 0 }, new[] { Harness.Get(bag, "FromId"), Harness.Get(bag, "Text"), Harness.Get(bag, "State") });
            // Its row shows its state alone, later (the list shown again, the row reused) its award alone.
            Func<int, UnityEngine.GameObject> row = i => (UnityEngine.GameObject)((IList)Harness.Get(((UnityEngine.Component)((IList)Harness.Get(
                h.Static("RedBagMainPopUIPanel", "instance"), "RedBagItems"))[0]).GetComponent(h.GameType("UIReference")), "ObjectList"))[i];
            Assert.Equal(new[] { true, false }, new[] { row(2).activeInHierarchy, row(4).activeInHierarchy });
            string rid = (string)Harness.Get(bag, "Id");
            // Its page: the scratch card alone; scratched (cmd 303), the bag to open; opened (cmd 304), the award alone.
            object open = Harness.Get(h.Static("RedBagMainPopUIPanel", "instance"), "mRedBagOpenPage");
            Func<int, UnityEngine.GameObject> openPart = i => (UnityEngine.GameObject)((IList)Harness.Get(
                ((UnityEngine.Component)open).GetComponent(h.GameType("UIReference")), "ObjectList"))[i];
            Func<int, bool> shown = i => openPart(i).activeInHierarchy;
            Harness.Call(h.Static("RedBagMainPopUIPanel", "instance"), "ClickItemButton",
                ((UnityEngine.Component)((IList)Harness.Get(h.Static("RedBagMainPopUIPanel", "instance"), "RedBagItems"))[0]).gameObject);
            Assert.Equal(new[] { true, false, false, false, false, false }, new[] { shown(24), shown(14), shown(17), shown(13), shown(6), shown(12) });
            Harness.Call(open, "ScrapeRedBagOverButton", new object[] { null });
            Assert.True(h.StepFor(() => shown(14)));
            Assert.Single(gs.Commands, c => c.Cmd == usercmd.NetCmd.MSG_OPEN_REDENVELOPE && c.Args.ContainsValue(rid));
            Assert.Equal(new[] { false, true, false }, new[] { shown(24), shown(17), shown(12) });
            Harness.Call(open, "OpenRedBagButton", new object[] { null });
            Assert.True(h.StepFor(() => shown(28)));
            Assert.Equal(new[] { false, false, true }, new[] { shown(24), shown(14), shown(12) });
            Assert.Equal("X10", openPart(12).GetComponent<UILabel>().text);
            Assert.Equal(1010, gs.Money(fan.Id));
            Assert.Equal((uint)Refused, h.Code("RedGetRedEnvelope", rid));
            list = h.Ask("RedRetRedEnvelopeList")[0];
            Assert.Equal(1u, Harness.Get(list, "OpenNum"));
            Click(h.GameType("RedBagMainPopUIPanel"), null, "Show", list);
            Assert.Equal(new[] { false, true }, new[] { row(2).activeInHierarchy, row(4).activeInHierarchy });
            Assert.Equal("x10", row(4).GetComponent<UILabel>().text);
            Assert.False((bool)Harness.Get(h.Ask("RedRetCheckRedEnvelope")[0], "HaveEnv"));
        }
    }

    [Fact]
    public void PlatformCallbacks_DeepLinkFollowsOnce_LocationSent_ScannedCardOpensFollowPop()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            GameServers.Account friend = Other(h, "friend-device");
            object updater = h.Static("NetworkUpdater", "instance");
            // The native side hands the link that opened the app to SetActionUrlParma; the same link again is ignored.
            Harness.Call(updater, "SetActionUrlParma", "ballgame://addFriend?id=" + friend.Id);
            Harness.Call(updater, "SetActionUrlParma", "ballgame://addFriend?id=" + friend.Id);
            Assert.True(h.StepFor(() => friend.Fans.Contains(h.Id())));
            h.StepUntil(() => false, 10);
            Assert.Equal(friend.Id.ToString(), Assert.Single(gs.Commands, c => c.Cmd == usercmd.NetCmd.MSG_ADDFOLLOW).Args["u"]);

            // The phone's location ("|"-separated: latitude, longitude, province, country code) goes to the server once
            // the player shows their position (InvidingPanel's ask) and their own detail info says so.
            Assert.Equal(0u, h.Code("HttpFillInfo", (object)new object[] { "pos", 1 }));
            Harness.Call(h.Static("PlayerHandle", "Instance"), "SelfDetailInfo", h.Ask("HttpReqDetailInfoSelf"));
            Harness.Call(updater, "SetGPS", "0|31.23|121.47|x|Shanghai|x|CN");
            Assert.True(h.StepFor(() => gs.Commands.Any(c => c.Cmd == usercmd.NetCmd.MSG_UPDATEGPS)));
            GameServers.Command gps = gs.Commands.Single(c => c.Cmd == usercmd.NetCmd.MSG_UPDATEGPS);
            Assert.Equal(new[] { "31.23", "121.47", "Shanghai", "CN" }, new[] { gps.Args["latitude"], gps.Args["longitude"], gps.Args["city"], gps.Args["citycode"] });

            // The place list (the own home page's location button): each End asks the phone for the next page of places,
            // whose answer hides the waiting box; an End past the last page asks for none and leaves no waiting box up.
            h.GameType("LBSPopPanel").GetMethod("Show").Invoke(null, null);
            h.StepUntil(() => false, 5);
            object places = h.Static("LBSPopPanel", "Instant");
            for (int page = 1; page < 10; page++)
            {
                Harness.Call(updater, "SetPoiSearch", "Place " + page + "*Road " + page);
                Assert.Equal(0, (int)Harness.Get(h.Center, "waitingCount"));
                ((UnityEngine.GameObject)Harness.Get(places, "EndBtn")).SendMessage("OnClick");
            }
            Assert.Equal(0, (int)Harness.Get(h.Center, "waitingCount"));

            // The barcode scanner's result: a player's share card opens the follow pop for that player.
            Harness.Call(updater, "BarcodeResult", "http://127.0.0.1:" + gs.HttpPort + "/share?id=" + friend.Id + "&Account=" + friend.Name);
            Type follow = h.GameType("AddFollowPopPanel");
            Assert.True(h.StepFor(() => Harness.Get(null, "instance", follow) != null));
            Assert.Equal(friend.Id, Harness.Get(Harness.Get(null, "instance", follow), "ID"));
        }
    }

    [Fact]
    public void Report_FiledOnce_ThenSeenAsReportedAndRefused_ReportedPlayerToldOnce()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            GameServers.Account bad = Other(h, "bad-device");
            string rid = bad.Id.ToString();
            int record = (int)h.GameEnum("ReprotType", "Record");
            // PlayerMainHomePage asks first; ReportUIPanel files the report with the reason picked.
            Assert.False((bool)Harness.Get(h.Ask("CheckReported", record, rid)[0], "Ret"));
            Assert.Equal(0u, h.Code("AddReport", record, rid, 2));
            Assert.True((bool)Harness.Get(h.Ask("CheckReported", record, rid)[0], "Ret"));
            Assert.Equal((uint)Refused, h.Code("AddReport", record, rid, 2));
            Assert.Equal("2", gs.Commands.First(c => c.Cmd == usercmd.NetCmd.MSG_ADD_REPORT).Args["rtype"]);

            // The reported player logs in and is told once (BeJuBaoTips).
            Type tips = h.GameType("BeJuBaoTips");
            h.Login(bad.Name, "pw", "OnRecordIDAndAccountLogo");
            string told = (string)h.GameType("LanguageManager").GetMethod("GetLanguage").Invoke(null, new object[] { "1923", new object[] { 1 } });
            Assert.True(h.StepFor(() => Harness.Get(null, "instance", tips) is object shown && ((UILabel)Harness.Get(shown, "Text"))?.text == told));
            Assert.Empty((IList)Harness.Get(h.Ask("RetReportMsgList")[0], "Data"));
        }
    }

    [Fact]
    public void Advice_WithAPhotoPicked_UploadsTheScreenshotAndPostsIt()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            // RightButtonPanel's feedback button.
            Type advice = h.GameType("AdviceUIPanel");
            Click(advice, null, "Show", 1);
            object form = h.Static("AdviceUIPanel", "Instance");
            ((UIInput)Harness.Get(form, "AdviceInput")).value = "The map freezes after a split";
            ((UIInput)Harness.Get(form, "QQInput")).value = "12345";
            UITexture photo = (UITexture)Harness.Get(form, "MyPhoto");

            // The photo button, the gallery choice, and the phone's picker handing back the picture it saved.
            Harness.Call(form, "AddPhoto", new object[] { null });
            Harness.Call(h.Static("AdvicePhotoPanel", "Instance"), "PhotoClick", new object[] { null });
            UnityEngine.Texture2D shot = new UnityEngine.Texture2D(4, 3);
            shot.SetPixels(Enumerable.Repeat(new UnityEngine.Color(1, 0, 0, 1), 12).ToArray());
            byte[] png = shot.EncodeToPNG();
            System.IO.File.WriteAllBytes(h.Static("DXLoad", "PhotoPath") + "/shot.png", png);
            Harness.Call(h.Static("DXLoad", "instance"), "SelectPhotoOK", "shot.png");
            Assert.True(h.StepFor(() => photo.mainTexture != null));

            // Submit: the screenshot goes up first, then the advice names it (cmd 3004 on /pbeadvice).
            Harness.Call(form, "SubmitClick", new object[] { null });
            Assert.True(h.StepFor(() => gs.Commands.Any(c => c.Cmd == 3004)));
            GameServers.Command post = gs.Commands.Single(c => c.Cmd == 3004);
            Assert.Equal("/game/pbeadvice", post.Path);
            Assert.Equal(new[] { "1", "The map freezes after a split", "QQ:12345", h.Id().ToString() }, new[] { post.Args["type"], post.Args["advice"], post.Args["content"], post.Args["id"] });
            string url = System.Text.Json.JsonDocument.Parse(post.Args["purls"]).RootElement.GetProperty("Data").GetProperty("UploadUrl").GetString();
            using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient())
            {
                Assert.Equal(png, http.GetByteArrayAsync("http://127.0.0.1:" + gs.HttpPort + "/download/" + url).Result);
            }
        }
    }

    [Fact]
    public void QRCode_OfATeamInvitation_DecodesBackAndAsksToJoinThatTeam()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            ulong id = h.Id();
            string account = (string)h.Static("LocalDataManager", "PlayerAccount");
            Type qr = h.GameType("QRCodePopPanel");
            // InvideBeInvidePanel's QR button: the leader's invitation with the team's code, drawn on the panel's texture.
            object[] invite = { 1, id, account, string.Empty, "T42" };
            Click(qr, null, "Show", invite);
            UITexture texture = (UITexture)qr.GetField("QRTexture", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Harness.Get(null, "instance", qr));
            UnityEngine.Texture2D picture = (UnityEngine.Texture2D)texture.mainTexture;

            // QRScanerPopUIPanel's reading of the picture, and what it does with the text.
            string text = null;
            Harness.Call(h.Static("ShareTool", "Instance"), "ReadQRCode", picture.GetPixels(), picture.width, picture.height, (Action<string>)(t => text = t));
            Assert.Equal("http://127.0.0.1:" + h.GameServers.HttpPort + "/share?id=" + id + "&Account=" + Uri.EscapeDataString(account) + "&1=&QRCode=T42", text);
            Assert.True((bool)h.GameType("QRScanerPopUIPanel").GetMethod("HandleQRText").Invoke(null, new object[] { text }));
            Assert.NotNull(Harness.Get(h.Static("NetworkUpdater", "instance"), "DoInviteOK"));
        }
    }

    [Fact]
    public void Notices_ServedByTheServer_PopInOrder()
    {
        using (Harness h = Harness.Lobby(login: false, served: x =>
        {
            x.GameServers.AddNotice("Update", "New maps\\nthis week");
            x.GameServers.AddNotice("Event", string.Empty, "a.png#b.png");
            x.GameServers.AddNotice("Rules", "Play fair", showTime: true);
        }))
        using (GameServers gs = h.GameServers)
        {
            // What UICenter.Start does after opening the lobby (whose Open stops on the prefab parts that do not ship
            // before it gets there): load the notices and pop the first; the queue keeps the rest in order.
            object center = h.Center;
            Action pop1 = () => Harness.Call(center, "OpenPopPanel", h.GameEnum("UIPopPanelType", "PopMenuNotice"));
            ((UnityEngine.MonoBehaviour)center).StartCoroutine((IEnumerator)Harness.Call(center, "LoadingNotice", false, pop1));
            Func<string[]> queued = () => ((IEnumerable)Harness.Get(center, "noticeQuene")).Cast<object>().Select(n => (string)Harness.Get(n, "Name")).ToArray();
            Assert.True(h.StepFor(() => Harness.Get(h.Center, "CurUIPopPanel").ToString() == "PopMenuNotice"));
            Assert.Equal(new[] { "Event", "Rules" }, queued());
            object list = h.Static("Config.ConfigObj.NoticeConfig", "TextList");
            Assert.Equal(new object[] { 1, "a.png#b.png", true }, new[] { Harness.Get(((IList)list)[0], "Id"), Harness.Get(((IList)list)[1], "Img"), Harness.Get(((IList)list)[2], "ShowTime") });

            // Its close button chains to the next queued notice.
            object pop = ((IDictionary)Harness.Get(h.Center, "PopPanelDic"))[h.GameEnum("UIPopPanelType", "PopMenuNotice")];
            Harness.Call(pop, "OverButton", new object[] { null });
            Assert.True(h.StepFor(() => queued().Length == 1));
            Assert.Equal(new[] { "Rules" }, queued());
            Assert.Equal("PopMenuNotice", Harness.Get(h.Center, "CurUIPopPanel").ToString());
        }
    }

    [Fact]
    public void Notices_FirstStart_TheNewDevicesLoginKeepsThePop()
    {
        using (Harness h = Harness.Lobby(login: false, served: x => x.GameServers.AddNotice("Update", "New maps")))
        using (GameServers gs = h.GameServers)
        {
            // UICenter.Start pops the notice before the lobby's login by device; that login (a new account id:
            // UICenter.ReLogin) leaves it on screen.
            Func<string> pop = () => Harness.Get(h.Center, "CurUIPopPanel").ToString();
            Assert.True(h.StepFor(() => pop() == "PopMenuNotice"));
            Assert.Equal(0UL, h.Id());
            Assert.True(h.StepFor(() => h.Id() != 0));
            object shown = ((IDictionary)Harness.Get(h.Center, "PopPanelDic"))[h.GameEnum("UIPopPanelType", "PopMenuNotice")];
            Assert.Equal("PopMenuNotice", pop());
            Assert.True(((UnityEngine.Component)shown).gameObject.activeInHierarchy);
        }
    }

    [Fact]
    public void TeamNotices_MarqueeShowsTheServedNoticeUntilItsTimeEnds_ChatNoticeStopped()
    {
        using (Harness h = Harness.Lobby(served: x =>
        {
            x.GameServers.AddNotice("Update", "New maps");
            x.GameServers.AddNotice("Event", "Double stars");
            x.GameServers.AddNotice("Maintenance ", "Servers restart at 22:00", showTime: true);
            x.GameServers.AddSystemNotice(5, "Welcome back");
        }))
        using (GameServers gs = h.GameServers)
        {
            Assert.True(h.StepFor(() => (bool)Harness.Get(h.Static("NetManager", "instanceTeam"), "isConnectedLoginOK")));
            // The marquee's labels, from its view.
            Type marquee = h.GameType("SeverNoticeMessage");
            object bar = h.Static("SeverNoticeMessage", "instance");
            UILabel title = (UILabel)marquee.GetField("Title").GetValue(bar);
            UILabel text = (UILabel)marquee.GetField("Text").GetValue(bar);

            // The team server's marquee notice: the third served notice scrolls, titled with the time left, then ends.
            gs.SendNotice(usercmd.NoticeShowType.ShowInSeverNotice, 7, 1, 2);
            Assert.True(h.StepFor(() => text.text == "Servers restart at 22:00"));
            float x0 = text.transform.localPosition.x;
            Assert.True(h.StepFor(() => title.text.StartsWith("Maintenance ") && title.text.Length > "Maintenance ".Length));
            Assert.True(text.transform.localPosition.x < x0);
            Assert.True((bool)h.Static("SeverNoticeMessage", "isOpen"));
            Assert.True(h.StepFor(() => !(bool)h.Static("SeverNoticeMessage", "isOpen"), 6));

            // A notice in the system chat, withdrawn by the stop notice.
            object chat = Harness.Get(null, "Instance", h.GameType("chatspace.ChatData").BaseType);
            Func<object> item = () =>
            {
                object contact = Harness.Call(chat, "GetContact", "@0");
                return contact == null ? null : Harness.Call(contact, "GetChatItem", 8UL);
            };
            gs.SendNotice(usercmd.NoticeShowType.ShowInChatNotice, 8, 5, 0);
            Assert.True(h.StepFor(() => item() != null));
            Assert.Equal("Welcome back", Harness.Get(item(), "Text"));
            gs.StopNotice(usercmd.NoticeShowType.ShowInChatNotice, 8);
            Assert.True(h.StepFor(() => item() == null));
        }
    }

    [Fact]
    public void Recall_LapsedFriendComesBack_NamesItsCaller_RewardTakenOnce()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            ulong caller = h.Id();
            GameServers.Account friend = Other(h, "away-device");
            gs.Follow(caller, friend.Id);
            gs.Lapsed(friend.Id);
            Func<int[]> states = () => ((IList)Harness.Get(h.Ask("RetRecallList")[0], "Users")).Cast<object>().Select(u => (int)Harness.Get(u, "CallType")).ToArray();

            // RightButtonPanel's recall list; CallPlayerPopUI marks it seen.
            object list = h.Ask("RetRecallList")[0];
            Assert.Equal(new[] { 0 }, states());
            Assert.True((double)Harness.Get(list, "EndTime") > 0);
            Assert.Equal(0u, h.Code("ViewRecallList"));
            Assert.Equal(new[] { 1 }, states());

            // The friend comes back: RightButtonPanel.OnCallPlayerList opens SelectCallYouPlayerPopUI with its callers.
            h.Login(friend.Name, "pw", "OnRecordIDAndAccountLogo");
            list = h.Ask("RetRecallList")[0];
            h.GameType("UINetData").GetField("RecallList").SetValue(null, list);
            Type select = h.GameType("SelectCallYouPlayerPopUI");
            Click(select, null, "Show");
            object pop = h.Static("SelectCallYouPlayerPopUI", "Instance");
            object who = Assert.Single((IList)Harness.Get(list, "Calleds"));
            Assert.Equal(caller, Harness.Get(who, "Id"));
            select.GetField("selectUser").SetValue(pop, who);
            Harness.Call(pop, "SetRecallUser");
            Assert.True(h.StepFor(() => gs.Commands.Any(c => c.Cmd == usercmd.NetCmd.MSG_SET_RECALL_USER)));
            Assert.Equal(caller.ToString(), gs.Commands.Last(c => c.Cmd == usercmd.NetCmd.MSG_SET_RECALL_USER).Args["u"]);
            Assert.Empty((IList)Harness.Get(h.Ask("RetRecallList")[0], "Calleds"));

            // The caller sees the friend back by its call and takes the reward once.
            h.Login(string.Empty, string.Empty, "OnRecordIDAndAccount");
            Assert.Equal(caller, h.Id());
            Assert.Equal(new[] { 3 }, states());
            Assert.Equal((uint)Refused, h.Code("RetRecallReward", caller));
            Assert.NotNull(h.Ask("RetRecallReward", friend.Id)[0]);
            Assert.Equal(1000 + 50, gs.Money(caller));
            Assert.Equal((uint)Refused, h.Code("RetRecallReward", friend.Id));
            Assert.Equal(new[] { 4 }, states());
        }
    }

    [Fact]
    public void Survey_LobbyShowsItsButtonWhileOpen_HidesItOnceDeclined()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            // The lobby's opening: once the player's details arrive, PlayerInfo puts up RightButtonPanel and calls its
            // InitPanel. A survey is open: the shipped WenJuanConfig lists questions.
            Func<object> right = () => h.Static("RightButtonPanel", "instance");
            Func<UnityEngine.GameObject> button = () => (UnityEngine.GameObject)Harness.Get(right(), "wenjuanBtn");
            Assert.True(h.StepFor(() => right() != null && button().activeSelf));

            // Declined (WenJuan1PopPanel's request), none is open for the account: the lobby opened again hides it.
            Assert.Equal(0u, h.Code("PbesurveyPbeRightAnswer", "1"));
            Harness.Call(h.Center, "ForceChangePanel", h.GameEnum("UIPanelType", "GameName"));
            Assert.True(h.StepFor(() => (uint)Harness.Get(right(), "WenJuanRight") == 0)); // the answer
            Assert.False(button().activeSelf);
        }
    }

    [Fact]
    public void Survey_AnsweredOnce_ItsCodeShown()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            // RightButtonPanel.CheckWenJuan: offered; WenJuan2PopPanel's answers, one a question of the shipped
            // WenJuanConfig ("|"-separated, several choices "*"-joined where the question allows).
            Assert.Equal(1u, Harness.Get(h.Ask("PbesurveyPbeRight")[0], "Right"));
            Assert.Equal((uint)Refused, h.Code("PbesurveyPbeSureyAnswer", "1*2|3"));
            // WenJuan2PopPanel, opened, closed and opened again: each question once; choices picked, its OK sends them.
            object center = h.Center;
            foreach (string shown in new[] { "WenJuan2PopPanel", "None", "WenJuan2PopPanel" })
            {
                Harness.Call(center, "OpenPopPanel", h.GameEnum("UIPopPanelType", shown));
            }
            object form = h.Static("WenJuan2PopPanel", "instance");
            IList items = (IList)Harness.Get(form, "wenJuanItemList");
            Assert.Equal(((IDictionary)h.GameType("Config.ConfigObj.WenJuanConfig").GetMethod("Get").Invoke(null, null)).Count, items.Count);
            Func<int, int, UnityEngine.GameObject> choice = (q, c) => (UnityEngine.GameObject)((IList)Harness.Get(items[q], "xuanXiangList"))[c - 1];
            choice(0, 2).SendMessage("OnClick");
            choice(1, 1).SendMessage("OnClick");
            choice(1, 3).SendMessage("OnClick");
            ((UnityEngine.GameObject)((IList)Harness.Get(((UnityEngine.Component)form).GetComponent(h.GameType("UIReference")), "ObjectList"))[1]).SendMessage("OnClick");
            Assert.True(h.StepFor(() => gs.SurveyCode(h.Id()) != null));
            Assert.Equal("2|1*3", gs.Commands.Last(c => c.Cmd == usercmd.NetCmd.MSG_PBESURVEY_SURVEY).Args["answer"]);
            Assert.Equal((uint)Refused, h.Code("PbesurveyPbeSureyAnswer", "2|1*3"));
            Assert.Equal(2u, Harness.Get(h.Ask("PbesurveyPbeRight")[0], "Right"));

            // WenJuanDownLoadPopPanel (what the survey button opens now) asks for the code and shows it.
            Type pop = h.GameType("WenJuanDownLoadPopPanel");
            Harness.Call(center, "OpenPopPanel", h.GameEnum("UIPopPanelType", "WenJuanDownLoadPopPanel"));
            object panel = ((IDictionary)Harness.Get(center, "PopPanelDic"))[h.GameEnum("UIPopPanelType", "WenJuanDownLoadPopPanel")];
            UILabel label = (UILabel)pop.GetField("numberLabel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
            Assert.True(h.StepFor(() => !string.IsNullOrEmpty(label.text)));
            Assert.Equal(gs.SurveyCode(h.Id()), label.text);
        }
    }
}