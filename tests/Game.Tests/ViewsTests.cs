using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// The shipped views (001_Config/views): each screen of UICenter's two tables opens with its parts.
public class ViewsTests
{
    // Not opened here yet: KeyNameSkinPop (nothing opens it), CreateRoomPopUI (its room list comes first, see
    // TeamTests), and ZhanDuiReadyPanel (its Show hands it the battle's start first: see CorpsTests).
    private static readonly string[] NotYet =
    {
        "KeyNameSkinPop", "CreateRoomPopUI", "ZhanDuiReadyPanel",
    };

    // Opened as their callers open them, with what those hand them first (PopsOpenAsTheirCallersOpenThem).
    private static readonly string[] ByCallers =
    {
        "ShellPopUIPanel", "SigninPopUIPanel", "RedBagMainPopUIPanel", "VIPUnlockPopPanel", "GetBBTPopPanel",
    };

    [Fact]
    public void EveryScreenOfUICenterOpensWithNoException()
    {
        Openings((h, open) =>
        {
            object center = h.Center;
            object lobby = h.GameEnum("UIPanelType", "GameName");
            foreach (DictionaryEntry e in (IDictionary)Harness.Get(null, "PanelTypes", h.GameType("UICenter")))
            {
                open(e.Key.ToString(), () => Harness.Call(center, "ChangePanel", e.Key));
                h.StepUntil(() => false, 30);
                open(e.Key.ToString(), () => Harness.Call(center, "ChangePanel", lobby));
                h.StepUntil(() => false, 5);
            }
            object none = h.GameEnum("UIPopPanelType", "None");
            foreach (DictionaryEntry e in (IDictionary)Harness.Get(null, "PopPanelTypes", h.GameType("UICenter")))
            {
                string name = e.Key.ToString();
                if (System.Array.IndexOf(NotYet, name) >= 0 || System.Array.IndexOf(ByCallers, name) >= 0)
                {
                    continue;
                }
                open(name, () => Harness.Call(center, "OpenPopPanel", e.Key));
                h.StepUntil(() => false, 30);
                open(name, () => Harness.Call(center, "OpenPopPanel", none));
                h.StepUntil(() => false, 5);
            }
        });
    }

