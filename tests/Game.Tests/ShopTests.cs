using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Xml;
using GameServer;
using Xunit;

// Shop (J27), VIP (J29) and recharge (J30) on the running program against the server stand-in, driven through the
// NetworkUpdater requests the shop panels make and the pay entry points (PayTool, the store's callback).
public class ShopTests
{
    private const uint NoMoney = 22; // the code ShopUIPanel.BuyAndUseBtn shows for money short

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
            gs.PurseOf(h.Id()).VipExp = 299;
            h.Ask("HttpReqVipInfo");
            object info = Harness.Get(h.Static("UINetData", "Instance"), "RoleVipInfo");
            Assert.Equal(new object[] { 2u, 199u }, new[] { Harness.Get(info, "VipLevel"), Harness.Get(info, "VipExp") });
            gs.PurseOf(h.Id()).VipExp = 300;
            h.Ask("HttpReqVipInfo");
            info = Harness.Get(h.Static("UINetData", "Instance"), "RoleVipInfo");
            Assert.Equal(new object[] { 3u, 0u }, new[] { Harness.Get(info, "VipLevel"), Harness.Get(info, "VipExp") });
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
}
