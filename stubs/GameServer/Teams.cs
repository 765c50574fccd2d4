// Stand-in for the game's team-up and custom room servers: teams, invitations, custom rooms and their start.
using System.Collections.Generic;
using System.IO;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        bool TeamCommand(Account player, int cmd, long room, MemoryStream body)
        {
            return false;
        }

        HttpResponse AnswerTeams(int cmd, Dictionary<string, string> args, Account self)
        {
            return null;
        }
    }
}