    // The self-showing panels (each loads its own prefab by name and shows itself) that no job test opens, each
    // opened as its caller opens it, with the data the caller hands.
    [Fact]
    public void SelfShowingPanelsOpenWithNoException()
    {
        Openings((h, open) =>
        {
            GameServers gs = h.GameServers;
            ulong id = h.Id();
            GameServers.Account friend = gs.DeviceAccount("friend-device");
            gs.Follow(id, friend.Id);
            gs.Lapsed(friend.Id);
            byte[] corp = gs.CorpsRequest(friend.Id, usercmd.NetCmd.MSG_CREATE_CORP, "n", "Gamma", "logo", 0).Body;
            ulong corpId = ProtoBuf.Serializer.Deserialize<usercmd.CorpInfo>(new System.IO.MemoryStream(corp, 1, corp.Length - 1)).CorpId;
            System.Func<string, object[], object> msg = (name, values) => Set(System.Activator.CreateInstance(h.GameType("usercmd." + name)), values);
            System.Func<string, object[], System.Action> show = (type, args) => () => Run(h.GameType(type), "Show", args);
            object player = msg("RetRoomMatchList+RoomMatchData", new object[] { "Id", friend.Id, "Account", friend.Name, "Rank", 1 });
            IList players = (IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(player.GetType()));
            players.Add(player);
            // Of the shipped ShopConfig: a ball (1011), a shell (7011, with no source items), a box (8001), a skin (2011)
            // and a pearl (7021, the source of shell 6111).
            (string, System.Action)[] panels =
            {
                // Pushes and replies, handed to the handlers that show them.
                ("BeOnlineTips", () => Run(h.GameType("NetworkUpdater"), "OnOnlineTip", msg("RetPushMsgCmd", new object[] { "MsgType", 6,
                    "FUser", msg("RetPushMsgCmd+FollowUser", new object[] { "UID", friend.Id, "Account", friend.Name }) }))),
                ("InvideBoxPanel", () => Run(h.GameType("NetworkUpdater"), "OnRetTeamInvite", msg("RetTeamInvite", new object[] { "InvId", friend.Id, "InvName", friend.Name }))),
                ("InvideBoxPanel", () => Run(h.GameType("NetworkUpdater"), "OnRetRoomInvite", msg("RetRoomInvite", new object[] { "InvId", friend.Id, "InvName", friend.Name }))),
                ("InvideBoxPanel", () => Run(h.GameType("NetworkUpdater"), "OnReqBattleInvite", msg("RetBattleInvite", new object[] { "InvId", friend.Id, "InvName", friend.Name }))),
                ("ForbedonTips", () => Run(h.GameType("NetworkUpdater"), "ErrCodeTips", (uint)usercmd.NetCmd.MSG_ERROR_ERR_TIME_FORBIDEN1,
                    msg("RetErrorMsg", new object[] { "RetCode", usercmd.NetCmd.MSG_ERROR_ERR_TIME_FORBIDEN1, "JsonParam", "{\"TTL\":60,\"Days\":\"1\",\"Reason\":3}" }))),
                ("CreateRoomReconect", () => Run(h.GameType("NetworkUpdater"), "OnRetTReConnect", msg("RetTReConnect", new object[] { "RoomName", "room", "UserNum", 3, "EndTime", 60 }))),
                ("GiveGiftPanel", () => Run(h.GameType("NetworkUpdater"), "OnGiveGift", msg("GiftInfo", new object[] { "FromAcc", friend.Name, "ToAcc", friend.Name, "Num", 1 }))),
                ("CallPlayerPopUI", () => { h.GameType("UINetData").GetField("RecallList").SetValue(null, h.Ask("RetRecallList")[0]); Run(h.GameType("CallPlayerPopUI"), "Show"); }),
                ("AddCorpFollowPopPanel", show("AddCorpFollowPopPanel", new object[] { corpId })),
                ("GamePlayerInfoPanel", show("GamePlayerInfoPanel", new object[] { players })),
                ("RewardLittlePop", show("RewardLittlePop", new object[] { msg("NewBoxInfo", new object[] { "IsAdded", true, "ObjId", 8001 }), null })),
                ("ChongZhiLoadingPanel", () => Run(h.Static("NetworkUpdater", "instance"), "PayGetResult", "0")),
                ("WaitNetPanel", () => Harness.Call(h.Center, "ShowHideWaiting", true)),
                // A friend's pages, the shop's and the chests' tips and rewards.
                ("PlayerMiniInfoUIPanel", show("PlayerMiniInfoUIPanel", new object[] { friend.Id, null, null, true })),
                ("BeizhuUIPanel", show("BeizhuUIPanel", new object[] { friend.Id, (System.Action<string>)(text => { }) })),
                ("ReportUIPanel", show("ReportUIPanel", new object[] { h.GameEnum("ReprotType", "Record"), friend.Id.ToString(), friend.Name })),
                ("OtherUIPanel", show("OtherUIPanel", new object[] { Vector3.zero, new List<object> { "1930", null } })),
                ("PlayerLevelStoryUIPanel", show("PlayerLevelStoryUIPanel", new object[] { 1, 0, msg("SnsUserInfo", new object[] { "Uid", friend.Id, "Level", 1 }) })),
                ("DuanWeiTips", show("DuanWeiTips", new object[] { 1, 0 })),
                ("GameResultFloorPop", show("GameResultFloorPop", new object[] { 1u, 2u })),
                ("RecordPopUIPanel", show("RecordPopUIPanel", new object[0])),
                ("LeaveMessagePopPanel", () =>
                {
                    // One's message on the friend's page, and the friend's reply to it: the pop lists the reply.
                    Assert.Equal(0u, h.Code("RetLeaveMessage", friend.Id, "hello"));
                    object left = ((IList)Harness.Get(h.Ask("RetNextMessage", friend.Id, "")[0], "Datas"))[0];
                    gs.CorpsRequest(friend.Id, usercmd.NetCmd.MSG_REPLAY_MSG, "mid", Harness.Get(left, "MId"), "t", "hi");
                    Run(h.GameType("LeaveMessagePopPanel"), "Show");
                    Assert.True(h.StepFor(() => ((IList)Harness.Get(h.Static("LeaveMessagePopPanel", "instance"), "ItemList")).Count == 1));
                }),
                ("SelectAddPhotoPanel", show("SelectAddPhotoPanel", new object[] { null })),
                ("InvidingPanel", show("InvidingPanel", new object[0])),
                ("InvidingCorpPanel", show("InvidingCorpPanel", new object[] { h.GameEnum("InvidingCorpPanel+ListType", "FollowAndNoCorpToCreate") })),
                ("EquipInfoTips", () => Run(h.Static("EquipInfoTips", "instance"), "Show", 1011)),
                ("ShopNormalTips", show("ShopNormalTips", new object[] { 7011 })),
                ("ShopNormalTips", show("ShopNormalTips", new object[] { 2011 })),
                ("ShopShellTips", show("ShopNormalTips", new object[] { 7021 })),
                ("RewardGuangHuanPop", show("RewardGuangHuanPop", new object[] { 2011 })),
                ("ShopBoxUnLockPop", show("ShopBoxUnLockPop", new object[0])),
                ("ChestsTeamBox", () => Run(h.Static("ChestsTeamBox", "instance"), "Show", friend.Name, 8001, null)),
                ("RewardShengYiPop", show("RewardShengYiPop", new object[] { 7011 })),
                ("RewardPop", show("RewardPop", new object[] { 7011u, 1u })),
                ("RewardXiaoHongHuaPanel", show("RewardXiaoHongHuaPanel", new object[] { 1 })),
                ("NewFriendPopPanel", show("NewFriendPopPanel", new object[] { null })),
                ("WeixinRewardtankuangPopPanel", show("WeixinRewardtankuangPopPanel", new object[] { "10", 1 })),
                ("BuyBBtOKPopUIPanel", show("BuyBBtOKPopUIPanel", new object[0])),
                ("DuiHuanMaPopPanel", show("DuiHuanMaPopPanel", new object[0])),
                ("HowTipsItem", show("HowTipsItem", new object[] { "title", "text", false })),
                ("AdviceUIBtn", () => Run(h.GameType("AdviceUIPanel"), "ShowBtn")),
                ("PopItem", show("PopMessageUIItem", new object[] { "text", h.GameEnum("PopMessageUIItem+PopType", "Success"), false })),
                ("MessageBoxPanel", () => Run(h.Static("MessageBoxUIPanel", "instance"), "Open", "text", null, null, false, null, false, false, false, null)),
                // The chat window's settings button, on the contact of a private message; its red bag button in a group.
                ("ChatInfoUIPanel", () =>
                {
                    gs.ChatPrivate(friend.Id, id, "hello");
                    Run(h.GameType("GameCenterPanel"), "Show");
                    Harness.Call(h.Static("GameCenterPanel", "Instance"), "SetCurTable", 1);
                    object window = null;
                    Assert.True(h.StepFor(() => (window = h.Static("ChatWindowPanel", "instance")) != null && Harness.Get(window, "CurContact") != null));
                    Harness.Call(window, "SettingClick", new object[] { null });
                }),
                ("ChatRedBagPanel", () =>
                {
                    System.Type module = h.GameType("chatspace.ChatModule");
                    Run(Harness.Get(null, "Instance", module.BaseType), "ToReqChatCreate", 3, "", 0u, new List<ulong> { friend.Id, id }, null);
                    object chat = Harness.Get(null, "Instance", h.GameType("chatspace.ChatData").BaseType);
                    Assert.True(h.StepFor(() => Harness.Get(chat, "CurChatContact") is object group && Harness.Get(group, "mType").ToString() == "Group"));
                    Harness.Call(h.Static("ChatWindowPanel", "instance"), "RedBagClick", 1u);
                }),
            };
            foreach ((string name, System.Action opener) in panels)
            {
                open(name, opener);
                h.StepUntil(() => false, 30);
            }
        });
    }

