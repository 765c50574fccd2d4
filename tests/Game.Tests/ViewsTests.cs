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
    // TeamTests), pops opened by callers that hand them data first (ShellPopUIPanel, SigninPopUIPanel,
    // RedBagMainPopUIPanel, VIPUnlockPopPanel, ChestsUnlockPopPanel, GetBBTPopPanel), and the screens whose views are
    // still to be completed (ZhanDuiMainPanel, ZhanDuiReadyPanel, ServerListPopPanel); ShareCoinPopTip draws its
    // QR logo art (QR_n, not shipped) into the code's QR picture.
    private static readonly string[] NotYet =
    {
        "KeyNameSkinPop", "CreateRoomPopUI", "ShellPopUIPanel", "SigninPopUIPanel", "RedBagMainPopUIPanel", "VIPUnlockPopPanel",
        "ChestsUnlockPopPanel", "GetBBTPopPanel", "ZhanDuiMainPanel", "ZhanDuiReadyPanel", "ServerListPopPanel", "ShareCoinPopTip",
    };

    [Fact]
    public void EveryScreenOfUICenterOpensWithNoException()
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
            object center = h.Center;
            object lobby = h.GameEnum("UIPanelType", "GameName");
            foreach (DictionaryEntry e in (IDictionary)Harness.Get(null, "PanelTypes", h.GameType("UICenter")))
            {
                opening = e.Key.ToString();
                Open(center, "ChangePanel", e.Key, errors, opening);
                h.StepUntil(() => false, 30);
                Open(center, "ChangePanel", lobby, errors, opening);
                h.StepUntil(() => false, 5);
            }
            object none = h.GameEnum("UIPopPanelType", "None");
            foreach (DictionaryEntry e in (IDictionary)Harness.Get(null, "PopPanelTypes", h.GameType("UICenter")))
            {
                opening = e.Key.ToString();
                if (System.Array.IndexOf(NotYet, opening) >= 0)
                {
                    continue;
                }
                Open(center, "OpenPopPanel", e.Key, errors, opening);
                h.StepUntil(() => false, 30);
                Open(center, "OpenPopPanel", none, errors, opening);
                h.StepUntil(() => false, 5);
            }
            Application.RegisterLogCallback(null);
            Assert.True(errors.Count == 0, errors.Count + " exceptions:\n" + string.Join("\n", errors));
        }
        finally
        {
            h.GameServers.Dispose();
            h.Dispose();
        }
    }

    // The self-showing panels (each loads its own prefab in a static Show, Init or instance) that no job test opens,
    // each opened as its caller opens it, with the data the caller hands.
    [Fact]
    public void SelfShowingPanelsOpenWithNoException()
    {
        Harness h = Harness.Lobby();
        try
        {
            GameServers gs = h.GameServers;
            GameServers.Account friend = gs.DeviceAccount("friend-device");
            gs.Follow(h.Id(), friend.Id);
            gs.Lapsed(friend.Id);
            ulong id = h.Id();
            string account = (string)h.Static("LocalDataManager", "PlayerAccount");
            System.Func<string, object> msg = name => System.Activator.CreateInstance(h.GameType("usercmd." + name));
            // Of the shipped ShopConfig: a ball (1011) and a shell (7011, no source items: its tips are EquipInfoTips).
            object updater = h.Static("NetworkUpdater", "instance");
            object gift = msg("GiftInfo");
            Set(gift, "FromAcc", friend.Name, "ToAcc", account, "Num", 1);
            object invite = msg("RetTeamInvite");
            Set(invite, "InvId", friend.Id, "InvName", friend.Name);
                        object box = msg("NewBoxInfo");
            object emoney = msg("RetBuyEMoneyInfo");
            Set(emoney, "Type", 1, "Cd", 60, "EMoney", 10, "Mushroom", 100);
            object reconnect = msg("RetTReConnect");
            Set(reconnect, "RoomName", "room", "UserNum", 3, "EndTime", 60);
            object push = msg("RetPushMsgCmd");
            object user = msg("RetPushMsgCmd+FollowUser");
            Set(user, "UID", friend.Id, "Account", friend.Name);
            Set(push, "MsgType", 6, "FUser", user);
            object sns = msg("SnsUserInfo");
            Set(sns, "Uid", friend.Id, "Level", 1);
            Set(box, "IsAdded", true);
            List<object> menu = new List<object> { "1930", null };
            System.Action<string> talk = text => { };
            (string, System.Action)[] panels =
            {
                ("BeizhuUIPanel", () => Run(h.GameType("BeizhuUIPanel"), "Show", friend.Id, talk)),
                ("BuyBBtPopUIPanel", () => Harness.Call(h.Static("UINetData", "Instance"), "RetBuyEMoneyInfo", emoney, null)),
                ("BuyBBtOKPopUIPanel", () => Run(h.GameType("BuyBBtOKPopUIPanel"), "Show")),
                ("CallPlayerPopUI", () => { h.GameType("UINetData").GetField("RecallList").SetValue(null, h.Ask("RetRecallList")[0]); Run(h.GameType("CallPlayerPopUI"), "Show"); }),
                ("ChongZhiLoadingPanel", () => Run(h.GameType("ChongZhiLoadingPanel"), "Show", 1)),
                ("CreateRoomReconect", () => Run(h.GameType("CreateRoomReconect"), "Show", reconnect)),
                ("DuanWeiTips", () => Run(h.GameType("DuanWeiTips"), "Show", 1, 0)),
                ("DuiHuanMaPopPanel", () => Run(h.GameType("DuiHuanMaPopPanel"), "Show")),
                ("EquipInfoTips", () => Run(h.Static("EquipInfoTips", "instance"), "Show", 1011)),
                ("ForbedonTips", () => Run(h.GameType("ForbedonTips"), "Show", 0, "{\"TTL\":60,\"Days\":\"1\",\"Reason\":3}")),
                ("GiveGiftPanel", () => Run(h.GameType("GiveGiftPanel"), "Show", gift)),
                ("HowTipsItem", () => Run(h.GameType("HowTipsItem"), "Show", "title", "text", false)),
                ("InvideBoxPanel", () => Run(h.GameType("NetworkUpdater"), "OnRetTeamInvite", invite)),
                ("InvidingPanel", () => Run(h.GameType("InvidingPanel"), "Show")),
                ("LeaveMessagePopPanel", () => Run(h.GameType("LeaveMessagePopPanel"), "Show")),
                ("MessageBoxPanel", () => Run(h.Static("MessageBoxUIPanel", "instance"), "Open", "text", null, null, false, null, false, false, false, null)),
                ("NewFriendPopPanel", () => Run(h.GameType("NewFriendPopPanel"), "Show", new object[] { null })),
                ("PlayerMiniInfoUIPanel", () => Run(h.GameType("PlayerMiniInfoUIPanel"), "Show", friend.Id, null, null, true)),
                ("RecordPopUIPanel", () => Run(h.GameType("RecordPopUIPanel"), "Show")),
                ("ReportUIPanel", () => Run(h.GameType("ReportUIPanel"), "Show", h.GameEnum("ReprotType", "Record"), friend.Id.ToString(), friend.Name)),
                ("RewardShengYiPop", () => Run(h.GameType("RewardShengYiPop"), "Show", 7011)),
                ("RewardLittlePop", () => Run(h.GameType("RewardLittlePop"), "Show", box, null)),
                ("RewardPop", () => Run(h.GameType("RewardPop"), "Show", 7011u, 1u)),
                ("RewardXiaoHongHuaPanel", () => Run(h.GameType("RewardXiaoHongHuaPanel"), "Show", 1)),
                ("SelectAddPhotoPanel", () => Run(h.GameType("SelectAddPhotoPanel"), "Show", new object[] { null })),
                ("ShopBoxUnLockPop", () => Run(h.GameType("ShopBoxUnLockPop"), "Show")),
                ("ShopNormalTips", () => Run(h.GameType("ShopNormalTips"), "Show", 7011)),
                ("WeixinRewardtankuangPopPanel", () => Run(h.GameType("WeixinRewardtankuangPopPanel"), "Show", "10", 1)),
                ("BeOnlineTips", () => Run(h.GameType("NetworkUpdater"), "OnOnlineTip", push)),
                ("ChatRedBagPanel", () => Run(h.GameType("ChatRedBagPanel"), "Show", 1u)),
                ("ChestsTeamBox", () => Run(h.Static("ChestsTeamBox", "instance"), "Show", friend.Name, 8001, null)),
                ("OtherUIPanel", () => Run(h.GameType("OtherUIPanel"), "Show", Vector3.zero, menu)),
                ("PlayerLevelStoryUIPanel", () => Run(h.GameType("PlayerLevelStoryUIPanel"), "Show", 1, 0, sns)),
                ("InvidingCorpPanel", () => Run(h.GameType("InvidingCorpPanel"), "Show", h.GameEnum("InvidingCorpPanel+ListType", "FollowAndNoCorpToCreate"))),
                ("AdviceUIBtn", () => Run(h.GameType("AdviceUIPanel"), "ShowBtn")),
                ("PopItem", () => Run(h.GameType("PopMessageUIItem"), "Show", "text", h.GameEnum("PopMessageUIItem+PopType", "Success"), false)),
                ("WaitNetPanel", () => Harness.Call(h.Center, "ShowHideWaiting", true)),
            };
            List<string> errors = new List<string>();
            string opening = "GameName";
            Application.RegisterLogCallback((text, stack, type) =>
            {
                if (type == LogType.Exception)
                {
                    lock (errors) { errors.Add(opening + ": " + text + "\n" + stack); }
                }
            });
            foreach ((string name, System.Action open) in panels)
            {
                opening = name;
                try
                {
                    open();
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    errors.Add(opening + ": " + e.InnerException);
                }
                h.StepUntil(() => false, 30);
            }
            Application.RegisterLogCallback(null);
            Assert.True(errors.Count == 0, errors.Count + " exceptions:\n" + string.Join("\n", errors));
        }
        finally
        {
            h.GameServers.Dispose();
            h.Dispose();
        }
    }

    // A message's properties, by name and value.
    private static void Set(object target, params object[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2)
        {
            System.Reflection.PropertyInfo p = target.GetType().GetProperty((string)pairs[i]);
            p.SetValue(target, System.Convert.ChangeType(pairs[i + 1], p.PropertyType));
        }
    }

    // The method of the game's type (static) or object that takes the arguments given.
    private static void Run(object target, string method, params object[] args)
    {
        System.Type t = target as System.Type ?? target.GetType();
        t.GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length
            && m.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(x => x)).Invoke(target is System.Type ? null : target, args);
    }

    // A screen opened as its callers open it: an exception thrown to the caller counts as one logged.
    private static void Open(object center, string method, object screen, List<string> errors, string opening)
    {
        try
        {
            Harness.Call(center, method, screen);
        }
        catch (System.Reflection.TargetInvocationException e)
        {
            errors.Add(opening + ": " + e.InnerException);
        }
    }
}
