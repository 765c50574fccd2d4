using System.Collections.Generic;
using Config.ConfigObj;
using UnityEngine;

// Buying packs: store prices, orders from the pay server and the store's answer. No store exists
// here: the product list keeps the configured prices, and the store answers every order unpaid.
public static class PayTool
{
    // The product of the last confirmed payment.
    public static string BackProduct_id = string.Empty;
    // The store price of the product being bought, for the pay reports.
    public static string PriceLocal = string.Empty;

    private static readonly Dictionary<string, string> StorePrices = new Dictionary<string, string>();

    // Asks the store for its product list; its answer comes back through ParseProductList.
    public static void LoadProductList()
    {
        StorePrices.Clear();
        Debuger.Log("PayTool: no store, configured prices are shown");
    }

    // The store's list: "productId,price" entries separated by '|'.
    public static void ParseProductList(string list)
    {
        foreach (string item in (list ?? string.Empty).Split('|'))
        {
            string[] parts = item.Split(',');
            if (parts.Length >= 2 && parts[0].Length > 0)
            {
                StorePrices[parts[0]] = parts[1];
            }
        }
    }

    public static string GetProductPrice(MushroomConfig info)
    {
        string price;
        if (StorePrices.TryGetValue(info.Product_id, out price))
        {
            return price;
        }
        return info.MoneyName + info.Product_Price;
    }

    // Orders the product from the pay server, then hands the order to the store.
    public static void GetOrdId(MushroomConfig info)
    {
        LocalDataManager.PayProductID = info.Product_id;
        PriceLocal = GetProductPrice(info);
        GameReportTool.SendPayStep(GameReportTool.PayStep.PayGetOrder, info.Product_id);
        NetworkUpdater.instance.PayGetOrder((order, err) =>
        {
            string code = err != null ? err.RetCode.ToString() : "0";
            GameReportTool.SendPayStep(GameReportTool.PayStep.PayGetOrder_Result, code);
            if (order == null || err != null)
            {
                return;
            }
            LocalDataManager.PayOrderID = order.OrderId;
            // The store's answer: not paid.
            NetworkUpdater.instance.PayGetResult("1");
        }, "store", Umeng.Analytics.ChannelId ?? string.Empty, info.Product_Price, (int)Application.platform, info.Product_id, info.Product_name,
            SystemInfo.deviceModel, NetworkUpdater.instance.GetDeviceInfo(), LocalDataManager.ID.ToString(), SystemInfo.operatingSystem, string.Empty);
    }
}
