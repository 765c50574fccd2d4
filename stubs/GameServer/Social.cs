// Stand-in for the game server's relations lists, remarks, black list, leave messages, photos and the player card.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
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

        const int NearPage = 10;
        const double NearKm = 50;
        static readonly TimeSpan ShakeWindow = TimeSpan.FromSeconds(10);

        // What an account shows on its card and home page, and what it keeps of others.
        public class Profile
        {
            public string Sign = string.Empty, PassIcon = string.Empty, Position = string.Empty, AudienceUrl = string.Empty;
            public uint Icon, IconBox, AudienceNum, AudienceTime;
            public int RepliesSeen; // the newest reply to its messages it has listed
            public int UntoldLoves, UntoldMessages; // arrived while it was offline, not yet in its relation counters
            public bool ForceFollowed; // it answered the suggested follows (NewFriendPopPanel)
            public double Lat, Lon;
            public bool Located, Radar;
            public DateTimeOffset Shaken = DateTimeOffset.MinValue;
            public readonly Dictionary<ulong, string> Remarks = new Dictionary<ulong, string>();
            public readonly Dictionary<ulong, uint> Blocked = new Dictionary<ulong, uint>(); // id, time blocked
            public readonly Dictionary<ulong, SubType> Subscribed = new Dictionary<ulong, SubType>();
        }

        public class Photo
        {
            public string Id, Url;
            public ulong Owner;
            public bool Corps; // a corps logo picture (corpupload), listed on the corps' address without "t"
            public readonly HashSet<ulong> Lauds = new HashSet<ulong>(), Views = new HashSet<ulong>();
        }

        readonly Dictionary<ulong, Profile> profiles = new Dictionary<ulong, Profile>();
        readonly List<Photo> photos = new List<Photo>();
        readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        readonly Dictionary<ulong, List<RetMatchList.MatchData>> matches = new Dictionary<ulong, List<RetMatchList.MatchData>>();
        readonly Dictionary<string, List<RetRoomMatchList.RoomMatchData>> roomMatches = new Dictionary<string, List<RetRoomMatchList.RoomMatchData>>();
        int nextFile = 1;

        public Profile ProfileOf(ulong id)
        {
            lock (sync)
            {
                Profile p;
                if (!profiles.TryGetValue(id, out p))
                {
                    profiles[id] = p = new Profile();
                }
                return p;
            }
        }

        // A love or a leave message from another player: pushed to the player's team connection (the lobby's push
        // items), or, while it is offline, kept for its next relation counters (SnsMsg).
        void Tell(ulong to, int type, Account from)
        {
            PushCtype what = type == NetCmd.Pushmsg_Love ? PushCtype.Flower : PushCtype.LeaveMsg;
            var push = new RetPushMsgCmd { MsgType = (uint)type, NComm = new RetPushMsgCmd.NewbieComm { CType = (long)what, Flowers = what == PushCtype.Flower ? 1 : 0, Name = from.Name } };
            if (to != from.Id && !Team.Push(to, NetCmd.MSG_TEAM_PUSH_MSG, push))
            {
                if (what == PushCtype.Flower)
                {
                    ProfileOf(to).UntoldLoves++;
                }
                else
                {
                    ProfileOf(to).UntoldMessages++;
                }
            }
        }

        // The loves and leave messages a player's relation counters tell of (once).
        RetRelationStat.SnsMsgNode Untold(Account self)
        {
            Profile p = ProfileOf(self.Id);
            var untold = new RetRelationStat.SnsMsgNode { LoveNum = p.UntoldLoves, LeaveMsgNum = p.UntoldMessages };
            p.UntoldLoves = p.UntoldMessages = 0;
            return untold;
        }

        // The upload and download addresses (photos, voice) that ServerConfig names; the end of each room goes to
        // the players' match lists.
        void RoutesSocial()
        {
            http.Route("/upload/", Upload);
            http.Route("/tempupload/", Upload);
            http.Route("/download/", Download);
            http.Route("/tempdownload/", Download);
            Room.Ending += EndMatches;
            Team.Handlers.Add(Subscriptions);
        }

        // An account back on the team server: those who subscribed to its logins are told (BeOnlineTips).
        bool Subscriptions(Account player, int cmd, long room, System.IO.MemoryStream body)
        {
            if (cmd == NetCmd.MSG_TEAM_LOGIN)
            {
                lock (sync)
                {
                    SubType sub;
                    foreach (ulong fan in profiles.Where(p => p.Value.Subscribed.TryGetValue(player.Id, out sub) && sub.Login == 1).Select(p => p.Key))
                    {
                        Team.Push(fan, NetCmd.MSG_TEAM_PUSH_MSG, new RetPushMsgCmd { MsgType = NetCmd.Pushmsg_FState, FUser = new RetPushMsgCmd.FollowUser { UID = player.Id, Account = player.Name } });
                    }
                }
            }
            return false;
        }

        // DXUpload's multipart form: "uploadfile" (and "time" for a voice) to "<upload>/upload?type=..&session=..".
        // A gallery picture becomes one of the sender's photos, an audience voice its voice introduction.
        HttpResponse Upload(HttpRequest req)
        {
            Dictionary<string, string> query = req.Query.Split('&').Select(kv => kv.Split('=')).Where(kv => kv.Length == 2).GroupBy(kv => kv[0]).ToDictionary(g => g.Key, g => Uri.UnescapeDataString(g.First()[1]));
            Dictionary<string, byte[]> form = Multipart(req);
            lock (sync)
            {
                Account self = Session(Arg(query, CookieName));
                if (self == null || !form.ContainsKey("uploadfile"))
                {
                    return HttpResponse.Text("{\"ErrCode\":" + NetCmd.MSG_ERROR_ERROR_BAD_DEVID + "}");
                }
                string type = Arg(query, "type");
                string name = type + "/" + self.Id + "/" + (nextFile++) + (type == "audience" ? ".amr" : ".jpg");
                files[name] = form["uploadfile"];
                if (type == "gallery" && !req.Path.EndsWith("/pbeupload"))
                {
                    photos.Add(new Photo { Id = name, Url = name, Owner = self.Id, Corps = req.Path.EndsWith("/corpupload") });
                }
                if (type == "audience" && req.Path.StartsWith("/upload/"))
                {
                    uint time;
                    uint.TryParse(form.ContainsKey("time") ? Encoding.UTF8.GetString(form["time"]) : string.Empty, out time);
                    ProfileOf(self.Id).AudienceUrl = name;
                    ProfileOf(self.Id).AudienceTime = time;
                }
                return HttpResponse.Text("{\"ErrCode\":0,\"Data\":{\"UploadUrl\":\"" + name + "\"}}");
            }
        }

        HttpResponse Download(HttpRequest req)
        {
            string name = req.Path.Substring(req.Path.IndexOf('/', 1) + 1);
            lock (sync)
            {
                byte[] bytes;
                return files.TryGetValue(name, out bytes) ? new HttpResponse { Body = bytes } : null;
            }
        }

        // The parts of a multipart/form-data body by name.
        static Dictionary<string, byte[]> Multipart(HttpRequest req)
        {
            var parts = new Dictionary<string, byte[]>();
            string type;
            req.Headers.TryGetValue("Content-Type", out type);
            int at = type == null ? -1 : type.IndexOf("boundary=");
            if (at < 0)
            {
                return parts;
            }
            byte[] boundary = Encoding.ASCII.GetBytes("--" + type.Substring(at + 9).Trim('"'));
            byte[] body = req.Body, gap = Encoding.ASCII.GetBytes("\r\n\r\n");
            int start = body.AsSpan().IndexOf(boundary);
            while (start >= 0)
            {
                int head = start + boundary.Length;
                int next = body.AsSpan(head).IndexOf(boundary);
                int blank = body.AsSpan(head).IndexOf(gap);
                if (next < 0 || blank < 0 || blank > next)
                {
                    break;
                }
                string headers = Encoding.UTF8.GetString(body, head, blank);
                int n = headers.IndexOf("name=\"");
                if (n >= 0)
                {
                    string name = headers.Substring(n + 6, headers.IndexOf('"', n + 6) - n - 6);
                    int from = head + blank + gap.Length;
                    parts[name] = body.AsSpan(from, head + next - 2 - from).ToArray(); // the part ends with CRLF
                }
                start = head + next;
            }
            return parts;
        }

        // A room's end: one line in each player's match list, and the room's results under a key that names it.
        void EndMatches(ulong id, MsgEndRoom end)
        {
            lock (sync)
            {
                string key = Now.ToUnixTimeSeconds() + ":" + string.Join(",", end.players.Select(p => p.Id));
                if (!roomMatches.ContainsKey(key))
                {
                    var room = new List<RetRoomMatchList.RoomMatchData>();
                    room.AddRange(end.players.Select(p => new RetRoomMatchList.RoomMatchData
                    {
                        Id = p.Id, Account = p.Name, NickName = p.UName, Rank = (int)p.Rank, EatNum = (int)p.KillNum, Weight = (int)p.Score, Icon = (int)ProfileOf(p.Id).Icon, PassIcon = ProfileOf(p.Id).PassIcon
                    }));
                    roomMatches[key] = room;
                }
                if (!matches.ContainsKey(id))
                {
                    matches[id] = new List<RetMatchList.MatchData>();
                }
                EndPlayer me = end.UserSelf;
                matches[id].Insert(0, new RetMatchList.MatchData
                {
                    NickName = me.UName ?? string.Empty, Time = (uint)Now.ToUnixTimeSeconds(), Rank = me.Rank, EatNum = me.KillNum, Weight = me.Score, OnlyStr = key, Money = me.Money,
                    LiveTime = Room.LiveSeconds(id),
                    Icon = ProfileOf(id).Icon, PassIcon = ProfileOf(id).PassIcon
                });
            }
        }

        // The card of an account as one reader gets it (MSG_DETAILINFO).
        RetDetailInfo Card(RetDetailInfo card, Account other, Account self)
        {
            Profile p = ProfileOf(other.Id);
            string remark;
            card.Sign = p.Sign;
            card.Icon = p.Icon;
            card.PassIcon = p.PassIcon;
            card.IconBox = p.IconBox;
            card.Position = p.Position;
            Dictionary<string, string> filled = filledInfo.TryGetValue(other.Id, out filled) ? filled : new Dictionary<string, string>();
            card.ShowPos = Arg(filled, "pos") == "1"; // the "show my position" setting, with sex and age (MSG_RETFILLINFO)
            card.Sex = uint.TryParse(Arg(filled, "s"), out uint sex) ? sex : 0;
            card.Age = uint.TryParse(Arg(filled, "n"), out uint age) ? age : 0;
            card.IsForceFollow = p.ForceFollowed ? 1u : 0u;
            card.NewIcon = p.PassIcon; // a photo set as icon (ChangeIconPopPage reads it back as NewIcon), passed at once
            card.OLState = Team.Online(other.Id) ? 1u : 0u; // 0: ENUM_OnlineState.SINGLE_OFFLINE
            card.Money = PurseOf(other.Id).Money;
            List<RetMatchList.MatchData> played = matches.TryGetValue(other.Id, out played) ? played : new List<RetMatchList.MatchData>();
            card.PlayNum = (uint)played.Count;
            card.FirstNum = (uint)played.Count(m => m.Rank == 1);
            card.MaxWeight = played.Select(m => m.Weight).DefaultIfEmpty().Max();
            card.KillNum = (uint)played.Sum(m => m.EatNum);
            card.LoveNum = (uint)Loves(other.Id);
            card.AudienceUrl = p.AudienceUrl;
            card.AudienceTime = p.AudienceTime;
            card.AudienceNum = p.AudienceNum;
            card.BanListNum = (uint)p.Blocked.Count;
            if (self != null && self != other)
            {
                card.Remark = ProfileOf(self.Id).Remarks.TryGetValue(other.Id, out remark) ? remark : string.Empty;
                card.IsBanList = ProfileOf(self.Id).Blocked.ContainsKey(other.Id);
            }
            return card;
        }

        // Great-circle distance in km.
        static double Km(Profile a, Profile b)
        {
            double r = Math.PI / 180, dLat = (b.Lat - a.Lat) * r, dLon = (b.Lon - a.Lon) * r;
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(a.Lat * r) * Math.Cos(b.Lat * r) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * 6371 * Math.Asin(Math.Sqrt(h));
        }

        // The other accounts that reported a position near the one's, nearest first, that also pass the filter.
        List<Account> Near(Account self, Func<Profile, bool> filter)
        {
            Profile me = ProfileOf(self.Id);
            return accounts.Values.Where(a => a != self && ProfileOf(a.Id).Located && filter(ProfileOf(a.Id)) && Km(me, ProfileOf(a.Id)) <= NearKm)
                .OrderBy(a => Km(me, ProfileOf(a.Id))).ToList();
        }

        UsersNearby Nearby(Account self, IEnumerable<Account> found)
        {
            Profile me = ProfileOf(self.Id);
            var near = new UsersNearby { MyLati = me.Lat, MyLongi = me.Lon };
            near.Users.AddRange(found.Select(a => new RetUser
            {
                Id = a.Id, Account = a.Name, Icon = ProfileOf(a.Id).Icon, PassIcon = ProfileOf(a.Id).PassIcon, Level = (int)StandingOf(a.Id).Level,
                Latitude = ProfileOf(a.Id).Lat, Longitude = ProfileOf(a.Id).Lon, RelType = (int)FollowType(self, a)
            }));
            return near;
        }

        // A position from "latitude"/"longitude" (the GPS report, shake and radar); the city is not kept.
        void Locate(Account self, Dictionary<string, string> args)
        {
            Profile p = ProfileOf(self.Id);
            double.TryParse(Arg(args, "latitude"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out p.Lat);
            double.TryParse(Arg(args, "longitude"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out p.Lon);
            p.Located = p.Lat != 0 || p.Lon != 0; // "0|0|0.." is the client's "do not show my position"
        }

        HttpResponse AnswerProfile(int cmd, Dictionary<string, string> args, Account self)
        {
            Account other;
            Photo photo;
            Profile mine = self == null ? null : ProfileOf(self.Id);
            switch (cmd)
            {
                case NetCmd.SER_USER_SIGN:
                    mine.Sign = Arg(args, "s");
                    return Reply(null);
                case NetCmd.MSG_CHANGEICON:
                    photo = photos.FirstOrDefault(x => x.Id == Arg(args, "p") && x.Owner == self.Id);
                    uint.TryParse(Arg(args, "i"), out mine.Icon);
                    mine.PassIcon = photo == null ? string.Empty : photo.Url;
                    return Reply(null);
                case NetCmd.MSG_SET_ICON_BOX:
                    // A frame it owns, or none (0).
                    uint box;
                    uint.TryParse(Arg(args, "id"), out box);
                    if (box != 0 && !StandingOf(self.Id).Frames.Contains(box))
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_WRONG_CODE);
                    }
                    mine.IconBox = box;
                    return Reply(null);
                case NetCmd.MSG_UPDATE_LOCALDESC:
                    mine.Position = Arg(args, "desc");
                    return Reply(null);
                case NetCmd.MSG_UPDATEGPS:
                    Locate(self, args);
                    return Reply(null);
                case NetCmd.MSG_ADD_WATCH:
                    other = Find(args, "t", null);
                    if (other == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    ProfileOf(other.Id).AudienceNum++;
                    return Reply(null);
                case NetCmd.MSG_RETLOVE:
                    other = Find(args, "t", self);
                    if (other == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    var lovers = Commands.Where(c => c.Cmd == NetCmd.MSG_ADDLOVE && c.Player != 0 && Arg(c.Args, "t") == other.Id.ToString() && accounts.ContainsKey(c.Player))
                        .GroupBy(c => c.Player).OrderByDescending(g => g.Count()).ToList();
                    int page, rows;
                    int.TryParse(Arg(args, "p"), out page);
                    int.TryParse(Arg(args, "r"), out rows);
                    rows = Math.Max(rows, 1);
                    var loveList = new RetLoveList { RowCount = lovers.Count, PageNum = (lovers.Count + rows - 1) / rows };
                    loveList.Data.AddRange(lovers.Skip(Math.Max(page - 1, 0) * rows).Take(rows).Select(g => new RetLoveList.LoveUser
                    {
                        Id = g.Key, Account = accounts[g.Key].Name, LoveNum = g.Count(), Sign = ProfileOf(g.Key).Sign, Icon = ProfileOf(g.Key).Icon,
                        PassIcon = ProfileOf(g.Key).PassIcon, RelType = (int)FollowType(other, accounts[g.Key])
                    }));
                    return Reply(loveList);
                case NetCmd.MSG_RET_PHOTO_LIST:
                    other = Find(args, "t", self);
                    if (other == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    var list = new RetPhotoList();
                    list.Data.AddRange(photos.Where(x => x.Owner == other.Id && x.Corps == !args.ContainsKey("t")).Select(x => new RetPhotoList.PhotoInfo
                    {
                        Id = x.Id, UploadUrl = x.Url, Thumb198 = x.Url, State = 1, LaudNum = x.Lauds.Count, ShowNum = x.Views.Count,
                        IsPraise = x.Lauds.Contains(self.Id), IsShow = x.Views.Contains(self.Id)
                    }));
                    return Reply(list);
                case NetCmd.MSG_DEL_PHOTO:
                case NetCmd.MSG_SHOW_PHOTO:
                case NetCmd.MSG_ADD_PHOTO_POINT:
                case NetCmd.MSG_DEL_PHOTO_POINT:
                    photo = photos.FirstOrDefault(x => x.Id == Arg(args, "t"));
                    if (photo == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    if (cmd == NetCmd.MSG_DEL_PHOTO && photo.Owner == self.Id)
                    {
                        photos.Remove(photo);
                    }
                    else if (cmd == NetCmd.MSG_SHOW_PHOTO && photo.Owner != self.Id)
                    {
                        photo.Views.Add(self.Id);
                    }
                    else if (cmd == NetCmd.MSG_ADD_PHOTO_POINT)
                    {
                        photo.Lauds.Add(self.Id);
                    }
                    else if (cmd == NetCmd.MSG_DEL_PHOTO_POINT)
                    {
                        photo.Lauds.Remove(self.Id);
                    }
                    return Reply(null);
                case NetCmd.MSG_MATCHLIST:
                    other = Find(args, "u", self);
                    var matchList = new RetMatchList();
                    List<RetMatchList.MatchData> played;
                    if (other != null && matches.TryGetValue(other.Id, out played))
                    {
                        matchList.Datas.AddRange(played);
                    }
                    return Reply(matchList);
                case NetCmd.MSG_ROOM_MATCH_LIST:
                    var roomList = new RetRoomMatchList();
                    List<RetRoomMatchList.RoomMatchData> results;
                    if (roomMatches.TryGetValue(Arg(args, "s"), out results))
                    {
                        roomList.Datas.AddRange(results);
                    }
                    return Reply(roomList);
            }
            return null;
        }

        // Black list, remarks, subscriptions and finding friends.
        HttpResponse AnswerFinding(int cmd, Dictionary<string, string> args, Account self)
        {
            Account other;
            Profile mine = self == null ? null : ProfileOf(self.Id);
            switch (cmd)
            {
                case NetCmd.MSG_ADD_BANLIST:
                    other = Find(args, "toid", null);
                    if (other != null && other != self)
                    {
                        mine.Blocked[other.Id] = (uint)Now.ToUnixTimeSeconds();
                    }
                    return null; // the watch channel bans the player from the room it watches too, and answers
                case NetCmd.MSG_DEL_BANLIST:
                    other = Find(args, "toid", null);
                    if (other == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    mine.Blocked.Remove(other.Id);
                    return Reply(null);
                case NetCmd.MSG_BANLIST:
                    var black = new RetBlackList();
                    black.players.AddRange(mine.Blocked.Keys.Where(accounts.ContainsKey).Select(id => new RetBlackList.BlackUser
                    {
                        Id = id, Account = accounts[id].Name, Sign = ProfileOf(id).Sign, Icon = ProfileOf(id).Icon, PassIcon = ProfileOf(id).PassIcon, RelType = FollowType(self, accounts[id]),
                        State = OnlineOf(id)
                    }));
                    return Reply(black);
                case NetCmd.MSG_RET_BAN_INFO_LIST:
                    var bans = new RetBanInfoList();
                    bans.Data.AddRange(mine.Blocked.Where(b => accounts.ContainsKey(b.Key)).Select(b => new RetBanInfoList.BanInfoMsg
                    {
                        ToId = b.Key, Account = accounts[b.Key].Name, Time = b.Value, Icon = ProfileOf(b.Key).Icon, PassIcon = ProfileOf(b.Key).PassIcon
                    }));
                    return Reply(bans);
                case NetCmd.MSG_ADD_REMARKS:
                    other = Find(args, "u", null);
                    if (other == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    mine.Remarks[other.Id] = Arg(args, "t");
                    return Reply(null);
                case NetCmd.MSG_RET_REMARKS:
                    var remarks = new RetGetRemarkList();
                    remarks.Remarks.AddRange(mine.Remarks.Where(r => r.Value.Length > 0).Select(r => new RetGetRemarkList.RemarkNode { Id = r.Key, Remark = r.Value }));
                    return Reply(remarks);
                case NetCmd.MSG_SUBSCRIBE_DYNAMIC:
                case NetCmd.MSG_CHECK_SUBSCRIBE:
                    other = Find(args, "toid", null);
                    if (other == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    if (cmd == NetCmd.MSG_CHECK_SUBSCRIBE)
                    {
                        SubType sub;
                        return Reply(mine.Subscribed.TryGetValue(other.Id, out sub) ? sub : new SubType());
                    }
                    uint login, game;
                    uint.TryParse(Arg(args, "login"), out login);
                    uint.TryParse(Arg(args, "game"), out game);
                    mine.Subscribed[other.Id] = new SubType { Login = login, Game = game };
                    return Reply(null);
                case NetCmd.MSG_RET_NEAR_USER_LIST:
                    List<Account> near = Near(self, p => true);
                    int pageNo;
                    int.TryParse(Arg(args, "page"), out pageNo);
                    int pages = Math.Max((near.Count + NearPage - 1) / NearPage, 1);
                    var nearList = new RetFollowList { MyLati = mine.Lat, MyLongi = mine.Lon };
                    nearList.Players.AddRange(near.Skip(pageNo % pages * NearPage).Take(NearPage).Select(a =>
                    {
                        RelationUser user = Relation(self, a);
                        user.Latitude = ProfileOf(a.Id).Lat;
                        user.Longitude = ProfileOf(a.Id).Lon;
                        return user;
                    }));
                    return Reply(nearList);
                case (int)MsgType.GetNearRoom:
                    // The custom rooms whose leaders are near.
                    var rooms = new UsersNearRoom { MyLati = mine.Lat, MyLongi = mine.Lon };
                    rooms.Rooms.AddRange(Near(self, p => true).Where(a => roomOf.ContainsKey(a.Id) && roomOf[a.Id].Data.LeaderId == a.Id).Select(a => new RetRoom
                    {
                        UserId = a.Id, Account = a.Name, Name = roomOf[a.Id].Data.Name, MemNum = CustomRoomSize, NowNum = roomOf[a.Id].Members.Count, Priv = roomOf[a.Id].Data.Priv,
                        RType = roomOf[a.Id].Data.Model, Latitude = ProfileOf(a.Id).Lat, Longitude = ProfileOf(a.Id).Lon
                    }));
                    return Reply(rooms);
                case NetCmd.MSG_RET_LOCATION_USERS:
                    int skip, limit;
                    int.TryParse(Arg(args, "skip"), out skip);
                    int.TryParse(Arg(args, "limit"), out limit);
                    return Reply(Nearby(self, Near(self, p => true).Skip(skip).Take(limit)));
                case NetCmd.MSG_GPSFINDOPEN:
                case NetCmd.MSG_DITUFINDOPEN:
                    Locate(self, args);
                    if (cmd == NetCmd.MSG_DITUFINDOPEN)
                    {
                        mine.Radar = true;
                    }
                    return Reply(null);
                case NetCmd.MSG_GPSUPFINDTIME:
                    mine.Shaken = Now;
                    return Reply(null);
                case NetCmd.MSG_DITUFINDCLOSE:
                    mine.Radar = false;
                    return Reply(null);
                case NetCmd.MSG_GPSFINDFRIEND:
                    // Asked from a shake "time" seconds ago: those who shook near the same moment as this account.
                    int since;
                    int.TryParse(Arg(args, "time"), out since);
                    mine.Shaken = Now.AddSeconds(-since);
                    return Reply(Nearby(self, Near(self, p => p.Shaken != DateTimeOffset.MinValue && (p.Shaken - mine.Shaken).Duration() <= ShakeWindow)));
                case NetCmd.MSG_DITUFINDFRIEND:
                    return Reply(Nearby(self, mine.Radar ? Near(self, p => p.Radar) : new List<Account>()));
                case NetCmd.MSG_GETUSERADDR:
                    // Where a found player is, for playing together: 0 away, 1 free, 2 in a match, 4 in a team (its leader).
                    other = Find(args, "uid", null);
                    TeamUp team = other == null ? null : TeamOf(other.Id);
                    return Reply(other == null || !Team.Online(other.Id) ? new YaoJoinGame()
                        : team != null ? new YaoJoinGame { State = 4, LeaderId = team.Leader }
                        : new YaoJoinGame { State = InMatch(other.Id) ? 2 : 1 });
                case NetCmd.MSG_GET_FORCE_FOLLOW:
                    // The players a new player is offered to follow: those online it does not follow yet.
                    var offered = new RetGetForceFollow();
                    offered.Players.AddRange(accounts.Values.Where(a => a != self && !self.Follows.Contains(a.Id) && Team.Online(a.Id)).Select(a => new RetGetForceFollow.ForceFollowUser
                    {
                        Id = a.Id, Account = a.Name, Icon = ProfileOf(a.Id).Icon, PassIcon = ProfileOf(a.Id).PassIcon, Type = (int)FollowType(self, a)
                    }));
                    return Reply(offered);
                case NetCmd.MSG_BATCH_ADD_FOLLOW:
                    // The ids as the client joins them ('|'); type 1 is the suggested follows' answer.
                    mine.ForceFollowed |= Arg(args, "type") == "1";
                    var batch = new BatchAddFollowRet();
                    foreach (string u in Arg(args, "uids").Split('|'))
                    {
                        ulong id;
                        if (ulong.TryParse(u, out id) && accounts.ContainsKey(id))
                        {
                            Follow(self.Id, id);
                            batch.RetFollow.Add(new BatchAddFollowRet.RetFollowNode { UID = id, RelType = (int)FollowType(self, accounts[id]) });
                        }
                    }
                    return Reply(batch);
                case NetCmd.MSG_GET_BASE_INFO:
                    other = args.ContainsKey("a") ? accounts.Values.FirstOrDefault(a => a.Name == args["a"]) : Find(args, "u", null);
                    if (other == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_NO_PLAYER);
                    }
                    Profile p = ProfileOf(other.Id);
                    return Reply(new RetUserBaseInfo
                    {
                        Id = other.Id, Account = other.Name, Icon = p.Icon, PassIcon = p.PassIcon, Position = p.Position, Level = (int)StandingOf(other.Id).Level,
                        Location = StandingOf(other.Id).Location, RelType = (int)FollowType(self, other)
                    });
                case NetCmd.MSG_INTEREST:
                    // Players this one may like to follow: those who follow it or its follows, most fans first; one
                    // whose reported position is near this one's is of the city type (MINE_CITY), its value the km.
                    var interest = new RetInterestList();
                    Profile here = ProfileOf(self.Id);
                    Func<Account, bool> sameCity = a => here.Located && ProfileOf(a.Id).Located && Km(here, ProfileOf(a.Id)) <= NearKm;
                    interest.Players.AddRange(accounts.Values.Where(a => a != self && !self.Follows.Contains(a.Id) && (self.Fans.Contains(a.Id) || a.Fans.Overlaps(self.Follows) || a.Follows.Overlaps(self.Follows)))
                        .OrderByDescending(a => a.Fans.Count).Take(NearPage).Select(a => new RetInterestList.InterestUser
                        {
                            Id = a.Id, Account = a.Name, Fans = a.Fans.Count, Follows = a.Follows.Count, Level = (int)StandingOf(a.Id).Level, Icon = ProfileOf(a.Id).Icon, PassIcon = ProfileOf(a.Id).PassIcon,
                            Type = sameCity(a) ? (uint)InterestType.MINE_CITY : 0, TypeValue = sameCity(a) ? (int)Math.Round(Km(here, ProfileOf(a.Id))) : 0
                        }));
                    return Reply(interest);
            }
            return null;
        }

        // A page of leave messages (home pages and corps boards) in the reply type of the command that asked.
        HttpResponse Messages(int cmd, int count, IEnumerable<RecentMessage> shown)
        {
            List<RecentMessage> datas = shown.ToList();
            if (cmd == NetCmd.MSG_GET_TOP_MSG)
            {
                var top = new RetGetTopMessages { MsgNum = count };
                top.Datas.AddRange(datas);
                return Reply(top);
            }
            if (cmd == NetCmd.MSG_RET_NEW_MSG)
            {
                var fresh = new RetNewMessages { MsgNum = count };
                fresh.Datas.AddRange(datas);
                return Reply(fresh);
            }
            var recent = new RetRecentMessages { MsgNum = count };
            recent.Datas.AddRange(datas);
            return Reply(recent);
        }

        // A star given to a leave message (home pages and corps boards), or taken back.
        HttpResponse Star(RecentMessage message, ulong who, bool add)
        {
            if (!stars.ContainsKey(message.MId))
            {
                stars[message.MId] = new HashSet<ulong>();
            }
            if (add)
            {
                stars[message.MId].Add(who);
            }
            else
            {
                stars[message.MId].Remove(who);
            }
            return Reply(null);
        }

        HttpResponse AnswerSocial(int cmd, Dictionary<string, string> args, Account self)
        {
            if (self != null && (AnswerProfile(cmd, args, self) ?? AnswerFinding(cmd, args, self)) is HttpResponse answer)
            {
                return answer;
            }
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
                    if (other == self)
                    {
                        self.NewFans = 0;
                    }
                    var fans = new RetFansList();
                    foreach (ulong id in Page(other.Fans, args))
                    {
                        Account fan = accounts[id];
                        fans.players.Add(new RetFansList.FanUser
                        {
                            Id = fan.Id, Account = fan.Name, Level = 1, Fans = fan.Fans.Count, Follows = fan.Follows.Count,
                            RelType = FollowType(other, fan), State = other.Follows.Contains(fan.Id) ? 2u : 0u, MyLati = ProfileOf(fan.Id).Lat, MyLongi = ProfileOf(fan.Id).Lon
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
                    Tell(other.Id, NetCmd.Pushmsg_Message, self);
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
                    return Star(message, self.Id, cmd == NetCmd.MSG_ADD_MES_STAR);
                case NetCmd.MSG_RET_ALL_MYREPLIE:
                case NetCmd.MSG_RET_NEW_REPLY:
                    // Replies to this account's messages by others (LeaveMessagePopPanel, oldest first): "num" < 0 the
                    // page before "mid", > 0 the one after it; the new-reply count is of those not yet listed.
                    if (self == null)
                    {
                        return Error(NetCmd.MSG_ERROR_ERROR_BAD_DEVID);
                    }
                    List<RecentMessage> replies = messages.Where(m => m.UId != self.Id && messages.Any(o => o.MId == m.RMId && o.UId == self.Id)).ToList();
                    Profile mine = ProfileOf(self.Id);
                    if (cmd == NetCmd.MSG_RET_NEW_REPLY)
                    {
                        return Reply(new RetNewMsgRepliesFlag { Num = replies.Count(m => int.Parse(m.MId) > mine.RepliesSeen) });
                    }
                    int at, num;
                    bool after = int.TryParse(Arg(args, "mid"), out at);
                    int.TryParse(Arg(args, "num"), out num);
                    mine.RepliesSeen = replies.Select(m => int.Parse(m.MId)).DefaultIfEmpty(mine.RepliesSeen).Max();
                    var mineReplies = new RetMyMessageReplies { MsgNum = (uint)replies.Count };
                    mineReplies.Datas.AddRange((num > 0 ? replies.Where(m => !after || int.Parse(m.MId) > at).Take(num)
                        : replies.Where(m => !after || int.Parse(m.MId) < at).Reverse().Take(-num).Reverse()).Select(m => Seen(m, self)));
                    return Reply(mineReplies);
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
                    return Messages(cmd, board.Count, shown.Select(m => Seen(m, self)));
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

        // With the other's online state (OnlineOf).
        RelationUser Relation(Account me, Account you)
        {
            return new RelationUser { Id = you.Id, Account = you.Name, Level = 1, RelType = FollowType(me, you), State = OnlineOf(you.Id), Sign = ProfileOf(you.Id).Sign };
        }

        // A player's online state in a list's row: 1 (PlayerGameState.Online) while on the team server, else 0.
        uint OnlineOf(ulong id)
        {
            return (uint)(Team.Online(id) ? PlayerGameState.Online : PlayerGameState.Offline);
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
