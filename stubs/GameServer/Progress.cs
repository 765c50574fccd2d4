// Stand-in for the game server's levels, stars, ladder floors, ranking lists, honors and seasons.
using System;
using System.Collections.Generic;
using System.Linq;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        const int RankSize = 100;

        // A player's counters the ranking lists order by (the fans are the account's own). The stand-in keeps
        // totals only, no history by day, week or month: each period lists the totals and no increase.
        public class Standing
        {
            public uint Level = 1, Stars, Eat, Mvp, Flowers, Love, Medals, Location;
        }

        readonly Dictionary<ulong, Standing> standings = new Dictionary<ulong, Standing>();

        // End of room: stars and level from the result.
        void EndProgress(ulong id, MsgEndRoom end)
        {
        }

        public Standing StandingOf(ulong id)
        {
            lock (sync)
            {
                Standing s;
                if (!standings.TryGetValue(id, out s))
                {
                    standings[id] = s = new Standing();
                }
                return s;
            }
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
                    love.Players.AddRange(Ranked(a => StandingOf(a.Id).Love, location).Select(a => new RetLoveNumRankList.LoveUser { Id = a.Id, Account = a.Name, AllLoveNum = StandingOf(a.Id).Love, Location = StandingOf(a.Id).Location }));
                    return Reply(love);
                case NetCmd.MSG_RET_MEDAL_RANKLIST:
                    var medals = new RetMedalRankList();
                    medals.Users.AddRange(Ranked(a => StandingOf(a.Id).Medals).Select(a => new RetMedalRankList.MRankUser { Id = a.Id, Account = a.Name, Medals = StandingOf(a.Id).Medals }));
                    return Reply(medals);
            }
            return null;
        }
    }
}
