// Stand-in for the game server's levels, stars, ladder floors, ranking lists, honors and seasons.
using System.Collections.Generic;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        HttpResponse AnswerProgress(int cmd, Dictionary<string, string> args, Account self)
        {
            return null;
        }
    }
}
