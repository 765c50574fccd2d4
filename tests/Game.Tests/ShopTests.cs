using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using GameServer;
using UnityEngine;
using Xunit;

// Shop, chests, VIP and recharge on the running program against the server stand-in, driven
// through the NetworkUpdater requests the shop panels make, their buttons and the pay entry points (PayTool, the store's
// callback).
public class ShopTests
{
    private const uint NoMoney = 22; // the code ShopUIPanel.BuyAndUseBtn shows for money short
    private const uint Refused = usercmd.NetCmd.MSG_ERROR_ERROR_TRY_TOO_MANY; // the stand-in's refusal

    // The lobby's shop refresh (PlayerHandle, ShopUIPanel.StateChanged): the list handed to UINetData, whose lobby
    // red point then stops on the lobby's prefab parts that do not ship.
    private static void Refresh(Harness h)
    {
        try
        {
            Harness.Call(h.Static("UINetData", "Instance"), "OnRetShopList", h.Ask("RequestShopItemsInfo"));
        }
        catch (TargetInvocationException e) when (e.InnerException is NullReferenceException)
        {
        }
    }

    [Fact]
    public void Shop_BuyTakesTheConfiguredPrice_RefusedWhenShort_UseSetsItOnThePlayer()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            object data = h.Static("UINetData", "Instance");
            Assert.True(h.StepFor(() => Harness.Get(data, "WidgetShop") != null));
            Assert.Equal(1000u, Harness.Get(Harness.Get(data, "WidgetShop"), "Money"));

            // ShopConfig: 1011 costs 100 gold, 6011 costs 500 lollipops (none yet).
            Assert.Equal(0u, h.Code("RetBuyWidget", 1011));
            Assert.Equal(NoMoney, h.Code("RetBuyWidget", 6011));
            Assert.Equal(0u, h.Code("RetUseWidget", 1011));
            Refresh(h);
            object shop = Harness.Get(data, "WidgetShop");
            Assert.Equal(new object[] { 900u, (uint)GameServers.StartEMoney }, new[] { Harness.Get(shop, "Money"), Harness.Get(shop, "EMoney") });
            IDictionary mine = (IDictionary)Harness.Get(data, "MyWidgetDic");
            Assert.Equal(new[] { 1011 }, mine.Keys.Cast<int>());
            Assert.Equal(2, Harness.Get(mine[1011], "State"));

