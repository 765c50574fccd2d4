// Stand-in for the game server's daily and event commands: sign-in, red bags, notices, recall, surveys, reports.
using System.Collections.Generic;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        HttpResponse AnswerEvents(int cmd, Dictionary<string, string> args, Account self)
        {
            return null;
        }
    }
}
