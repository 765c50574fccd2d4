// Stand-in for the game server's match start: MSG_INTO_F_ROOM sends the player to the room server with a key.
using System.Collections.Generic;
using usercmd;

namespace GameServer
{
    public partial class GameServers
    {
        // The room of the free and flash matches (model 0 and 5); it starts with the first player sent to it.
        public readonly RoomServer Room = new RoomServer();

        HttpResponse AnswerRoom(int cmd, Dictionary<string, string> args, Account self)
        {
            if (cmd != NetCmd.MSG_INTO_F_ROOM)
            {
                return null;
            }
            if (self == null)
            {
                return Error(NetCmd.MSG_ERROR_ERROR_BAD_DEVID);
            }
            if (Room.Port == 0)
            {
                Room.Start();
            }
            int model;
            int.TryParse(Arg(args, "model"), out model);
            return Reply(Room.Admit(self.Id, self.Name, model));
        }
    }
}
