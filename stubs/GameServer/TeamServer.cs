// Stand-in for the game's team server (TCP): admits a player whose key is a login session, answers heartbeats, pushes to a logged-in player.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using usercmd;

namespace GameServer
{
    // Frames as NetManager.cs documents them: [int32 LE length][int32 command][int64 room id if chat-forward][protobuf].
    public class TeamServer
    {
        readonly Func<string, GameServers.Account> session;
        readonly List<string> logins = new List<string>();
        readonly Dictionary<ulong, NetworkStream> players = new Dictionary<ulong, NetworkStream>();
        TcpListener listener;

        // What the game server answers beyond login and heartbeat (chat, teams, ...): the first that takes the
        // command (player, command, chat room id or 0, body) returns true. They also see each login, after its reply.
        public readonly List<Func<GameServers.Account, int, long, MemoryStream, bool>> Handlers = new List<Func<GameServers.Account, int, long, MemoryStream, bool>>();
        int heartBeats;

        public TeamServer(Func<string, GameServers.Account> session)
        {
            this.session = session;
        }

        public string Address { get; private set; }

        // Names of the players logged in, in order.
        public List<string> Logins
        {
            get { lock (logins) { return new List<string>(logins); } }
        }

        public bool Online(ulong id)
        {
            lock (players) { return players.ContainsKey(id); }
        }

        public int HeartBeats
        {
            get { return heartBeats; }
        }

        // Sends to the player's team connection, if logged in (a chat-forward command with its chat room id);
        // false when not sent.
        public bool Push(ulong id, int cmd, object msg, long room = 0)
        {
            NetworkStream stream;
            lock (players) { players.TryGetValue(id, out stream); }
            if (stream != null)
            {
                try
                {
                    Send(stream, cmd, msg, room);
                    return true;
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                {
                }
            }
            return false;
        }

        // Closes the player's team connection, as a server restart would.
        public void Drop(ulong id)
        {
            NetworkStream stream;
            lock (players) { players.TryGetValue(id, out stream); }
            if (stream != null)
            {
                stream.Close();
            }
        }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Address = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            TcpListener l = listener;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        Socket client = l.AcceptSocket();
                        new Thread(() => Serve(client)) { IsBackground = true, Name = "team client" }.Start();
                    }
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    // stopped, also before the first accept
                }
            }) { IsBackground = true, Name = "team server" }.Start();
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Stop();
                listener = null;
            }
        }

        void Serve(Socket client)
        {
            using (client)
            using (var stream = new NetworkStream(client, true))
            {
                GameServers.Account player = null;
                byte[] head = new byte[8];
                try
                {
                    while (true)
                    {
                        stream.ReadExactly(head, 0, 8);
                        int size = BinaryPrimitives.ReadInt32LittleEndian(head);
                        int cmd = BinaryPrimitives.ReadInt32LittleEndian(head.AsSpan(4));
                        byte[] body = new byte[size - 4];
                        stream.ReadExactly(body, 0, body.Length);
                        int skip = (cmd & NetManager.MsgType_ChatForward) != 0 ? 8 : 0;
                        var msg = new MemoryStream(body, skip, body.Length - skip);
                        if (cmd == NetCmd.MSG_TEAM_LOGIN)
                        {
                            player = session(ProtoBuf.Serializer.Deserialize<ReqTeamLogin>(msg).Key);
                            if (player == null)
                            {
                                return;
                            }
                            lock (logins) { logins.Add(player.Name); }
                            lock (players) { players[player.Id] = stream; }
                            Send(stream, cmd, new RetTeamLogin());
                            Handlers.Any(h => h(player, cmd, 0, msg));
                        }
                        else if (cmd == (int)TeamCmd.HeartBeat && player != null)
                        {
                            Interlocked.Increment(ref heartBeats);
                            Send(stream, cmd, new ReqHeartBeat());
                        }
                        else if (player != null)
                        {
                            long room = skip == 8 ? BinaryPrimitives.ReadInt64LittleEndian(body) : 0;
                            Handlers.Any(h => h(player, cmd, room, msg));
                        }
                    }
                }
                catch (Exception e)
                {
                    if (!(e is IOException || e is EndOfStreamException || e is SocketException || e is ObjectDisposedException))
                    {
                        Console.Error.WriteLine("[team] " + e);
                    }
                }
                lock (players)
                {
                    NetworkStream current;
                    if (player != null && players.TryGetValue(player.Id, out current) && current == stream)
                    {
                        players.Remove(player.Id);
                    }
                }
            }
        }

        static void Send(Stream stream, int cmd, object msg, long room = 0)
        {
            var frame = new MemoryStream();
            int head = (cmd & NetManager.MsgType_ChatForward) != 0 ? 16 : 8;
            frame.Write(new byte[head], 0, head);
            ProtoBuf.Serializer.NonGeneric.Serialize(frame, msg);
            byte[] bytes = frame.ToArray();
            BinaryPrimitives.WriteInt32LittleEndian(bytes, bytes.Length - 4);
            BinaryPrimitives.WriteInt32LittleEndian(bytes.AsSpan(4), cmd);
            if (head == 16)
            {
                BinaryPrimitives.WriteInt64LittleEndian(bytes.AsSpan(8), room);
            }
            lock (stream)
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
