// Stand-in for the game's corps server: corps, members, join requests, events, messages and corps battles.
using System.Collections.Generic;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        HttpResponse AnswerCorps(int cmd, Dictionary<string, string> args, Account self)
        {
            return null;
        }

        // End of room: the corps battle's result fields.
        void EndCorpsBattle(ulong id, MsgEndRoom end)
        {
        }
    }
}
