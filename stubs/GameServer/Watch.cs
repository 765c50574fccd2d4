// Stand-in for the game's watch channel: lists of rooms to watch, spectators, barrage, gifts and the voice relay.
using System.Collections.Generic;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        void RoutesWatch()
        {
        }

        HttpResponse AnswerWatch(int cmd, Dictionary<string, string> args, Account self)
        {
            return null;
        }
    }
}
