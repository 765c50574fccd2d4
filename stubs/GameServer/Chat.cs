// Stand-in for the game's chat server on the team connection: chat rooms, private messages and chat red bags.
using System.IO;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        bool ChatCommand(Account player, int cmd, long room, MemoryStream body)
        {
            return false;
        }
    }
}
