// Stand-in for the game server's shop commands: the player's items, widgets, boxes, VIP and orders (never paid).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        // End of room: the chest (the ShopConfig row with a UseTime) goes into a free slot once the slots are open;
        // with every slot full the client is told it was not added. A team's boxes share one record.
        void EndBoxes(ulong id, MsgEndRoom end)
        {
            lock (boxSync)
            {
                Chests c = ChestsOf(id);
                XmlElement row = Table("ShopConfig").SelectSingleNode("BallEquipment/x[@UseTime]") as XmlElement;
                if (!c.IsOpen || row == null)
                {
                    return;
                }
                int free = Array.IndexOf(c.Slots, null);
                end.NBInfo = new NewBoxInfo { ObjId = int.Parse(row.GetAttribute("Id")), IsAdded = free >= 0, Index = (uint)(free + 1) };
                if (free < 0)
                {
                    return;
                }
                var box = new Box { Id = (uint)end.NBInfo.ObjId };
                if (end.TeamIdList.Count > 1)
                {
                    box.Type = 2;
                    box.Team = teamBoxes.LastOrDefault(t => t.Members.SequenceEqual(end.TeamIdList) && !t.Given.Contains(id));
                    if (box.Team == null)
                    {
                        teamBoxes.Add(box.Team = new TeamBox());
                        box.Team.Members.AddRange(end.TeamIdList);
                    }
                    box.Team.Given.Add(id);
                }
                c.Slots[free] = box;
            }
        }

        const int NoMoney = 22; // what the client shows for money short (ShopUIPanel.BuyAndUseBtn's own check)
        const int NotPaid = 1;
        const int NotValid = NetCmd.MSG_ERROR_ERROR_WRONG_CODE; // an iOS receipt the billing stand-in does not accept
        const float ShopLevelExp = 100; // no shipped table gives the shop levels' experience

        // The player's currencies as RetWidgetShop carries them, items by id (State 1 owned, 2 in use), VIP exp.
        public class Purse
        {
            public uint Money = 1000, EMoney = StartEMoney, Mushroom, Tickets, DEMoney, HEMoney, Level = 1;
            public readonly Dictionary<uint, RetWidgetShop.WidNode> Items = new Dictionary<uint, RetWidgetShop.WidNode>();
            public uint VipExp, VipCard; // VipCard 0: none, 1 month, 2 year (only a paid order would give one)
            public float Exp;
            public DateTime VipBoxDay, ShareDay;
            public uint ShareEMoney; // earned by an invitation, handed over at the next lollipop state
            public readonly HashSet<string> WeixinClaimed = new HashSet<string>();
            public DateTimeOffset OfferEnd; // the limited lollipop offer, made after a match
        }

        // A chest in a slot: Ready is when it opens (null: not started); Type 2 is a team box.
        public class Box
        {
            public uint Id;
            public int Type = 1;
            public DateTimeOffset? Ready;
            public TeamBox Team;
        }

        public class TeamBox
        {
            public readonly List<ulong> Members = new List<ulong>();
            public readonly HashSet<ulong> Given = new HashSet<ulong>();
            public ulong OpenedBy;
        }

        // The box slots and the merchant's progress toward the treasure chest.
        public class Chests
        {
            public bool IsOpen;
            public readonly Box[] Slots = new Box[3];
            public int BuyStoneNum, ZhenBoxSt; // ZhenBoxSt 1: the treasure chest may be opened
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
        readonly object boxSync = new object(); // the end of room runs on the room's thread: boxes have their own lock
        readonly Dictionary<ulong, Chests> chests = new Dictionary<ulong, Chests>();
        readonly List<TeamBox> teamBoxes = new List<TeamBox>();
        readonly HashSet<ulong> invited = new HashSet<ulong>();
        static readonly Random Luck = new Random();
        const long ClearCoe = 100; // a speed-up costs this percent of the chest's price
        const uint ShareReward = 10, OfferEMoney = 100, OfferMushroom = 10; // no shipped table gives these
        static readonly TimeSpan OfferTime = TimeSpan.FromHours(1);

        public Chests ChestsOf(ulong id)
        {
            return Of(chests, id, boxSync);
        }

        public Purse PurseOf(ulong id)
        {
            return Of(purses, id, sync);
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

        static string GameKey(string name)
        {
            return (Table("GameConfig").SelectSingleNode("x[@Name='" + name + "']") as XmlElement)?.GetAttribute("Key");
        }

        // What a box holds: one of each item its PreviewConfig ChestsReward row lists.
        static List<ObjNode> BoxRewards(uint id)
        {
            var row = Table("PreviewConfig").SelectSingleNode("ChestsReward/x[@id='" + id + "']") as XmlElement;
            return row == null ? new List<ObjNode>() : row.GetAttribute("PreviewList").Split(';').SelectMany(t => t.Split(':')[1].Split(','))
                .Select(i => new ObjNode { Id = uint.Parse(i), Num = 1 }).ToList();
        }

        // Items and shop exp received; each full ShopLevelExp moves the shop one level up, to GameConfig ShopMaxLevel.
        static void Give(Purse p, IEnumerable<ObjNode> objs, uint from = 0)
        {
            uint max;
            uint.TryParse(GameKey("ShopMaxLevel"), out max);
            foreach (ObjNode o in objs)
            {
                RetWidgetShop.WidNode item;
                if (!p.Items.TryGetValue(o.Id, out item))
                {
                    p.Items[o.Id] = item = new RetWidgetShop.WidNode { Id = o.Id, State = 1 };
                }
                item.Num += o.Num;
            }
            string exp = ShopRow(from.ToString())?.GetAttribute("AddShopExp");
            for (p.Exp += string.IsNullOrEmpty(exp) ? 0 : float.Parse(exp); p.Exp >= ShopLevelExp && p.Level < max; p.Exp -= ShopLevelExp)
            {
                p.Level++;
            }
        }

        // Takes the cost in the money of the item's ShopConfig row; false when it is short.
        static bool Pay(Purse p, uint id, uint cost)
        {
            ref uint wallet = ref Wallet(p, int.Parse(ShopRow(id.ToString()).GetAttribute("MoneyType")));
            if (wallet < cost)
            {
                return false;
            }
            wallet -= cost;
            return true;
        }

        // The items in use, for the room's players (MsgPlayer.Objects); kept apart as the room thread reads them.
        readonly ConcurrentDictionary<ulong, uint[]> worn = new ConcurrentDictionary<ulong, uint[]>();

        void Wear(ulong id, Purse p)
        {
            worn[id] = p.Items.Values.Where(o => o.State == 2).Select(o => o.Id).ToArray();
        }

        IEnumerable<uint> Worn(ulong id)
        {
            uint[] items;
            return worn.TryGetValue(id, out items) ? items : new uint[0];
        }

        static uint Price(uint id)
        {
            return uint.Parse(ShopRow(id.ToString()).GetAttribute("Money"));
        }

        int Cd(Box b)
        {
            return b.Ready == null ? 0 : (int)Math.Max(0, Math.Ceiling((b.Ready.Value - Now).TotalSeconds));
        }

        // A team box's member: 2 opened it for the team, 1 has it open, 0 still waits.
        int BState(TeamBox team, ulong member)
        {
            Box b = ChestsOf(member).Slots.FirstOrDefault(x => x != null && x.Team == team);
            return team.OpenedBy == member ? 2 : b == null || (b.Ready != null && Cd(b) == 0) ? 1 : 0;
        }

        // The merchant's row for the shop level: the last VIPConfig ChestPurchase row at or below it.
        static XmlElement Merchant(uint level)
        {
            return Table("VIPConfig").SelectNodes("ChestPurchase/x").Cast<XmlElement>().LastOrDefault(x => uint.Parse(x.GetAttribute("level")) <= level);
        }

        HttpResponse AnswerChests(int cmd, Dictionary<string, string> args, Account self, Purse p)
        {
            Chests c = ChestsOf(self.Id);
            uint idx;
            uint.TryParse(Arg(args, "idx"), out idx);
            Box box = idx >= 1 && idx <= c.Slots.Length ? c.Slots[idx - 1] : null;
            XmlElement merchant = cmd == NetCmd.MSG_BUY_SBOX || cmd == NetCmd.MSG_OPEN_ZBOX ? Merchant(p.Level) : null;
            switch (cmd)
            {
                case NetCmd.MSG_RET_NEW_BOX_LIST:
                    var list = new RetNewBoxList { IsOpen = c.IsOpen, ClrCoe = ClearCoe };
                    for (int i = 0; i < c.Slots.Length; i++)
                    {
                        Box b = c.Slots[i];
                        list.Slots.Add(b == null ? new RetNewBoxList.BoxSlot { Index = (uint)i + 1 }
                            : new RetNewBoxList.BoxSlot { Index = (uint)i + 1, Id = b.Id, Type = b.Type, State = b.Ready == null ? 0 : 1, Cd = Cd(b) });
                    }
                    return Reply(list);
                case NetCmd.MSG_UNLOCK_NEW_BOX:
                    uint need;
                    if (p.VipCard == 0 && (!uint.TryParse(GameKey("UnLockBoxNeedBBT"), out need) || p.HEMoney < need))
                    {
                        return Error(Refused);
                    }
                    c.IsOpen = true;
                    return Reply(new RetErrorMsg());
                case NetCmd.MSG_OPEN_NEW_BOX:
                    if (box == null || box.Ready != null || c.Slots.Any(b => b != null && Cd(b) > 0))
                    {
                        return Error(Refused);
                    }
                    box.Ready = Now.AddSeconds(int.Parse(ShopRow(box.Id.ToString()).GetAttribute("UseTime")));
                    return Reply(new RetErrorMsg());
                case NetCmd.MSG_CLR_NEW_BOX_CD:
                    if (box == null || (box.Ready != null && Cd(box) == 0))
                    {
                        return Error(Refused);
                    }
                    if (Arg(args, "t") != "2")
                    {
                        if (!Pay(p, box.Id, (uint)(Price(box.Id) * ClearCoe / 100)))
                        {
                            return Error(NoMoney);
                        }
                        box.Ready = Now;
                        return Reply(new RetClrNewBoxCd());
                    }
                    // For the team: the price of each member still waiting, less the team discount; all open at once.
                    List<ulong> waiting = box.Team == null || box.Team.OpenedBy != 0 ? new List<ulong>() : box.Team.Members.Where(m => BState(box.Team, m) == 0).ToList();
                    uint discount = uint.Parse(Table("ShopConfig").SelectSingleNode("TeamChestsDiscount/@Discount")?.Value ?? "100");
                    if (waiting.Count <= 1)
                    {
                        return Error(Refused);
                    }
                    if (!Pay(p, box.Id, (uint)(waiting.Count * Price(box.Id) * discount / 100)))
                    {
                        return Error(NoMoney);
                    }
                    foreach (ulong m in waiting)
                    {
                        ChestsOf(m).Slots.First(b => b != null && b.Team == box.Team).Ready = Now;
                        if (m != self.Id)
                        {
                            Team.Push(m, NetCmd.MSG_TEAM_PUSH_MSG, new RetPushMsgCmd { MsgType = NetCmd.Pushmsg_OBoxMsg, OBox = new OpenTeamBox() });
                        }
                    }
                    box.Team.OpenedBy = self.Id;
                    return Reply(new RetClrNewBoxCd());
                case NetCmd.MSG_RECV_NEW_BOX:
                    if (box == null || box.Ready == null || Cd(box) > 0)
                    {
                        return Error(Refused);
                    }
                    c.Slots[idx - 1] = null;
                    var got = new RetRecvNewBox();
                    got.Objs.AddRange(BoxRewards(box.Id));
                    Give(p, got.Objs, box.Id);
                    if (box.Team != null && box.Team.OpenedBy != 0 && box.Team.OpenedBy != self.Id)
                    {
                        Team.Push(box.Team.OpenedBy, NetCmd.MSG_TEAM_PUSH_MSG, new RetPushMsgCmd { MsgType = NetCmd.Pushmsg_RBoxMsg, RBox = new RecvTeamBox { Account = self.Name } });
                    }
                    return Reply(got);
                case NetCmd.MSG_RET_TEAM_BOX_INFO:
                    var team = new RetTeamBoxInfo();
                    foreach (ulong m in box?.Team?.Members ?? new List<ulong>())
                    {
                        Account a;
                        accounts.TryGetValue(m, out a);
                        VipInfo vip = new VipInfo();
                        VipLevel(PurseOf(m).VipExp, vip);
                        team.TUsers.Add(new RetTeamBoxInfo.TBoxUser { Id = m, Account = a?.Name ?? string.Empty, BState = BState(box.Team, m), VipCard = PurseOf(m).VipCard, VipLevel = vip.VipLevel });
                    }
                    return Reply(team);
                case NetCmd.MSG_GET_BSHOP_LIST:
                    return Reply(new RetBlackShopList { BuyStoneNum = c.BuyStoneNum, ZhenBoxSt = c.ZhenBoxSt });
                case NetCmd.MSG_BUY_SBOX:
                    // The merchant's chest for the shop level; each one bought fills the treasure chest's progress.
                    if (merchant == null || Arg(args, "id") != merchant.GetAttribute("diamondchest") || p.Level < uint.Parse(Table("VIPConfig").GetAttribute("openlevel")))
                    {
                        return Error(Refused);
                    }
                    uint stone = uint.Parse(merchant.GetAttribute("diamondchest"));
                    if (!Pay(p, stone, Price(stone)))
                    {
                        return Error(NoMoney);
                    }
                    int extra = int.Parse(Table("VIPConfig").GetAttribute("getextratimes"));
                    c.BuyStoneNum = Math.Min(extra, c.BuyStoneNum + 1);
                    c.ZhenBoxSt = c.BuyStoneNum >= extra ? 1 : 0;
                    var bought = new RetBuyStoneBox { ObjId = stone };
                    bought.Objs.AddRange(BoxRewards(stone));
                    Give(p, bought.Objs, stone);
                    return Reply(bought);
                case NetCmd.MSG_OPEN_ZBOX:
                    if (merchant == null || c.ZhenBoxSt != 1)
                    {
                        return Error(Refused);
                    }
                    c.ZhenBoxSt = c.BuyStoneNum = 0;
                    var zhen = new RetOpenZhenBox { ObjId = uint.Parse(merchant.GetAttribute("treasurechest")) };
                    zhen.Objs.AddRange(BoxRewards(zhen.ObjId));
                    Give(p, zhen.Objs, zhen.ObjId);
                    return Reply(zhen);
            }
            return null;
        }

        // The code the WeChat account gives this player for a reward (what the player reads there).
        public string WeixinCode(ulong id)
        {
            return (id * 7919 % 1000003).ToString("X6");
        }

        HttpResponse AnswerCurrency(int cmd, Dictionary<string, string> args, Account self, Purse p)
        {
            uint id;
            uint.TryParse(Arg(args, "id"), out id);
            RetWidgetShop.WidNode item;
            p.Items.TryGetValue(id, out item);
            string type = Arg(args, "type");
            switch (cmd)
            {
                case NetCmd.MSG_COMPOSE_IMAGE:
                    // ShopConfig ComposeItem "material:count,...": the materials are taken, the item is made.
                    string formula = ShopRow(id.ToString())?.GetAttribute("ComposeItem");
                    var need = string.IsNullOrEmpty(formula) ? null : formula.Split(',').Select(f => f.Split(':')).ToDictionary(f => uint.Parse(f[0]), f => uint.Parse(f[1]));
                    if (need == null || need.Any(n => !p.Items.ContainsKey(n.Key) || p.Items[n.Key].Num < n.Value))
                    {
                        return Error(Refused);
                    }
                    // The row's price is the compose price ComposePop shows; the client does not check it.
                    uint cost;
                    if (uint.TryParse(ShopRow(id.ToString()).GetAttribute("Money"), out cost) && cost > 0 && !Pay(p, id, cost))
                    {
                        return Error(NoMoney);
                    }
                    // A level of a shell or pet (ShopConfig's levelled EquipTypes 6 and 11) takes the place of the
                    // level held: the shop keeps one of each (ShopUIPanel.MyShellDic), in use if the old one was.
                    RetWidgetShop.WidNode held = p.Items.Values.FirstOrDefault(o => o.Id / 10 == id / 10 && o.Id != id
                        && new[] { "6", "11" }.Contains(ShopRow(o.Id.ToString())?.GetAttribute("EquipType")));
                    foreach (KeyValuePair<uint, uint> n in need)
                    {
                        if ((p.Items[n.Key].Num -= n.Value) == 0)
                        {
                            p.Items.Remove(n.Key); // a material used up is no longer held (ShopMaterialBoxPop lists what is)
                        }
                    }
                    Give(p, new[] { new ObjNode { Id = id, Num = 1 } });
                    if (held != null)
                    {
                        p.Items.Remove(held.Id);
                        p.Items[id].State = held.State;
                    }
                    Wear(self.Id, p);
                    return Reply(new RetErrorMsg());
                case NetCmd.MSG_OPEN_BOX:
                    if (!args.ContainsKey("id"))
                    {
                        return null; // the gift box of a room, not a magic box
                    }
                    // A magic box owned: one of the items its PreviewConfig row lists, by luck.
                    List<ObjNode> inside = BoxRewards(id);
                    if (item == null || item.Num == 0 || inside.Count == 0)
                    {
                        return Error(Refused);
                    }
                    if (--item.Num == 0)
                    {
                        p.Items.Remove(id);
                    }
                    var opened = new RetOpenBox();
                    opened.Objs.Add(inside[Luck.Next(inside.Count)]);
                    Give(p, opened.Objs);
                    return Reply(opened);
                case NetCmd.MSG_RECV_BOX:
                    // The daily VIP box: a card holder's tickets of the card's VIPConfig row, once a day.
                    XmlElement card = Table("VIPConfig").SelectSingleNode("VIPCard/x[@id='" + p.VipCard + "']") as XmlElement;
                    if (card == null || p.VipBoxDay == Today)
                    {
                        return Error(Refused);
                    }
                    p.VipBoxDay = Today;
                    p.Tickets += uint.Parse(card.GetAttribute("ticket"));
                    return Reply(new RetRecvVipBox());
                case NetCmd.MSG_REQ_EMONEY_STATE:
                    // Lollipops earned by invitations since last asked: handed over, counted for today and in all.
                    if (p.ShareDay != Today)
                    {
                        p.ShareDay = Today;
                        p.DEMoney = 0;
                    }
                    var state = new RetEMoneyState { EMoney = p.ShareEMoney };
                    p.EMoney += p.ShareEMoney;
                    p.DEMoney += p.ShareEMoney;
                    p.HEMoney += p.ShareEMoney;
                    p.ShareEMoney = 0;
                    return Reply(state);
                case NetCmd.MSG_RET_ASKFORSTAR:
                    // The inviter names an invited account by its name and bound phone: rewarded once per account.
                    Account friend = accounts.Values.FirstOrDefault(a => a.Name == Arg(args, "a") && a != self);
                    if (friend == null || Phone(friend.Id) != Arg(args, "tel"))
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    if (!invited.Add(friend.Id))
                    {
                        return Error(Refused);
                    }
                    p.ShareEMoney += ShareReward;
                    return Reply(new RetErrorMsg());
                case NetCmd.MSG_RET_WX_REWARD_CHECK:
                    var claimed = new RetRewardCheck();
                    claimed.RewardList.AddRange(type.Split('|').Where(p.WeixinClaimed.Contains).Select(t => new RetRewardCheck.Reward { Type = t }));
                    return Reply(claimed);
                case NetCmd.MSG_RET_WX_REWARD_OPEN:
                    var open = new RetRewardOpenCheck();
                    open.RewardList.AddRange(type.Split('|').Where(t => GameKey("IsWeiXinAwardOpen") == "1").Select(t => new RetRewardOpenCheck.Reward { Type = t }));
                    return Reply(open);
                case NetCmd.MSG_RET_WX_REWARD:
                    // Once each with the player's code, while GameConfig offers it (type 1 WeiXinAward, 2 IsWeiXinAwardOpen);
                    // the lollipops the client's pops announce: 10 for type 1, 5 for type 2.
                    bool offered = type == "1" ? GameKey("WeiXinAward") != "0" : type == "2" && GameKey("IsWeiXinAwardOpen") == "1";
                    if (!offered || Arg(args, "code") != WeixinCode(self.Id) || !p.WeixinClaimed.Add(type))
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_WRONG_CODE);
                    }
                    p.EMoney += type == "1" ? 10u : 5u;
                    return Reply(new RetErrorMsg());
                case NetCmd.MSG_RET_BUY_INFO:
                    // After a match (type 1) the limited offer is made once a day; type 0 asks for the running one.
                    if (type == "1")
                    {
                        if (p.OfferEnd != default(DateTimeOffset) && p.OfferEnd.UtcDateTime.AddHours(8).Date == Today)
                        {
                            return Error(Refused);
                        }
                        p.OfferEnd = Now + OfferTime;
                    }
                    return Reply(new RetBuyEMoneyInfo { Type = type == "1" ? 1 : 0, Cd = Math.Max(0, (p.OfferEnd - Now).TotalSeconds), EMoney = (int)OfferEMoney, Mushroom = (int)OfferMushroom });
                case NetCmd.MSG_REQ_BUY_EMONEY:
                    if (p.OfferEnd <= Now)
                    {
                        return Error(Refused);
                    }
                    if (p.Mushroom < OfferMushroom)
                    {
                        return Error(NoMoney);
                    }
                    p.Mushroom -= OfferMushroom;
                    p.EMoney += OfferEMoney;
                    p.OfferEnd = Now;
                    return Reply(new RetErrorMsg());
                case NetCmd.MSG_REQ_IOS_RESULT:
                    // The billing stand-in takes no receipt. Its number is also a ranking list's: told apart by the receipt.
                    return args.ContainsKey("receipt") ? Error(NotValid) : null;
            }
            return null;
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
                    var list = new RetWidgetShop { Money = p.Money, EMoney = p.EMoney, Mushroom = p.Mushroom, Tickets = p.Tickets, DEMoney = p.DEMoney, HEMoney = p.HEMoney, Level = p.Level, Exp = p.Exp, MaxExp = ShopLevelExp };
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
                    Wear(self.Id, p);
                    return Reply(new RetErrorMsg());
                case NetCmd.MSG_VIP_INFO:
                    var vip = new VipInfo { Account = self.Name, VipCard = p.VipCard, VipBoxCd = p.VipCard == 0 || p.VipBoxDay != Today ? 0 : (float)(Today.AddDays(1) - Now.UtcDateTime.AddHours(8)).TotalSeconds };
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
            lock (boxSync)
            {
                return AnswerChests(cmd, args, self, p) ?? AnswerCurrency(cmd, args, self, p);
            }
        }
    }
}