            Assert.Equal(0u, h.Code("RetUnloadWidget", 1011));
            Refresh(h);
            Assert.Equal(1, Harness.Get(((IDictionary)Harness.Get(data, "MyWidgetDic"))[1011], "State"));
        }
    }

    // A part of a shipped view (its UIReference list), and a tap on it.
    private static GameObject Part(Harness h, object owner, int index)
    {
        GameObject go = owner as GameObject ?? ((Component)owner).gameObject;
        return (GameObject)((IList)Harness.Get(go.GetComponent(h.GameType("UIReference")), "ObjectList"))[index];
    }

    private static void Tap(GameObject go)
    {
        go.SendMessage("OnClick");
    }

    // The shop panel's rows now shown (ShopItem), by their ShopConfig id.
    private static IDictionary<int, Component> Rows(object shop)
    {
        return ((IList)Harness.Get(shop, "ItemList")).Cast<Component>().Where(i => i.gameObject.activeSelf)
            .ToDictionary(i => (int)Harness.Get(Harness.Get(i, "curconfig"), "Id"));
    }

    // The exceptions the engine logs from now on (a message that threw), as Unity's log callback hears them.
    private static List<string> Exceptions()
    {
        var errors = new List<string>();
        Application.RegisterLogCallback((text, stack, type) =>
        {
            if (type == LogType.Exception)
            {
                lock (errors) { errors.Add(text + "\n" + stack); }
            }
        });
        return errors;
    }

    [Fact]
    public void ShopScreen_TabsListTheirItems_OneBoughtAndUsedByItsButtons_OneTooDearRefusedWithItsMessage()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            // The lobby's Shop button; each skin tab (named after the EquipType it lists) lists ShopConfig's two rows.
            Tap(Part(h, h.Static("GameNameUIPanel", "instance"), 7));
            object shop = null;
            Assert.True(h.StepFor(() => (shop = h.Static("ShopUIPanel", "instance")) != null && Harness.Get(shop, "curShopList") != null
                && Harness.Get(h.Static("UINetData", "Instance"), "ChestsInfo") != null));
            List<string> errors = Exceptions();
            foreach ((int tab, int[] ids) in new[] { (13, new[] { 2011, 2021 }), (14, new[] { 3011, 3021 }), (15, new[] { 4011, 4021 }), (13, new[] { 2011, 2021 }) })
            {
                Tap(Part(h, shop, tab));
                Assert.True(h.StepFor(() => Rows(shop).Keys.OrderBy(k => k).SequenceEqual(ids)), "tab " + Part(h, shop, tab).name);
            }

            // The green skin (300 gold): its row opens the tips, whose button buys it, then uses it.
            UILabel gold = Part(h, shop, 2).GetComponent<UILabel>();
            Assert.Equal("1000", gold.text);
            Tap(Rows(shop)[2011].gameObject);
            GameObject button = Part(h, Harness.Get(shop, "BuyTips"), 0);
            Tap(button);
            Assert.True(h.StepFor(() => gold.text == "700" && Rows(shop).Count == 2)); // the list is shown again
            Tap(Rows(shop)[2011].gameObject);
            Tap(button);
            Assert.True(h.StepFor(() => gs.PurseOf(h.Id()).Items.TryGetValue(2011, out var worn) && worn.State == 2));
            Assert.Equal(new[] { usercmd.NetCmd.MSG_BUY_WIDGET, usercmd.NetCmd.MSG_USE_WIDGET },
                gs.Commands.Where(c => c.Cmd == usercmd.NetCmd.MSG_BUY_WIDGET || c.Cmd == usercmd.NetCmd.MSG_USE_WIDGET).Select(c => c.Cmd));

            // The gold skin (5000): refused before any request, with ErrMsgConfig's message for money short.
            Tap(Rows(shop)[2021].gameObject);
            Tap(button);
            h.StepUntil(() => false, 30);
            Assert.Single(gs.Commands, c => c.Cmd == usercmd.NetCmd.MSG_BUY_WIDGET);
            string shortMoney = (string)h.GameType("LanguageManager").GetMethod("GetLanguage").Invoke(null, new object[] { "Err22", new object[0] });
            System.Type pop = h.GameType("PopMessageUIItem");
            Assert.Contains(((IEnumerable)Harness.Get(null, "Items", pop)).Cast<object>().Concat(((IEnumerable)Harness.Get(null, "OldItems", pop)).Cast<object>()),
                m => ((UILabel)Harness.Get(m, "Text")).text == shortMoney);

            // The gold mushrooms' count (part 23) opens their tips: ShopConfig 1010's name and text.
            Tap(Part(h, shop, 23));
            Assert.Equal(new[] { "Gold mushroom", "Comes with a recharge; trades for lollipops." },
                new[] { "Title", "TextLable" }.Select(f => ((UILabel)Harness.Get(h.Static("EquipInfoTips", "minstance"), f)).text));

            // The shells tab: one ShopShellItem for each shell kind of its first tab (ids 60xx).
            Tap(Part(h, shop, 1));
            IList shells = (IList)Harness.Get(Harness.Get(shop, "ShellPageUI"), "ShellList");
            Assert.True(h.StepFor(() => shells.Count == 2));
            Assert.Equal(new[] { 601, 602 }, shells.Cast<object>().Select(s => (int)Harness.Get(s, "curHID")));
            h.StepUntil(() => false, 30);
            Assert.Empty(errors);
        }
    }

    [Fact]
    public void ChestsOpen_PetsListed_TheBoxesTabListsTheMerchantsChests_OneBoughtByItsButton()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            // The slots opened (10 lollipops earned by sharing), then the lobby's Shop button.
            gs.PurseOf(h.Id()).HEMoney = 10;
            Assert.Equal(0u, h.Code("HttpReqUnLockNewBox"));
            Harness.Call(h.Static("UINetData", "Instance"), "OnChsetsInfo", h.Ask("HttpReqNewBoxList")[0]);
            Tap(Part(h, h.Static("GameNameUIPanel", "instance"), 7));
            object shop = null;
            Assert.True(h.StepFor(() => (shop = h.Static("ShopUIPanel", "instance")) != null && Harness.Get(shop, "curShopList") != null));

            // The skins tab (the shop opened on its boxes tab), whose pets tab lists its two rows now that the chests are open.
            Tap(Part(h, shop, 0));
            Tap(Part(h, shop, 16));
            Assert.True(h.StepFor(() => Rows(shop).Keys.OrderBy(k => k).SequenceEqual(new[] { 11011, 11021 })));

            // The boxes tab: the merchant's chest and treasure chest of VIPConfig's row for shop level 1.
            List<string> errors = Exceptions();
            Tap(Part(h, shop, 17));
            object page = null;
            Assert.True(h.StepFor(() => (page = h.Static("ShopBoxUIPage", "Instance")) != null && Harness.Get(page, "ZhenMerchant") != null && Harness.Get(Harness.Get(page, "NormalMerchant"), "progress") != null));
            object merchant = Harness.Get(page, "NormalMerchant");
            Assert.Equal(new[] { 8001, 8002 }, new[] { merchant, Harness.Get(page, "ZhenMerchant") }.Select(m => (int)Harness.Get(m, "id")));

            // The merchant's chest, then the buy button of the pop it opens: bought for 50 lollipops.
            Tap(((Component)merchant).gameObject);
            object open = null;
            Assert.True(h.StepFor(() => h.Static("ChestsResultPanel", "Instance") is object panel && (open = Harness.Get(panel, "mChestsOpenPanel")) != null && Harness.Get(open, "BInfo") != null));
            h.StepUntil(() => false, 10);
            Tap((GameObject)Harness.Get(open, "BuyBtnObj"));
            Assert.True(h.StepFor(() => gs.PurseOf(h.Id()).EMoney == GameServers.StartEMoney - 50));
            Assert.Single(gs.Commands, c => c.Cmd == usercmd.NetCmd.MSG_BUY_SBOX);
            h.StepUntil(() => false, 60);
            Assert.Empty(errors);
        }
    }

    [Fact]
    public void Recharge_OrderMadeAndEndsUnpaidWithTheTip_PaidWhenTheTestSetsTheOrderPaid()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            // BuyMushroomItem's button: PayTool orders the pack, the store answers unpaid, the tip says so.
            object pack = ((IDictionary)h.Static("Config.ConfigObj.ShopConfig", "MushroomDic"))["local.gold.60"];
            h.GameType("PayTool").GetMethod("GetOrdId").Invoke(null, new[] { pack });
            Func<object> tip = () => h.Static("ChongZhiTipPopPanel", "instance");
            Assert.True(h.StepFor(() => tip() != null));
            Assert.Equal(1, Harness.Get(tip(), "curType"));
            GameServers.Order order = Assert.Single(gs.Orders);
            Assert.Equal(new object[] { "local.gold.60", 6u, h.Id() }, new object[] { order.ProductId, order.Amount, order.Player });
            Assert.Equal(order.Id, h.Static("LocalDataManager", "PayOrderID"));

            // Had the store said paid, the pay server is asked: unpaid, so no tip of a payment.
            object updater = h.Static("NetworkUpdater", "instance");
            Assert.Equal(1u, Harness.Get(h.Ask("ReqGetPayResult", order.Id)[0], "Code"));
            Harness.Call(updater, "PayGetResult", "0");
            Assert.True(h.StepFor(() => gs.Commands.Count(c => c.Cmd == usercmd.NetCmd.MSG_REQ_Result) == 2));
            h.StepUntil(() => false, 60);
            Assert.Equal(1, Harness.Get(tip(), "curType"));

            // The test alone marks the order paid: the same path ends with the payment tip.
            order.Paid = true;
            Harness.Call(updater, "PayGetResult", "0");
            Assert.True(h.StepFor(() => (int)Harness.Get(tip(), "curType") == 0));
            Assert.Equal("local.gold.60", h.Static("PayTool", "BackProduct_id"));
        }
    }

    [Fact]
    public void Vip_LevelFromExpOverVIPConfigBoundaries()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            // 100 fills level 1 and 200 level 2: 299 is level 2 with 199, 300 is level 3 with 0.
            // (The reply to this request: the lobby's own VIP request may be answered in the same frame.)
            gs.PurseOf(h.Id()).VipExp = 299;
            object info = Harness.Get(h.Ask("HttpReqVipInfo")[0], "Info");
            Assert.Equal(new object[] { 2u, 199u }, new[] { Harness.Get(info, "VipLevel"), Harness.Get(info, "VipExp") });
            gs.PurseOf(h.Id()).VipExp = 300;
            info = Harness.Get(h.Ask("HttpReqVipInfo")[0], "Info");
            Assert.Equal(new object[] { 3u, 0u }, new[] { Harness.Get(info, "VipLevel"), Harness.Get(info, "VipExp") });

            // The shop's VIP tab with no card: the no-card display, and none of the card holder's buttons.
            Harness.Call(h.Center, "ChangePanel", h.GameEnum("UIPanelType", "ShopUIPanel"));
            Harness.Call(h.Static("ShopUIPanel", "instance"), "VipTapClick", new object[] { null });
            object vip = null;
            Assert.True(h.StepFor(() => (vip = h.Static("VIPInfoUIPanel", "Instance")) != null && ((UnityEngine.GameObject)Harness.Get(vip, "DisPlayObj")).activeSelf));
            IList parts = (IList)Harness.Get(((UnityEngine.Component)vip).GetComponent(h.GameType("UIReference")), "ObjectList");
            Assert.DoesNotContain(new[] { 6, 8, 15, 16 }, i => ((UnityEngine.GameObject)parts[i]).activeInHierarchy);
        }

        // The client's lookup over the shipped table (levels 1-5, maxexp 100 per level number).
        var doc = new XmlDocument();
        doc.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "res", "common", "config", "VIPConfig.xml"));
        Config.ConfigObj.VIPConfig.Parse(doc.DocumentElement);
        Assert.Equal(1u, Config.ConfigObj.VIPConfig.GetNextLevel(1, 0, 99));
        Assert.Equal(2u, Config.ConfigObj.VIPConfig.GetNextLevel(1, 0, 100));
        Assert.Equal(3u, Config.ConfigObj.VIPConfig.GetNextLevel(1, 99, 201));
        Assert.Equal(5u, Config.ConfigObj.VIPConfig.GetNextLevel(4, 0, 100000));
        Assert.Equal(5u, Config.ConfigObj.VIPConfig.GetVIPMaxLevel());
        Assert.Equal(500f, Config.ConfigObj.VIPConfig.GetVIPLevel(5).maxexp);
        Assert.Null(Config.ConfigObj.VIPConfig.GetVIPLevel(6));
    }

    // A free match entered as MatchTests enters it: StartGame's Login, at the player's pace (the ready screen gives the
    // room 8.5 s of game time).
    private static void EnterTheRoom(Harness h)
    {
        Assert.True(h.StepFor(() => (bool)Harness.Get(h.Static("NetManager", "instanceTeam"), "isConnectedLoginOK")));
        Harness.Call(h.Static("NetworkUpdater", "instance"), "Login", "Tester");
        Assert.True(Harness.Paced(() => h.CurrentPanel() == "PlayerInGame"));
    }

    // A free match played to its end of room, the room stepped by the test.
    private static void PlayToTheEnd(Harness h)
    {
        RoomServer room = h.GameServers.Room;
        room.AutoTick = false;
        room.RoomSeconds = 1;
        EnterTheRoom(h);
        for (int i = 0; i < 10; i++)
        {
            room.Tick();
            UnityEngine.Engine.Frame();
        }
        Assert.True(h.StepFor(() => Harness.Get(h.Static("PlayerManager", "instance"), "NBInfo") != null));
    }

    [Fact]
    public void Shell_ComposedFromBoughtMaterials_ThenUsed_ShowsOnThePlayerInTheRoom()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            // ShopConfig: shell 6011 is made of ten 7011 (10 gold each) for 500 lollipops, the price ComposePop shows.
            for (int i = 0; i < 10; i++)
            {
                Assert.Equal(0u, h.Code("RetBuyWidget", 7011));
            }
            Assert.Equal(NoMoney, h.Code("RetComposeImage", 6011));
            gs.PurseOf(h.Id()).EMoney = 500;
            Assert.Equal(0u, h.Code("RetComposeImage", 6011));
            Assert.Equal(0u, h.Code("RetUseWidget", 6011));
            Refresh(h);
            object data = h.Static("UINetData", "Instance");
            Assert.Equal(new[] { 6011 }, ((IDictionary)Harness.Get(data, "MyWidgetDic")).Keys.Cast<int>());
            Assert.Equal(0u, Harness.Get(Harness.Get(data, "WidgetShop"), "EMoney"));

            // In the room the player's ball carries the shell (PlayerBase.BallShengYiID from the login's Objects).
            EnterTheRoom(h);
            object self = ((IDictionary)Harness.Get(h.Static("PlayerManager", "instance"), "PlayerDic"))[h.Id()];
            Assert.Equal(6011, Harness.Get(self, "BallShengYiID"));
        }
    }

    private static object Slot(Harness h, int index)
    {
        object list = h.Ask("HttpReqNewBoxList")[0];
        Harness.Call(h.Static("UINetData", "Instance"), "OnChsetsInfo", list);
        return ((IList)Harness.Get(list, "Slots"))[index];
    }

    [Fact]
    public void Chest_EarnedInAMatch_OpensAfterItsTime_ThenItsRewardsArrive()
    {
        using (Harness h = Harness.Lobby())
        using (GameServers gs = h.GameServers)
        {
            // The slots open once 10 lollipops were earned by sharing (GameConfig UnLockBoxNeedBBT).
            Assert.Equal(Refused, h.Code("HttpReqUnLockNewBox"));
            gs.PurseOf(h.Id()).HEMoney = 10;
            Assert.Equal(0u, h.Code("HttpReqUnLockNewBox"));

            // The match's end of room tells of ShopConfig's chest (9001, an hour to open) put in slot 1.
            PlayToTheEnd(h);
            object earned = Harness.Get(h.Static("PlayerManager", "instance"), "NBInfo");
            Assert.Equal(new object[] { 9001, true, 1u }, new[] { Harness.Get(earned, "ObjId"), Harness.Get(earned, "IsAdded"), Harness.Get(earned, "Index") });
            object slot = Slot(h, 0);
            Assert.Equal(new object[] { 9001u, 0, 0 }, new[] { Harness.Get(slot, "Id"), Harness.Get(slot, "State"), Harness.Get(slot, "Cd") });

            // The result pop's skip, the result's Over: the lobby (the day's offer, which shows in its place, made) shows the
            // reward pop, whose Look shows the chest page alone (ChestsOpenPanel on ChestsResultPanel); its close button
            // shows the lobby again, no exception.
            gs.PurseOf(h.Id()).OfferEnd = gs.Now;
            Assert.True(h.StepFor(() => h.Static("GameResultRankPop", "instance") != null));
            Tap(Part(h, h.Static("GameResultRankPop", "instance"), 9));
            Tap(((Component)h.Static("GameResultRankPanel", "instance")).transform.Find("Root/Group/Over").gameObject);
            Component pop = null, lobby = (Component)h.Static("GameNameUIPanel", "instance");
            Assert.True(h.StepFor(() => (pop = (Component)h.Static("RewardLittlePop", "Instance")) != null && pop.gameObject.activeInHierarchy));
            List<string> errors = Exceptions();
            Tap(Part(h, pop, 7));
            object panel = null;
            Assert.True(h.StepFor(() => (panel = h.Static("ChestsOpenPanel", "Instance")) != null && Harness.Get(panel, "Info") is object info && Harness.Get(info, "Index").Equals(1u)));
            Assert.True(pop == null && !lobby.gameObject.activeInHierarchy);
            Tap(Part(h, panel, 0));
            Engine.Frame();
            Assert.True(lobby.gameObject.activeInHierarchy && h.Static("ChestsResultPanel", "Instance") as Component == null);
            Assert.Empty(errors);

            // The slot's chest (ChestsUIItem's click) shows the chest page again; its open button starts the hour;
            // collecting is refused until the server's clock passed it.
            Assert.Equal(Refused, h.Code("HttpReqRecvNewBox", 1u));
            h.GameType("ChestsResultPanel").GetMethod("Show", new[] { slot.GetType() }).Invoke(null, new[] { slot });
            Assert.True(h.StepFor(() => (panel = h.Static("ChestsOpenPanel", "Instance")) is Component open && open.gameObject.activeInHierarchy && Harness.Get(panel, "Info") is object info && Harness.Get(info, "Index").Equals(1u)));
            Harness.Call(panel, "OpenBtnClick", new object[] { null });
            Assert.True(h.StepFor(() => (int)Harness.Get(Harness.Get(panel, "Info"), "State") == 1));
            slot = Slot(h, 0);
            Assert.InRange((int)Harness.Get(slot, "Cd"), 3590, 3600);
            Assert.Equal(Refused, h.Code("HttpReqRecvNewBox", 1u));
            gs.ClockShift = TimeSpan.FromHours(1);
            Assert.Equal(0, Harness.Get(Slot(h, 0), "Cd"));

            // Its receive button: PreviewConfig's items for the chest arrive in the shop list, the slot is free again.
            Harness.Call(panel, "ReceiveBtnClick", new object[] { null });
            IDictionary mine = null;
            Assert.True(h.StepFor(() => (mine = (IDictionary)Harness.Get(h.Static("UINetData", "Instance"), "MyWidgetDic")).Contains(10001)));
            Assert.Equal(new object[] { 1u, 1u }, new[] { Harness.Get(mine[7011], "Num"), Harness.Get(mine[10001], "Num") });
            Assert.Equal(0u, Harness.Get(Slot(h, 0), "Id"));
        }
    }
}
