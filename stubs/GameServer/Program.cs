// Stand-in for the game's servers run as a program of their own: the resource server and the game's servers on
// loopback, keeping their state in memory until stopped, and the operators' actions read from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using usercmd;

namespace GameServer
{
    public static class Program
    {
        public const int ResourcePort = 18081; // where the Player's --servers finds the resource server

        public const string Usage = @"[server] operator lines, one a line (PLAYER is an account's id, as in guest10001):
  notice NAME TEXT                  adds a pop notice (NAME one word) to the served notice file
  system VERSION TEXT               the text of system notice VERSION (shown in the system chat)
  send marquee|chat ID VERSION SECONDS
                                    sends notice ID to every player: a marquee of the notice file's third notice for
                                    SECONDS, or system notice VERSION in the system chat
  stop marquee|chat ID              withdraws notice ID
  lapsed PLAYER                     the player has been away long enough to be called back by friends
  joined PLAYER YYYY-MM-DD          the first day of the player's sign-in calendar
  drop PLAYER                       closes the player's match connection, as a network fault would
  season                            ends the season: each player's reward shows at its next login, each corps'
                                    cups, level and rank go into its honours";

        public static int Main(string[] args)
        {
            Server server = new Server();
            ResourceRoutes res = new ResourceRoutes(server, Path.Combine(AppContext.BaseDirectory, "res"));
            server.Start(ResourcePort);
            GameServers game = new GameServers();
            game.Start();
            Console.WriteLine("[server] resource server " + res.Url + ", game servers on port " + GameServers.Port + ", team server " + game.Team.Address);
            var stopped = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stopped.Set();
            };
            // At the end of the input the servers run on until stopped.
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    Operate(game, line);
                }
            });
            reader.IsBackground = true;
            reader.Start();
            stopped.Wait();
            server.Stop();
            game.Dispose();
            Console.WriteLine("[server] stopped");
            return 0;
        }

        // Carries out one operator line; a line it cannot read prints the list.
        static void Operate(GameServers game, string line)
        {
            string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
            {
                return;
            }
            Console.WriteLine("[server] > " + string.Join(" ", w));
            string rest = w.Length > 2 ? string.Join(" ", w, 2, w.Length - 2) : string.Empty;
            ulong id, notice;
            int version;
            double seconds;
            DateTime day;
            NoticeShowType type = w.Length > 1 && w[1] == "chat" ? NoticeShowType.ShowInChatNotice : NoticeShowType.ShowInSeverNotice;
            bool typed = w.Length > 1 && (w[1] == "chat" || w[1] == "marquee");
            if (w[0] == "notice" && w.Length > 2)
            {
                game.AddNotice(w[1], rest);
            }
            else if (w[0] == "system" && w.Length > 2 && int.TryParse(w[1], out version))
            {
                game.AddSystemNotice(version, rest);
            }
            else if (w[0] == "send" && w.Length == 5 && typed && ulong.TryParse(w[2], out notice) && int.TryParse(w[3], out version)
                && double.TryParse(w[4], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                game.SendNotice(type, notice, version, seconds);
            }
            else if (w[0] == "stop" && w.Length == 3 && typed && ulong.TryParse(w[2], out notice))
            {
                game.StopNotice(type, notice);
            }
            else if (w[0] == "lapsed" && w.Length == 2 && ulong.TryParse(w[1], out id))
            {
                game.Lapsed(id);
            }
            else if (w[0] == "joined" && w.Length == 3 && ulong.TryParse(w[1], out id)
                && DateTime.TryParseExact(w[2], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
            {
                game.Joined(id, day);
            }
            else if (w[0] == "drop" && w.Length == 2 && ulong.TryParse(w[1], out id))
            {
                game.Room.Drop(id);
            }
            else if (w[0] == "season" && w.Length == 1)
            {
                game.EndSeason();
            }
            else
            {
                Console.WriteLine(Usage);
            }
        }
    }
}
