// Stand-in for the game server's shop commands: the player's items, widgets, boxes, VIP and orders (never paid).
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        // End of room: a box earned in the match.
        void EndBoxes(ulong id, MsgEndRoom end)
        {
        }

        const int NoMoney = 22; // what the client shows for money short (ShopUIPanel.BuyAndUseBtn's own check)
        const int NotPaid = 1;
        const float ShopLevelExp = 100; // no shipped table gives the shop levels' experience

        // The player's currencies as RetWidgetShop carries them, items by id (State 1 owned, 2 in use), VIP exp.
        public class Purse
        {
            public uint Money = 1000, EMoney = StartEMoney, Mushroom, Tickets, DEMoney, HEMoney, Level = 1;
            public readonly Dictionary<uint, RetWidgetShop.WidNode> Items = new Dictionary<uint, RetWidgetShop.WidNode>();
            public uint VipExp;
        }

        public class Order
        {
            public string Id, ProductId;
            public ulong Player;
            public uint Amount;
            public bool Paid; // nothing here sets it: the billing stand-in leaves every order unpaid
        }

        readonly Dictionary<ulong, Purse> purses = new Dictionary<ulong, Purse>();
        readonly List<Order> orders = new List<Order>();

        public Purse PurseOf(ulong id)
        {
            lock (sync)
            {
                Purse p;
                if (!purses.TryGetValue(id, out p))
                {
                    purses[id] = p = new Purse();
                }
                return p;
            }
        }

        public List<Order> Orders
        {
            get { lock (sync) { return new List<Order>(orders); } }
        }

        // The money a price of the given MoneyType takes (1 gold, 2 lollipops, 7 gold mushrooms).
        static ref uint Wallet(Purse p, int type)
        {
            if (type == 2)
            {
                return ref p.EMoney;
            }
            if (type == 7)
            {
                return ref p.Mushroom;
            }
            return ref p.Money;
        }

        static XmlElement ShopRow(string id)
        {
            return Table("ShopConfig").SelectSingleNode("BallEquipment/x[@Id='" + id + "']") as XmlElement;
        }

        // VIP level from the total exp over VIPConfig's rows: each full maxexp moves one level up, to the last.
        static void VipLevel(uint total, VipInfo info)
        {
            XmlNodeList rows = Table("VIPConfig").SelectNodes("VIPLevel/x");
            info.VipLevel = 1;
            info.VipExp = total;
            foreach (XmlElement row in rows)
            {
                uint max = uint.Parse(row.GetAttribute("maxexp"));
                if (uint.Parse(row.GetAttribute("level")) != info.VipLevel || info.VipLevel >= rows.Count || info.VipExp < max)
                {
                    break;
                }
                info.VipExp -= max;
                info.VipLevel++;
            }
        }

        HttpResponse AnswerShop(int cmd, Dictionary<string, string> args, Account self)
        {
            if (self == null)
            {
                return null;
            }
            Purse p = PurseOf(self.Id);
            uint id;
            uint.TryParse(Arg(args, "id"), out id);
            RetWidgetShop.WidNode item;
            p.Items.TryGetValue(id, out item);
            switch (cmd)
            {
                case NetCmd.MSG_RET_WIDGET_SHOP_LIST:
                    var list = new RetWidgetShop { Money = p.Money, EMoney = p.EMoney, Mushroom = p.Mushroom, Tickets = p.Tickets, DEMoney = p.DEMoney, HEMoney = p.HEMoney, Level = p.Level, MaxExp = ShopLevelExp };
                    list.Objects.AddRange(p.Items.Values);
                    return Reply(list);
                case NetCmd.MSG_BUY_WIDGET:
                    XmlElement row = ShopRow(id.ToString());
                    if (row == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_WRONG_CODE);
                    }
                    uint price = uint.Parse(row.GetAttribute("Money"));
                    ref uint wallet = ref Wallet(p, int.Parse(row.GetAttribute("MoneyType")));
                    if (wallet < price)
                    {
                        return Error(NoMoney);
                    }
                    wallet -= price;
                    if (item == null)
                    {
                        p.Items[id] = item = new RetWidgetShop.WidNode { Id = id, State = 1 };
                    }
                    item.Num++;
                    return Reply(new RetErrorMsg());
                case NetCmd.MSG_USE_WIDGET:
                case NetCmd.MSG_UNLOAD_WIDGET:
                    if (item == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_WRONG_CODE);
                    }
                    // One item in use of each EquipType: using one puts the other back.
                    string type = ShopRow(id.ToString())?.GetAttribute("EquipType");
                    foreach (RetWidgetShop.WidNode other in p.Items.Values.Where(o => o.State == 2 && ShopRow(o.Id.ToString())?.GetAttribute("EquipType") == type))
                    {
                        other.State = 1;
                    }
                    item.State = cmd == NetCmd.MSG_USE_WIDGET ? 2 : 1;
                    return Reply(new RetErrorMsg());
                case NetCmd.MSG_VIP_INFO:
                    var vip = new VipInfo { Account = self.Name };
                    VipLevel(p.VipExp, vip);
                    return Reply(new RetVipInfo { Info = vip });
                case NetCmd.MSG_REQ_ORDER:
                    var order = new Order { Id = (orders.Count + 1).ToString(), Player = self.Id, ProductId = Arg(args, "Product_id") };
                    uint.TryParse(Arg(args, "Amount"), out order.Amount);
                    orders.Add(order);
                    return Reply(new ReqGetOrder { OrderId = order.Id, Extra = Arg(args, "Extra") });
                case NetCmd.MSG_REQ_Result:
                    Order asked = orders.FirstOrDefault(o => o.Id == Arg(args, "OrderId") && o.Player == self.Id);
                    return Reply(new RetGetResult { Code = asked != null && asked.Paid ? 0u : NotPaid, ProductId = asked == null ? string.Empty : asked.ProductId });
            }
            return null;
        }
    }
}
