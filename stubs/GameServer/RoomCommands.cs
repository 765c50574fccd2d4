// Stand-in for the game server's match commands: MSG_INTO_F_ROOM sends the player to the room server with a key
// (or, to join a friend in a team or custom room, to the team server),
// MSG_REQ_CONNECT_CHECK tells a player back in the lobby of the room still running; flash tickets and their shop;
// the loves given from the result list and its "with me" list.
using System.Collections.Generic;
using System.Linq;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        public const int StartEMoney = 150;
        // No error code tells of short money or a used-up offer: the generic "try again later".
        const int TicketRefused = NetCmd.MSG_ERROR_ERROR_TRY_TOO_MANY;
        const int WithFriend = 1; // MSG_INTO_F_ROOM's model of "play together" (ModeType.JoinFriendGame)

        // An offer of the ticket shop (the client lists it from ShopConfig, EquipType 10): Num tickets for Price
        // money, Times times at most.
        public class TicketOffer
        {
            public int Id, Price, Num, Times;
        }

        public readonly List<TicketOffer> TicketOffers = new List<TicketOffer> { new TicketOffer { Id = 10001, Price = 100, Num = 1, Times = 5 } };

        // The room of the free and flash matches (model 0 and 5); it starts with the first player sent to it.
        public readonly RoomServer Room = new RoomServer();

        readonly Dictionary<(ulong, int), int> bought = new Dictionary<(ulong, int), int>();
        readonly Dictionary<ulong, int> loves = new Dictionary<ulong, int>();

        // The money tickets are bought with, and the tickets: the player's purse (Shop.cs).
        public int EMoney(ulong id)
        {
            return (int)PurseOf(id).EMoney;
        }

        public int Tickets(ulong id)
        {
            return (int)PurseOf(id).Tickets;
        }

        public int Loves(ulong id)
        {
            lock (sync) { int n; return loves.TryGetValue(id, out n) ? n : 0; }
        }

        public bool Following(ulong from, ulong to)
        {
            lock (sync) { return accounts.ContainsKey(from) && accounts[from].Follows.Contains(to); }
        }

        HttpResponse AnswerRoom(int cmd, Dictionary<string, string> args, Account self)
        {
            switch (cmd)
            {
                case NetCmd.MSG_INTO_F_ROOM:
                case NetCmd.MSG_REQ_CONNECT_CHECK:
                case NetCmd.MSG_RET_QUICK_TICKET_LIST:
                case NetCmd.MSG_RET_TICKET_LIST:
                case NetCmd.MSG_BUY_TICKET:
                case NetCmd.MSG_ADDLOVE:
                case NetCmd.MSG_RETRELATIONLIST:
                    break;
                default:
                    return null;
            }
            if (self == null)
            {
                return Error(NetCmd.MSG_ERROR_ERROR_BAD_DEVID);
            }
            ulong target;
            switch (cmd)
            {
                case NetCmd.MSG_ADDLOVE:
                    if (!ulong.TryParse(Arg(args, "t"), out target) || !accounts.ContainsKey(target))
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    loves[target] = Loves(target) + 1;
                    Tell(target, NetCmd.Pushmsg_Love, self);
                    return Reply(null);
                case NetCmd.MSG_REQ_CONNECT_CHECK:
                    return Reply(Room.CheckConnect(self.Id));
                case NetCmd.MSG_RETRELATIONLIST:
                    // The result's "with me" tab: the other players (accounts, not the bot) of u's last match.
                    Account of = Find(args, "u", self);
                    List<RetMatchList.MatchData> played;
                    var with = new RetRelationList();
                    if (of != null && matches.TryGetValue(of.Id, out played) && played.Count > 0)
                    {
                        with.Users.AddRange(roomMatches[played[0].OnlyStr].Where(x => x.Id != of.Id && x.Id != RoomServer.BotId && accounts.ContainsKey(x.Id)).Select(x => WithMe(self, accounts[x.Id], x.NickName)));
                    }
                    return Reply(with);
                case NetCmd.MSG_RET_QUICK_TICKET_LIST:
                    return Reply(new RetQuickTicket { TicketNum = Tickets(self.Id), Playing = Tickets(self.Id) > 0 });
                case NetCmd.MSG_RET_TICKET_LIST:
                    var list = new RetTicketList { EMoney = EMoney(self.Id), TicketNum = Tickets(self.Id) };
                    list.Tickets.AddRange(TicketOffers.Select(o => new RetTicketList.TicketNode { Id = o.Id, Num = Bought(self.Id, o.Id) }));
                    return Reply(list);
                case NetCmd.MSG_BUY_TICKET:
                    TicketOffer offer = TicketOffers.FirstOrDefault(o => o.Id.ToString() == Arg(args, "id"));
                    if (offer == null || EMoney(self.Id) < offer.Price || Bought(self.Id, offer.Id) >= offer.Times)
                    {
                        return Error(TicketRefused);
                    }
                    PurseOf(self.Id).EMoney = (uint)(EMoney(self.Id) - offer.Price);
                    PurseOf(self.Id).Tickets = (uint)(Tickets(self.Id) + offer.Num);
                    bought[(self.Id, offer.Id)] = Bought(self.Id, offer.Id) + 1;
                    return Reply(null);
            }
            int model;
            int.TryParse(Arg(args, "model"), out model);
            ulong watched;
            ulong.TryParse(Arg(args, "oid"), out watched);
            if (model == WithFriend)
            {
                // A friend in a team or custom room whose match runs with the player in it: back in through the team
                // server (ReqJoinTeamGame). A friend in a custom room: joined through the team server (JoinCreateRoom),
                // with the password box first when the room has one (Priv 2) and the player is not in it yet.
                TeamUp t = TeamOf(watched);
                CustomRoom r = CustomRoomOf(watched);
                bool inTeam = t != null && t == TeamOf(self.Id), inRoom = r != null && r == CustomRoomOf(self.Id);
                if (inTeam && Running(t.Started, t.Members) || inRoom && Running(r.Started, r.Members.Select(m => m.UId)))
                {
                    return Reply(new RetIntoFRoom { Err = NetCmd.MSG_ERROR_ERROR_IN_SAME_ROOM, RoomId = (uint)Room.Port });
                }
                if (r != null)
                {
                    return Reply(new RetIntoFRoom { Err = NetCmd.MSG_ERROR_ERROR_NEED_JOIN_PASSWD, UId = r.Data.LeaderId, Priv = inRoom ? 0u : (uint)r.Data.Priv });
                }
            }
            if (Room.Port == 0)
            {
                Room.Start();
                // The room's other player is a player of the game too: it can be followed and loved.
                accounts[RoomServer.BotId] = new Account { Id = RoomServer.BotId, Name = "Bot", Newbie = false };
            }
            if (model != 2)
            {
                self.Newbie = false; // a player in its first room (not watching) is no newbie at its next login
            }
            return Reply(Room.Admit(self.Id, self.Name, model, watched));
        }

        // A player of the match as the "with me" row shows it: its name in that match, and its relation to the reader.
        RetRelationList.RelationNode WithMe(Account self, Account other, string name)
        {
            Dictionary<string, string> filled = filledInfo.TryGetValue(other.Id, out filled) ? filled : new Dictionary<string, string>();
            var vip = new VipInfo();
            VipLevel(PurseOf(other.Id).VipExp, vip);
            return new RetRelationList.RelationNode
            {
                Id = other.Id, Account = other.Name, Name = name, Icon = ProfileOf(other.Id).Icon, PassIcon = ProfileOf(other.Id).PassIcon,
                Sex = int.TryParse(Arg(filled, "s"), out int sex) ? sex : 0, VipCard = PurseOf(other.Id).VipCard, VipLevel = vip.VipLevel,
                RelType = (int)FollowType(self, other)
            };
        }

        int Bought(ulong id, int offer)
        {
            int n;
            return bought.TryGetValue((id, offer), out n) ? n : 0;
        }
    }
}
