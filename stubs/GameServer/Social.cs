// Stand-in for the game server's relations lists, remarks, black list, leave messages, photos and the player card.
using System.Collections.Generic;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        HttpResponse AnswerSocial(int cmd, Dictionary<string, string> args, Account self)
        {
            return null;
        }
    }
}
