// Stand-in for the game server's relations lists, remarks, black list, leave messages, photos and the player card.
using System.Collections.Generic;
using System.Linq;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        const int MessagePage = 10;

        // Leave messages on home pages, newest last; a reply quotes the message it answers.
        readonly List<RecentMessage> messages = new List<RecentMessage>();
        readonly Dictionary<string, HashSet<ulong>> stars = new Dictionary<string, HashSet<ulong>>();
        int nextMessage = 1;

        // The upload and download addresses (photos, voice).
        void RoutesSocial()
        {
        }

        HttpResponse AnswerSocial(int cmd, Dictionary<string, string> args, Account self)
        {
            Account other;
            RecentMessage message;
            switch (cmd)
            {
                case NetCmd.SER_FOLLOW:
                    other = Find(args, "u", self);
                    if (other == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    var follows = new RetFollowList();
                    follows.Players.AddRange(Page(other.Follows, args).Select(id => Relation(other, accounts[id])));
                    return Reply(follows);
                case NetCmd.MSG_RET_FRIEND_LIST:
                    other = Find(args, "u", self);
                    if (other == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    var friends = new RetFriendList();
                    friends.Players.AddRange(Page(other.Follows.Where(other.Fans.Contains), args).Select(id => Relation(other, accounts[id])));
                    return Reply(friends);
                case NetCmd.SER_FAN:
                    other = Find(args, "u", self);
                    if (other == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    var fans = new RetFansList();
                    foreach (ulong id in Page(other.Fans, args))
                    {
                        Account fan = accounts[id];
                        fans.players.Add(new RetFansList.FanUser
                        {
                            Id = fan.Id, Account = fan.Name, Level = 1, Fans = fan.Fans.Count, Follows = fan.Follows.Count,
                            RelType = FollowType(other, fan), State = other.Follows.Contains(fan.Id) ? 2u : 0u
                        });
                    }
                    return Reply(fans);
                case NetCmd.MSG_CHK_FLW:
                    other = Find(args, "u", self);
                    if (other == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    var check = new RetCheckFollows();
                    foreach (string f in Arg(args, "f").Split(','))
                    {
                        ulong id;
                        if (ulong.TryParse(f, out id) && accounts.ContainsKey(id))
                        {
                            check.Follows.Add(new RetCheckFollows.FollowFlag { Id = id, FType = FollowType(other, accounts[id]), IsFollow = other.Follows.Contains(id) });
                        }
                    }
                    return Reply(check);
                case NetCmd.MSG_SND_MSG:
                    other = args.ContainsKey("cid") ? null : Find(args, "u", null);
                    if (other == null || self == null)
                    {
                        return args.ContainsKey("cid") ? null : Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    messages.Add(new RecentMessage { MId = (nextMessage++).ToString(), UId = self.Id, Account = self.Name, ToId = other.Id, Text = Arg(args, "t"), Time = (uint)Now.ToUnixTimeSeconds(), CanStar = true });
                    return Reply(null);
                case NetCmd.MSG_REPLAY_MSG:
                    message = Message(args);
                    if (message == null || self == null)
                    {
                        return null;
                    }
                    messages.Add(new RecentMessage
                    {
                        MId = (nextMessage++).ToString(), UId = self.Id, Account = self.Name, ToId = message.ToId, Text = Arg(args, "t"), Time = (uint)Now.ToUnixTimeSeconds(),
                        CanStar = true, RMId = message.MId, RText = message.Text, RAcc = message.Account
                    });
                    return Reply(null);
                case NetCmd.MSG_DEL_MSG:
                    message = Message(args);
                    if (message != null && self != null && (message.UId == self.Id || message.ToId == self.Id))
                    {
                        messages.Remove(message);
                    }
                    return message == null ? null : Reply(null);
                case NetCmd.MSG_ADD_MES_STAR:
                case NetCmd.MSG_DEL_MSG_STAR:
                    message = Message(args);
                    if (message == null || self == null)
                    {
                        return null;
                    }
                    if (!stars.ContainsKey(message.MId))
                    {
                        stars[message.MId] = new HashSet<ulong>();
                    }
                    if (cmd == NetCmd.MSG_ADD_MES_STAR)
                    {
                        stars[message.MId].Add(self.Id);
                    }
                    else
                    {
                        stars[message.MId].Remove(self.Id);
                    }
                    return Reply(null);
                case NetCmd.MSG_RET_NEXT_MSG:
                case NetCmd.MSG_RET_NEW_MSG:
                case NetCmd.MSG_GET_TOP_MSG:
                    other = args.ContainsKey("cid") ? null : Find(args, "u", self);
                    if (other == null)
                    {
                        return args.ContainsKey("cid") ? null : Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    List<RecentMessage> board = messages.Where(m => m.ToId == other.Id).Reverse().ToList(); // newest first
                    int mid;
                    bool from = int.TryParse(Arg(args, "mid"), out mid);
                    IEnumerable<RecentMessage> shown = cmd == NetCmd.MSG_GET_TOP_MSG ? Enumerable.Empty<RecentMessage>()
                        : cmd == NetCmd.MSG_RET_NEW_MSG ? board.Where(m => !from || int.Parse(m.MId) > mid)
                        : board.Where(m => !from || int.Parse(m.MId) < mid).Take(MessagePage);
                    List<RecentMessage> datas = shown.Select(m => Seen(m, self)).ToList();
                    if (cmd == NetCmd.MSG_GET_TOP_MSG)
                    {
                        var top = new RetGetTopMessages { MsgNum = board.Count };
                        top.Datas.AddRange(datas);
                        return Reply(top);
                    }
                    if (cmd == NetCmd.MSG_RET_NEW_MSG)
                    {
                        var fresh = new RetNewMessages { MsgNum = board.Count };
                        fresh.Datas.AddRange(datas);
                        return Reply(fresh);
                    }
                    var recent = new RetRecentMessages { MsgNum = board.Count };
                    recent.Datas.AddRange(datas);
                    return Reply(recent);
            }
            return null;
        }

        // The ids of a list in the range the client's "p" asks for ("min,max"), all without one.
        static IEnumerable<ulong> Page(IEnumerable<ulong> ids, Dictionary<string, string> args)
        {
            string[] p = Arg(args, "p").Split(',');
            int min, max;
            if (p.Length == 2 && int.TryParse(p[0], out min) && int.TryParse(p[1], out max))
            {
                return ids.OrderBy(id => id).Skip(min).Take(max - min);
            }
            return ids.OrderBy(id => id);
        }

        // FollowType as seen by one account: 1 none, 2 it follows the other, 3 the other follows it, 4 both.
        static uint FollowType(Account me, Account you)
        {
            bool mine = me.Follows.Contains(you.Id), yours = you.Follows.Contains(me.Id);
            return mine && yours ? 4u : mine ? 2u : yours ? 3u : 1u;
        }

        static RelationUser Relation(Account me, Account you)
        {
            return new RelationUser { Id = you.Id, Account = you.Name, Level = 1, RelType = FollowType(me, you) };
        }

        // A leave message by its "mid" (a corps message, kept elsewhere, is not found here).
        RecentMessage Message(Dictionary<string, string> args)
        {
            return messages.FirstOrDefault(m => m.MId == Arg(args, "mid"));
        }

        // A message as one reader gets it: its stars counted, and whether the reader may still star it.
        RecentMessage Seen(RecentMessage m, Account reader)
        {
            HashSet<ulong> by;
            stars.TryGetValue(m.MId, out by);
            return new RecentMessage
            {
                MId = m.MId, UId = m.UId, Account = m.Account, ToId = m.ToId, Text = m.Text, Time = m.Time, RMId = m.RMId, RText = m.RText, RAcc = m.RAcc,
                Stars = by == null ? 0 : by.Count, CanStar = reader == null || by == null || !by.Contains(reader.Id)
            };
        }
    }
}
