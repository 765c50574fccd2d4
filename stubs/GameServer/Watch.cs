// Stand-in for the game's watch channel: lists of rooms to watch, spectators, barrage, gifts and the voice relay.
using System.Collections.Generic;
using System.Linq;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        const int WatchPairs = 2, WatchRow = 3; // players a tab shows: the followed and corps tabs two, the others three

        void RoutesWatch()
        {
            // A gift in a room goes to every logged-in player's team connection too.
            Room.Gifted = gift =>
            {
                foreach (ulong id in accounts.Keys.ToList())
                {
                    Team.Push(id, NetCmd.MSG_BROADGIVEGIFT, new ReqBroadGiveGift { FromAcc = gift.FromAcc, ToAcc = gift.ToAcc, ToId = gift.ToId });
                }
            };
        }

        // A room player as a watch list shows it.
        WatchedPlayer Watched((ulong Id, string Name, int Watchers, bool Anchor) p)
        {
            return new WatchedPlayer { UID = p.Id, Account = p.Name, Level = 1, WatchNum = p.Watchers };
        }

        // The candidates, those shown last ("idlist") after the others, as many as the tab shows.
        List<WatchedPlayer> Batch(IEnumerable<(ulong Id, string Name, int Watchers, bool Anchor)> candidates, Dictionary<string, string> args, int count)
        {
            var shown = new HashSet<string>(Arg(args, "idlist").Split('|'));
            return candidates.OrderBy(p => shown.Contains(p.Id.ToString())).Take(count).Select(Watched).ToList();
        }

        HttpResponse AnswerWatch(int cmd, Dictionary<string, string> args, Account self)
        {
            switch (cmd)
            {
                case NetCmd.MSG_RET_WATCHED_PLAYERLIST:
                case NetCmd.MSG_RET_WATCHED_CORPLIST:
                case NetCmd.MSG_RET_HOT_LIST:
                case NetCmd.MSG_RET_ANCHER_LIST:
                case NetCmd.MSG_SEND_GIFT:
                case NetCmd.MSG_ADD_BANLIST:
                case NetCmd.MSG_GET_WEEKLYLOVE:
                    break;
                default:
                    return null;
            }
            if (self == null)
            {
                return Error(NetCmd.MSG_ERROR_ERROR_BAD_DEVID);
            }
            var playing = Room.Port == 0 ? new List<(ulong Id, string Name, int Watchers, bool Anchor)>() : Room.Playing.Where(p => p.Id != self.Id).ToList();
            ulong to;
            switch (cmd)
            {
                case NetCmd.MSG_RET_WATCHED_PLAYERLIST:
                    var followed = new WatchedPlayerList { RoomId = (ulong)Room.Port };
                    followed.PlayerList.AddRange(Batch(playing.Where(p => self.Follows.Contains(p.Id)), args, WatchPairs));
                    return Reply(followed);
                case NetCmd.MSG_RET_WATCHED_CORPLIST:
                    // The corps the asker belongs to or follows with players in the room, those shown last ("corpid")
                    // after the others.
                    var shownCorps = new HashSet<string>(Arg(args, "corpid").Split('|'));
                    var corpsPlaying = new PlayerCorpList { RoomId = (ulong)Room.Port };
                    corpsPlaying.CorpList.AddRange(playing.Where(p => CorpOf(p.Id) != null).GroupBy(p => CorpOf(p.Id))
                        .Where(g => g.Key.Members.Contains(self.Id) || g.Key.Fans.Contains(self.Id))
                        .OrderBy(g => shownCorps.Contains(g.Key.Id.ToString())).Take(WatchPairs).Select(g =>
                        {
                            var c = new PlayCorpInfo { CorpId = g.Key.Id, Name = g.Key.Name, Logo = g.Key.Logo, ClassicLogo = g.Key.ClassicLogo, Level = g.Key.Level, CupNum = g.Key.Cups, WNum = g.Sum(p => p.Watchers) };
                            c.PlayerList.AddRange(g.Select(p => p.Id));
                            return c;
                        }));
                    return Reply(corpsPlaying);
                case NetCmd.MSG_RET_HOT_LIST:
                    var hot = new HotGameRoom { RoomId = (ulong)Room.Port };
                    hot.PlayerList.AddRange(Batch(playing.OrderByDescending(p => p.Watchers), args, WatchRow));
                    return Reply(hot);
                case NetCmd.MSG_RET_ANCHER_LIST:
                    var anchors = new AncherPlayerList { RoomId = (ulong)Room.Port };
                    anchors.PlayerList.AddRange(Batch(playing.Where(p => p.Anchor), args, WatchRow));
                    return Reply(anchors);
                case NetCmd.MSG_SEND_GIFT:
                    if (!ulong.TryParse(Arg(args, "toid"), out to) || !playing.Any(p => p.Id == to))
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    int type;
                    int.TryParse(Arg(args, "type"), out type);
                    Room.Gift(self.Name, to, type, 1);
                    return Reply(null);
                case NetCmd.MSG_ADD_BANLIST:
                    if (ulong.TryParse(Arg(args, "toid"), out to))
                    {
                        Room.Ban(self.Id, to);
                    }
                    return Reply(null);
                default:
                    ulong.TryParse(Arg(args, "uid"), out to);
                    // A viewer's love is counted by its MSG_ADDLOVE; the room's love message only tells the audience.
                    return Reply(new WeekLoveInfo { LoveNum = Loves(to) });
            }
        }
    }
}
