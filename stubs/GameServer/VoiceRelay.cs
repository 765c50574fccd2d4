// Stand-in for the game's voice relay: UDP datagrams as MicPhoneCenter writes them (an int32 protocol, then fields,
// little-endian). 1 registers a member (id, room, team[, watched]) and is answered with 1 and the id; 3 deregisters;
// 2 and 7 (voice, live voice: speaker id first) go to the other members of the speaker's room; 8 and 9 mute and
// unmute a speaker for the sender.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public partial class RoomServer
    {
        private class Member
        {
            public IPEndPoint EndPoint;
            public uint Room;
            public readonly HashSet<ulong> Muted = new HashSet<ulong>();
        }

        private UdpClient relay;
        private readonly Dictionary<ulong, Member> members = new Dictionary<ulong, Member>();

        public int RelayPort { get; private set; }

        // Voice datagrams forwarded, in order (protocol, speaker).
        public List<(int Protocol, ulong Speaker)> Relayed
        {
            get { lock (sync) { return new List<(int, ulong)>(relayed); } }
        }

        private readonly List<(int, ulong)> relayed = new List<(int, ulong)>();

        private void StartRelay()
        {
            relay = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            RelayPort = ((IPEndPoint)relay.Client.LocalEndPoint).Port;
            UdpClient r = relay;
            new Thread(() => RelayLoop(r)) { IsBackground = true, Name = "VoiceRelay" }.Start();
        }

        private void RelayLoop(UdpClient r)
        {
            while (true)
            {
                IPEndPoint from = null;
                byte[] data;
                try
                {
                    data = r.Receive(ref from);
                }
                catch (SocketException)
                {
                    // A member gone away (ICMP) ends one receive only.
                    continue;
                }
                catch (Exception e) when (e is ObjectDisposedException || r.Client == null)
                {
                    // Closed (RoomServer.Dispose), also while a receive or a send was under way.
                    return;
                }
                try
                {
                    lock (sync)
                    {
                        Relay(r, from, data);
                    }
                }
                catch (EndOfStreamException)
                {
                }
                catch (Exception e) when (e is ObjectDisposedException || r.Client == null)
                {
                    return;
                }
            }
        }

        private void Relay(UdpClient r, IPEndPoint from, byte[] data)
        {
            var read = new BinaryReader(new MemoryStream(data));
            int protocol = read.ReadInt32();
            ulong id = read.ReadUInt64();
            Member self;
            members.TryGetValue(id, out self);
            switch (protocol)
            {
                case 1:
                    uint room = read.ReadUInt32();
                    if (self == null)
                    {
                        members[id] = self = new Member();
                    }
                    self.EndPoint = from;
                    self.Room = room;
                    byte[] ack = BitConverter.GetBytes(1).Concat(BitConverter.GetBytes(id)).ToArray();
                    r.Send(ack, ack.Length, from);
                    break;
                case 3:
                    members.Remove(id);
                    break;
                case 2:
                case 7:
                    if (self == null)
                    {
                        return;
                    }
                    relayed.Add((protocol, id));
                    foreach (Member m in members.Where(x => x.Key != id && x.Value.Room == self.Room && !x.Value.Muted.Contains(id)).Select(x => x.Value).ToList())
                    {
                        r.Send(data, data.Length, m.EndPoint);
                    }
                    break;
                case 8:
                case 9:
                    ulong speaker = read.ReadUInt64();
                    if (self != null && protocol == 8)
                    {
                        self.Muted.Add(speaker);
                    }
                    else if (self != null)
                    {
                        self.Muted.Remove(speaker);
                    }
                    break;
            }
        }
    }
}