    // A message with the properties given (names and values in turn).
    private static object Set(object target, object[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2)
        {
            System.Reflection.PropertyInfo p = target.GetType().GetProperty((string)pairs[i]);
            p.SetValue(target, System.Convert.ChangeType(pairs[i + 1], p.PropertyType));
        }
        return target;
    }

    // The method of the game's type (static) or object that takes the arguments given.
    private static void Run(object target, string method, params object[] args)
    {
        System.Type t = target as System.Type ?? target.GetType();
        t.GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance).First(m => m.Name == method && m.GetParameters().Length == args.Length
            && m.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(x => x)).Invoke(target is System.Type ? null : target, args);
    }

    // Starts the lobby and runs the openings given; each exception logged while one opens, or thrown to its caller,
    // is listed with the screen's name, and the test fails on any.
    private static void Openings(System.Action<Harness, System.Action<string, System.Action>> openings)
    {
        Harness h = Harness.Lobby();
        try
        {
            List<string> errors = new List<string>();
            string opening = "GameName";
            Application.RegisterLogCallback((text, stack, type) =>
            {
                if (type == LogType.Exception)
                {
                    lock (errors) { errors.Add(opening + ": " + text + "\n" + stack); }
                }
            });
            openings(h, (name, open) =>
            {
                opening = name;
                try
                {
                    open();
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    errors.Add(name + ": " + e.InnerException);
                }
            });
            Application.RegisterLogCallback(null);
            Assert.True(errors.Count == 0, errors.Count + " exceptions:\n" + string.Join("\n", errors));
        }
        finally
        {
            h.GameServers.Dispose();
            h.Dispose();
        }
    }

    // The pops whose callers hand them data first, opened in turn as those callers open them (what they ask of the
    // server asked the same way), then the lollipop offer and the city list opened from the lobby as a user meets them.
    [Fact]
    public void PopsOpenAsTheirCallersOpenThem()
    {
        Openings((h, open) =>
        {
            object center = h.Center;
            System.Action<string> pop = name => Harness.Call(center, "OpenPopPanel", h.GameEnum("UIPopPanelType", name));
            System.Func<string, bool> popped = name => Harness.Get(center, "CurUIPopPanel").ToString() == name;
            System.Action<string, object[]> show = (type, args) => h.GameType(type).GetMethod("Show").Invoke(null, args);
            void Run(string name, System.Action opener, System.Func<bool> shown, System.Action close)
            {
                open(name, () =>
                {
                    opener();
                    Assert.True(h.StepFor(shown), name + " did not open");
                    h.StepUntil(() => false, 30);
                    close();
                });
                h.StepUntil(() => false, 5);
            }

            // ShopShellItem.ViewClick: the kind of the shop table's first shell, at level 1 (the player owns none).
            System.Type shell = h.GameType("ShellPopUIPanel");
            IDictionary shells = (IDictionary)h.GameType("Config.ConfigObj.ShopConfig").GetMethod("getDicByType").Invoke(null, new object[] { 6 });
            shell.GetField("curHID").SetValue(null, shells.Keys.Cast<int>().First() / 10);
            shell.GetField("curLevel").SetValue(null, 1);
            Run("ShellPopUIPanel", () => pop("ShellPopUIPanel"), () => popped("ShellPopUIPanel"), () => pop("None"));
            // RightButtonPanel's buttons: the sign-in month asked for, then the calendar; the red bag list handed to Show;
            // the lollipop pop, whose first tab (ShareCoinPopTip) opens with the lollipop state asked for.
            Run("SigninPopUIPanel", () => show("SigninPopUIPanel", null), () => popped("SigninPopUIPanel"), () => pop("None"));
            object bags = h.Ask("RedRetRedEnvelopeList")[0];
            Run("RedBagMainPopUIPanel", () => show("RedBagMainPopUIPanel", new[] { bags }), () => popped("RedBagMainPopUIPanel"), () => pop("None"));
            Run("GetBBTPopPanel", () => pop("GetBBTPopPanel"), () => h.Static("ShareCoinPopTip", "curEMoneyState") != null, () => pop("None"));
            // NetworkUpdater.PayGetResult for a paid card: the card's type (the month card), then Show asks for the card info.
            h.GameType("VIPUnlockPopPanel").GetField("VIPType").SetValue(null, 2);
            Run("VIPUnlockPopPanel", () => show("VIPUnlockPopPanel", null), () => h.Static("VIPUnlockPopPanel", "Instant") != null,
                () => h.GameType("VIPUnlockPopPanel").GetMethod("Hide").Invoke(null, null));
            // BaseGameNameUIPanel.CheckChestsState after a match: the offer asked for (type 1), its reply handed to
            // UINetData.RetBuyEMoneyInfo, which shows it.
            object[] offer = h.Ask("BuyEMoneyInfo", 1);
            Run("BuyBBtPopUIPanel", () => Harness.Call(h.Static("UINetData", "Instance"), "RetBuyEMoneyInfo", offer),
                () => h.Static("BuyBBtPopUIPanel", "instance") != null, () => Harness.Call(h.Static("BuyBBtPopUIPanel", "instance"), "Close"));
            // The rankings' city button, for a player whom the server gives no location.
            Harness.Call(center, "ChangePanel", h.GameEnum("UIPanelType", "Rank"));
            Run("ChangeCityPopPanel", () => show("ChangeCityPopPanel", null), () => h.Static("ChangeCityPopPanel", "instance") != null,
                () => Harness.Call(h.Static("ChangeCityPopPanel", "instance"), "Close"));
        });
    }
}
