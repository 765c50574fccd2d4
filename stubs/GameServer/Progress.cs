// Stand-in for the game server's levels, stars, ladder floors, ranking lists, honors and seasons.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        const int RankSize = 100;

        const uint Guarded = 2;        // FState: a protection card in use, until the next end of room
        const int StartGuardBars = 1;  // a new account's protection cards
        const int SeasonEMoney = 50;   // lollipops a season's end gives for each level reached

        // A player's counters the ranking lists order by (the fans are the account's own, the loves Loves'), level and
        // stars, ladder floors and protection cards, the eat sound chosen, the player level and its experience, past
        // seasons, and a season's reward not yet shown. The stand-in keeps totals only, no history by day, week or
        // month: each period lists the totals and no increase.
        public class Standing
        {
            public uint Level = 1, Stars, Eat, Mvp, Flowers, Medals, Location, PlayerLevel = 1, Exp;
            public uint MaxLevel = 1, MaxStars, Floor = 1, MaxFloor = 1, FState, SoundId;
            public int GuardBar = StartGuardBars;
            public RetCheckSeason Reward;
            public readonly List<RetHonorList.HonorUser> Honors = new List<RetHonorList.HonorUser>();
            public readonly List<uint> Frames = new List<uint>(); // the avatar frames it owns (HonorConfig Circle ids)
        }

        readonly Dictionary<ulong, Standing> standings = new Dictionary<ulong, Standing>();
        uint season = 1;

        // End of room: the first of the room wins (the MVP): a star, a floor up and, on a floor not reached before,
        // that floor's stars from LadderConfig. The last loses a star and, without a protection card in use, a floor.
        void EndProgress(ulong id, MsgEndRoom end)
        {
            Standing s = StandingOf(id);
            lock (standings)
            {
                EndPlayer self = end.UserSelf;
                bool won = self.Rank == 1, lost = end.players.Count > 1 && self.Rank == end.players.Count;
                self.IsMvp = won;
                s.Eat += self.KillNum;
                end.OldLevel = s.Level;
                end.OldScores = s.Stars;
                end.LLevel = new MsgEndRoom.LLevelNode { OldFloor = s.Floor };
                if (won)
                {
                    s.Mvp++;
                    XmlNodeList steps = LadderSteps();
                    s.Floor = Math.Min(s.Floor + 1, (uint)steps.Count);
                    int stars = 1;
                    if (s.Floor > s.MaxFloor)
                    {
                        s.MaxFloor = s.Floor;
                        stars += int.Parse(((XmlElement)steps[(int)s.Floor - 1]).GetAttribute("stars"));
                    }
                    AddStars(s, stars);
                }
                else if (lost)
                {
                    s.Floor = (s.FState & Guarded) != 0 ? s.Floor : Math.Max(1, s.Floor - 1);
                    AddStars(s, -1);
                }
                s.FState &= ~Guarded;
                end.LLevel.Floor = s.Floor;
                end.Level = s.Level;
                end.Scores = s.Stars;
            }
        }

        // Stars over a level's count (LevelConfig's Content) go on into the next level; the level past the table
        // counts its stars without end. A star lost at none drops a level.
        static void AddStars(Standing s, int n)
        {
            int stars = (int)s.Stars + n, count;
            while ((count = StarCount(s.Level)) > 0 && stars > count)
            {
                stars -= count;
                s.Level++;
            }
            if (stars < 0 && s.Level > 1)
            {
                s.Level--;
                stars += StarCount(s.Level);
            }
            s.Stars = (uint)Math.Max(0, stars);
            if (s.Level > s.MaxLevel || s.Level == s.MaxLevel && s.Stars > s.MaxStars)
            {
                s.MaxLevel = s.Level;
                s.MaxStars = s.Stars;
            }
        }

        // Experience earned in the room (a death, a flash end), counted from the start of the current player level;
        // on the highest level it adds up without end.
        SLevelInfo AddExp(ulong id, uint exp)
        {
            Standing s = StandingOf(id);
            lock (standings)
            {
                var info = new SLevelInfo { Exp = (int)exp, OldLevel = (int)s.PlayerLevel, OldExp = (int)s.Exp };
                s.Exp += exp;
                // A level's row of HonorConfig's levelexp holds the exp that fills its bar (PlayerLevelConfig.GetCapacity).
                XmlElement levels = Table("HonorConfig"), bar;
                while ((bar = levels.SelectSingleNode("levelexp/x[@level='" + s.PlayerLevel + "']") as XmlElement) != null
                    && levels.SelectSingleNode("levelexp/x[@level='" + (s.PlayerLevel + 1) + "']") != null && s.Exp >= uint.Parse(bar.GetAttribute("exp")))
                {
                    s.Exp -= uint.Parse(bar.GetAttribute("exp"));
                    s.PlayerLevel++;
                }
                info.NewLevel = (int)s.PlayerLevel;
                info.NewExp = (int)s.Exp;
                return info;
            }
        }

        static int StarCount(uint level)
        {
            XmlElement row = Table("LevelConfig").SelectSingleNode("x[@Id='" + level + "']") as XmlElement;
            return row == null ? 0 : int.Parse(row.GetAttribute("Content"));
        }

        // The season's steps of LadderConfig, floor 1 first (the last season of the table once the seasons go past it).
        XmlNodeList LadderSteps()
        {
            XmlElement table = Table("LadderConfig");
            XmlNode rows = table.SelectSingleNode("x[@season='" + season + "']") ?? table.SelectSingleNode("x[last()]");
            return rows.SelectNodes("y");
        }

        // A season's end: each account's reward by the level reached (lollipops, and HonorConfig's medal and frame of
        // that level where it has them; the frame becomes one of its own), shown at the next login; the new season
        // starts a level lower, on floor 1. Each corps keeps its cups, level and rank of the season (Corps.cs).
        public void EndSeason()
        {
            lock (sync)
            {
                XmlElement honors = Table("HonorConfig");
                List<Account> ranked = Ranked(a => ((ulong)StandingOf(a.Id).Level << 32) | StandingOf(a.Id).Stars);
                foreach (Account a in accounts.Values)
                {
                    Standing s = StandingOf(a.Id);
                    lock (standings)
                    {
                        var r = new RetCheckSeason { OldSeason = (int)season, OldLevel = (int)s.Level, OldScores = (int)s.Stars, NewLevel = (int)Math.Max(1, s.Level - 1), EMoney = SeasonEMoney * (int)s.Level };
                        r.Medal = honors.SelectSingleNode("Honor/x[@Id='" + s.Level + "']") == null ? 0 : r.OldLevel;
                        r.IconBox = honors.SelectSingleNode("Circle/x[@Id='" + s.Level + "']") == null ? 0 : r.OldLevel;
                        s.Honors.Add(new RetHonorList.HonorUser { Season = season, Level = s.Level, Scores = s.Stars, Medal = (uint)r.Medal, Rank = (uint)ranked.IndexOf(a) + 1 });
                        s.Medals += r.Medal > 0 ? 1u : 0;
                        if (r.IconBox > 0 && !s.Frames.Contains((uint)r.IconBox))
                        {
                            s.Frames.Add((uint)r.IconBox);
                        }
                        PurseOf(a.Id).EMoney += (uint)r.EMoney;
                        s.Reward = r;
                        s.Level = (uint)r.NewLevel;
                        s.Stars = 0;
                        s.Floor = s.MaxFloor = 1;
                        s.FState = 0;
                    }
                }
                CorpsSeasonEnd(season);
                season++;
            }
        }

        // The login reply's season reward, once.
        RetLoginMsg.SReward SeasonReward(ulong id)
        {
            RetCheckSeason r = TakeReward(id);
            return r == null ? null : new RetLoginMsg.SReward
            {
                OldSeason = r.OldSeason, OldLevel = r.OldLevel, OldScores = r.OldScores, NewLevel = r.NewLevel, NewScores = r.NewScores,
                EMoney = r.EMoney, Medal = r.Medal, IconBox = r.IconBox
            };
        }

        RetCheckSeason TakeReward(ulong id)
        {
            Standing s = StandingOf(id);
            lock (standings)
            {
                RetCheckSeason r = s.Reward;
                s.Reward = null;
                return r;
            }
        }

        // The player's card: level and stars, counters, floors, the season and the frames owned.
        RetDetailInfo Progressed(RetDetailInfo card)
        {
            Standing s = StandingOf(card.Id);
            card.Level = s.Level;
            card.Scores = s.Stars;
            card.MaxLevel = s.MaxLevel;
            card.MaxScores = s.MaxStars;
            card.EatNum = s.Eat;
            card.MvpNum = s.Mvp;
            card.Floor = s.Floor;
            card.MaxFloor = s.MaxFloor;
            card.FState = s.FState;
            card.SeasonId = season;
            card.IBoxList.AddRange(s.Frames);
            return card;
        }

        RLadderInfo LadderInfo(Account a)
        {
            Standing s = StandingOf(a.Id);
            Profile p = ProfileOf(a.Id);
            return new RLadderInfo
            {
                Id = a.Id, Account = a.Name, Icon = p.Icon, PassIcon = p.PassIcon, Floor = s.Floor, MaxFloor = s.MaxFloor, FState = s.FState,
                GuardBar = s.GuardBar, Level = s.Level, Scores = s.Stars
            };
        }

        public Standing StandingOf(ulong id)
        {
            return Of(standings, id, standings);
        }

        // The accounts by a counter, the highest first (ties by id), in the region asked for (0: all).
        List<Account> Ranked(Func<Account, ulong> by, uint location = 0)
        {
            return accounts.Values.Where(a => location == 0 || StandingOf(a.Id).Location == location)
                .OrderByDescending(by).ThenBy(a => a.Id).Take(RankSize).ToList();
        }

        HttpResponse AnswerProgress(int cmd, Dictionary<string, string> args, Account self)
        {
            uint location;
            uint.TryParse(Arg(args, "location"), out location);
            switch (cmd)
            {
                case NetCmd.MSG_EATNUMRANKLIST:
                    var eat = new RetEatNumRankList();
                    eat.Players.AddRange(Ranked(a => StandingOf(a.Id).Eat).Select(a => new RetEatNumRankList.EatUser { Id = a.Id, Account = a.Name, AllEatNum = StandingOf(a.Id).Eat }));
                    return Reply(eat);
                case NetCmd.MSG_FANSNUMRANKLIST:
                    var fans = new RetFansNumRankList();
                    fans.Players.AddRange(Ranked(a => (ulong)a.Fans.Count).Select(a => new RetFansNumRankList.FansUser { Id = a.Id, Account = a.Name, AllFanNum = (uint)a.Fans.Count }));
                    return Reply(fans);
                case NetCmd.MSG_MVPNUMRANKLIST:
                    var mvp = new RetMvpNumRankList();
                    mvp.Players.AddRange(Ranked(a => StandingOf(a.Id).Mvp).Select(a => new RetMvpNumRankList.MvpUser { Id = a.Id, Account = a.Name, AllMvpNum = StandingOf(a.Id).Mvp }));
                    return Reply(mvp);
                case NetCmd.MSG_FLOWERNUM_RANKLIST:
                    var flowers = new RetFlowersRankList();
                    flowers.Players.AddRange(Ranked(a => StandingOf(a.Id).Flowers).Select(a => new RetFlowersRankList.FlowerUser { Id = a.Id, Account = a.Name, AllFlowers = StandingOf(a.Id).Flowers }));
                    return Reply(flowers);
                case NetCmd.MSG_RET_GAMELEVEL_LIST:
                    var levels = new RetGLevelRankList();
                    levels.Players.AddRange(Ranked(a => ((ulong)StandingOf(a.Id).Level << 32) | StandingOf(a.Id).Stars, location).Select(a => new RetGLevelRankList.LevelUser
                    {
                        Id = a.Id, Account = a.Name, Level = StandingOf(a.Id).Level, Stars = StandingOf(a.Id).Stars, Location = StandingOf(a.Id).Location
                    }));
                    return Reply(levels);
                case NetCmd.MSG_GETLOVENUMRANKLIST:
                    var love = new RetLoveNumRankList();
                    love.Players.AddRange(Ranked(a => (ulong)Loves(a.Id), location).Select(a => new RetLoveNumRankList.LoveUser { Id = a.Id, Account = a.Name, AllLoveNum = (uint)Loves(a.Id), Location = StandingOf(a.Id).Location }));
                    return Reply(love);
                case NetCmd.MSG_RET_MEDAL_RANKLIST:
                    var medals = new RetMedalRankList();
                    medals.Users.AddRange(Ranked(a => StandingOf(a.Id).Medals).Select(a => new RetMedalRankList.MRankUser { Id = a.Id, Account = a.Name, Medals = StandingOf(a.Id).Medals }));
                    return Reply(medals);
            }
            if (self == null)
            {
                return null;
            }
            Standing mine = StandingOf(self.Id);
            switch (cmd)
            {
                case NetCmd.MSG_RET_LADDER_INFO:
                    var ladder = new RetLadderInfoList();
                    ladder.Users.AddRange(Arg(args, "u").Split(',').Select(u => Find(new Dictionary<string, string> { { "u", u } }, "u", self)).Where(a => a != null).Select(LadderInfo));
                    return Reply(ladder);
                case NetCmd.MSG_USE_GUARDBAR:
                    lock (standings)
                    {
                        if (mine.GuardBar <= 0 || (mine.FState & Guarded) != 0)
                        {
                            return Error(NetCmd.MSG_ERROR_ERROR_WRONG_CODE);
                        }
                        mine.GuardBar--;
                        mine.FState |= Guarded;
                    }
                    return Reply(new RetErrorMsg());
                case NetCmd.MSG_RET_FRIEND_ID:
                    var friends = new RetFriendIdList();
                    friends.Players.AddRange(self.Follows.Where(self.Fans.Contains));
                    return Reply(friends);
                case NetCmd.MSG_RET_CHECK_SEASON:
                    return Reply(TakeReward(self.Id));
                case NetCmd.MSG_RET_DRESSUP_RANKLIST:
                    Account other = Find(args, "u", self);
                    var honors = new RetHonorList();
                    if (other != null)
                    {
                        honors.Honors.AddRange(StandingOf(other.Id).Honors);
                    }
                    return Reply(honors);
                case NetCmd.MSG_REQ_SOUNDID:
                    uint.TryParse(Arg(args, "sid"), out mine.SoundId);
                    return Reply(new RetErrorMsg());
            }
            return null;
        }
    }
}
