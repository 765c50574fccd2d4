using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using usercmd;
using Xunit;

// Spectating, barrage and loves, in-match voice: the program watches or plays in the stand-in's
// room; the other account is a room player seated by the server, or a raw spectator and voice member of the test.
public class WatchTests
{
    private sealed class Game : IDisposable
    {
        public readonly Harness H = Harness.Lobby();
        public readonly RoomServer Room;

        public Game()
        {
            Room = H.GameServers.Room;
            // As in MatchTests: the team login first.
            Assert.True(Wait(() => (bool)Harness.Get(H.Static("NetManager", "instanceTeam"), "isConnectedLoginOK")));
            H.GameType("LocalDataManager").GetProperty("PlayerName").SetValue(null, "Tester");
        }

        public object Pm
        {
            get { return H.Static("PlayerManager", "instance"); }
        }

        public IList SelfBalls
        {
            get { return (IList)Harness.Get(Pm, "SelfPlayerBalls"); }
        }

        // A free match of the program's account, as the lobby's start button.
        public void Play()
        {
            Harness.Call(H.Static("NetworkUpdater", "instance"), "Login", "Tester");
            Assert.True(Wait(() => H.CurrentPanel() == "PlayerInGame" && SelfBalls.Count == 1));
        }

        public bool Wait(Func<bool> done, double seconds = 10)
        {
            return Harness.Paced(done, seconds);
        }

        public void Dispose()
        {
            Room.Dispose();
            H.GameServers.Dispose();
            H.Dispose();
        }
    }

    // A spectator of the test over the room's wire: logs in with a model 2 seat, sends and keeps what comes.
    private sealed class RawViewer : IDisposable
    {
        private readonly Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        private readonly List<(int Cmd, byte[] Body)> got = new List<(int, byte[])>();

        public RawViewer(RoomServer room, GameServers.Account self, ulong watched)
        {
            RetIntoFRoom seat = room.Admit(self.Id, self.Name, 2, watched);
            socket.Connect(IPAddress.Loopback, room.Port);
            new Thread(Read) { IsBackground = true }.Start();
            Send(NetCmd.MSG_LOGIN, new MsgLogin { key = seat.Key, name = self.Name });
        }

        public void Send(int cmd, object msg)
        {
            var stream = new MemoryStream();
            stream.Write(new byte[8], 0, 8);
            ProtoBuf.Serializer.NonGeneric.Serialize(stream, msg);
            byte[] frame = stream.ToArray();
            BinaryPrimitives.WriteInt32LittleEndian(frame, frame.Length - 4);
            BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(4), cmd);
            socket.Send(frame);
        }

        public List<T> Got<T>(int cmd)
        {
            lock (got)
            {
                return got.Where(g => g.Cmd == cmd).Select(g => ProtoBuf.Serializer.Deserialize<T>(new MemoryStream(g.Body))).ToList();
            }
        }

        private void Read()
        {
            byte[] head = new byte[8];
            try
            {
                using (var stream = new NetworkStream(socket))
                {
                    while (true)
                    {
                        stream.ReadExactly(head, 0, 8);
                        byte[] body = new byte[BinaryPrimitives.ReadInt32LittleEndian(head) - 4];
                        stream.ReadExactly(body, 0, body.Length);
                        lock (got)
                        {
                            got.Add((BinaryPrimitives.ReadInt32LittleEndian(head.AsSpan(4)), body));
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            socket.Close();
        }
    }

    [Fact]
    public void Spectate_FromTheWatchListIntoTheWatchedPlayersView()
    {
        using (Game g = new Game())
        {
            // A plays in the room (seated by the server); the program's account follows A.
            GameServers.Account a = g.H.GameServers.DeviceAccount("a's phone");
            g.H.GameServers.Follow(g.H.Id(), a.Id);
            // The watch screen opened while nobody plays shows no match; left, it opens again below once A plays.
            Harness.Call(g.H.Center, "ChangePanel", g.H.GameEnum("UIPanelType", "GuanZhanPanel"));
            object empty = ((IDictionary)Harness.Get(g.H.Center, "PanelDic"))[g.H.GameEnum("UIPanelType", "GuanZhanPanel")];
            Assert.True(g.Wait(() => ((Component)Harness.Get(empty, "NoDataTween")).gameObject.activeSelf));
            Harness.Call(g.H.Center, "ChangePanel", g.H.GameEnum("UIPanelType", "GameName"));
            g.Room.AutoTick = false;
            g.Room.Start();
            g.Room.Join(a.Id, a.Name);

            // GuanZhanPanel's followed-players tab lists A (its pair of items shows two); the panel as the lobby's
            // watch button opens it, its hot tab's first item shows A, and that item's watch button logs in as a
            // spectator.
            object list = g.H.Ask("RetWatchGetPlayerList", 0ul, string.Empty)[0];
            object watched = ((IList)Harness.Get(list, "PlayerList")).Cast<object>().Single();
            Assert.Equal(a.Id, (ulong)Harness.Get(watched, "UID"));
            Harness.Call(g.H.Center, "ChangePanel", g.H.GameEnum("UIPanelType", "GuanZhanPanel"));
            object panel = ((IDictionary)Harness.Get(g.H.Center, "PanelDic"))[g.H.GameEnum("UIPanelType", "GuanZhanPanel")];
            // It opens afresh on the followed-players tab and asks again: with one of them playing, its pair of match rows
            // stays hidden.
            Assert.True(g.Wait(() => ((GameObject)Harness.Get(panel, "RandomGO")).activeSelf));
            Assert.False(((GameObject)Harness.Get(panel, "ItemVs_1")).activeInHierarchy || ((GameObject)Harness.Get(panel, "ItemVs_2")).activeInHierarchy);
            Harness.Call(panel, "TopClick3", new object[] { null });
            GameObject first = (GameObject)Harness.Get(panel, "item_1");
            Assert.True(g.Wait(() => first.activeSelf));
            Harness.Call(first.GetComponent(g.H.GameType("GuanZhanContentItem")), "GuanZhanHandler", new object[] { null });

            // The viewer's screen with A's ball as its own, where the room has it.
            Assert.True(g.Wait(() => g.H.CurrentPanel() == "ViewerInGame" && g.SelfBalls.Count == 1));
            Assert.Equal("2", g.H.GameServers.Commands.Last(c => c.Cmd == NetCmd.MSG_INTO_F_ROOM).Args["model"]);
            Assert.Equal(a.Id, (ulong)Harness.Get(g.Pm, "SelfPlayerID"));
            Assert.False((bool)Harness.Get(g.Pm, "isRealSelf"));
            Assert.Equal(g.Room.BallIds(a.Id)[0], (uint)g.SelfBalls[0]);
            Func<Vector3> at = () => ((Transform)Harness.Get(((IDictionary)Harness.Get(g.Pm, "BallDic"))[g.SelfBalls[0]], "SelfTF")).localPosition;
            Assert.Equal(RoomServer.SpawnX / 100f, at().x, 2);

            // A moves down (way 90): the spectator's scene moves A's ball the same way.
            g.Room.Steer(a.Id, 90, 100);
            for (int i = 0; i < 10; i++)
            {
                g.Room.Tick();
                Engine.Frame();
                Thread.Sleep(5);
            }
            Assert.True(g.Wait(() => at().y < RoomServer.SpawnY / 100f - 4f));
            Assert.Equal(RoomServer.SpawnX / 100f, at().x, 2);
            // Three loves from the viewer's love button: A's week count of loves reads three (each counted once).
            object danmu = g.H.Static("ViewDanMuPanel", "instance");
            for (int i = 0; i < 3; i++)
            {
                Harness.Call(danmu, "OnPushAddLove");
            }
            Assert.True(g.Wait(() => g.Room.Received.Count(c => c == NetCmd.SER_LOVE) == 3));
            Assert.Equal(3, Harness.Get(g.H.Ask("GetWeekLoveInfo", a.Id)[0], "LoveNum"));
            // The hot tab lists A with its spectator.
            object hot = ((IList)Harness.Get(g.H.Ask("RetWatchGetHotPlayers", 0ul, string.Empty)[0], "PlayerList")).Cast<object>().Single();
            Assert.Equal(1, (int)Harness.Get(hot, "WatchNum"));
            // A founds a corps that the program's account follows: the corps tab lists it with A playing.
            g.H.GameServers.CorpsRequest(a.Id, NetCmd.MSG_CREATE_CORP, "n", "Alpha", "logo", 0);
            ulong cid = g.H.GameServers.CorpOf(a.Id).Id;
            g.H.GameServers.CorpsRequest(g.H.Id(), NetCmd.MSG_ADD_CORP_FANS, "cid", cid);
            object corp = ((IList)Harness.Get(g.H.Ask("RetWatchGetCorpList", 0ul, string.Empty)[0], "CorpList")).Cast<object>().Single();
            Assert.Equal((cid, a.Id), ((ulong)Harness.Get(corp, "CorpId"), ((IList)Harness.Get(corp, "PlayerList")).Cast<ulong>().Single()));
        }
    }

    [Fact]
    public void Barrage_ShownToThePlayerUnlessOffOrBanned_LovesCounted()
    {
        using (Game g = new Game())
        {
            g.Play();
            ulong self = g.H.Id();
            // The in-game panel's barrage part and its love list, as their views give them.
            object danmu = g.H.Static("PlayerDanMuPanel", "instance");
            object loveList = g.H.Static("LateDanMuLoveList", "instante");
            Func<List<string>> shown = () => ((IList)Harness.Get(danmu, "BarrageList")).Cast<GameObject>().Select(o => o.GetComponent<UILabel>().text).ToList();

            // B watches the program's player and sends a barrage: it scrolls over the player's screen.
            GameServers.Account b = g.H.GameServers.DeviceAccount("b's phone");
            using (RawViewer viewer = new RawViewer(g.Room, b, self))
            {
                Assert.True(g.Wait(() => viewer.Got<MsgLoginResult>(NetCmd.MSG_LOGIN_RESULT).Any()));
                Assert.Equal(self, viewer.Got<MsgLoginResult>(NetCmd.MSG_LOGIN_RESULT)[0].id);
                viewer.Send(NetCmd.MSG_BARRAGE_2, new Barrage { Content = "hello" });
                Assert.True(g.Wait(() => shown().Any(t => t.Contains(b.Name + ":") && t.EndsWith("hello"))));

                // With the setting off, one relayed (B hears its own) is not shown.
                PropertyInfo open = g.H.GameType("LocalDataManager").GetProperty("DanMuOpen");
                open.SetValue(null, false);
                viewer.Send(NetCmd.MSG_BARRAGE_2, new Barrage { Content = "unseen" });
                Assert.True(g.Wait(() => viewer.Got<Barrage>(NetCmd.MSG_BARRAGE_2).Any(x => x.Content == "unseen")));
                Engine.Frames(30);
                Assert.DoesNotContain(shown(), t => t.Contains("unseen"));
                open.SetValue(null, true);

                // Loves from B: the player is told (a notice in the barrage), and the room counts them.
                for (int i = 0; i < 3; i++)
                {
                    viewer.Send(NetCmd.SER_LOVE, new GiftInfo { Type = 1, Num = 1 });
                }
                Assert.True(g.Wait(() => shown().Count(t => t.Contains(b.Name)) >= 2));
                Assert.Equal(3, g.Room.LovesTo(self));
                Assert.Equal(3, viewer.Got<Lovers>(NetCmd.SER_LOVE).Last().TotalCnt);
                Assert.True(g.Wait(() => ((IList)Harness.Get(loveList, "lateDanMuLoveList")).Cast<object>().Any(item => (string)Harness.Get(item, "CurrAccount") == b.Name)));

                // The player bans B (the block button's request): B's next barrage reaches no one.
                Assert.Equal(0u, g.H.Code("AddBanList", b.Id));
                Assert.True(g.Room.Banned(self, b.Id));
                viewer.Send(NetCmd.MSG_BARRAGE_2, new Barrage { Content = "banned" });
                viewer.Send(NetCmd.MSG_PLAYERINROOM, new PlayerInRoom());
                Assert.True(g.Wait(() => viewer.Got<PlayerInRoom>(NetCmd.MSG_PLAYERINROOM).Any()));
                Assert.Equal(1, viewer.Got<PlayerInRoom>(NetCmd.MSG_PLAYERINROOM)[0].Player.Single(p => p.UID == self).WNum);
                Engine.Frames(30);
                Assert.DoesNotContain(viewer.Got<Barrage>(NetCmd.MSG_BARRAGE_2), x => x.Content == "banned");
                Assert.DoesNotContain(shown(), t => t.Contains("banned"));
            }
        }
    }

    [Fact]
    public void Voice_MicrophoneSamplesThroughTheRelayBothWays()
    {
        using (Game g = new Game())
        {
            g.Play();
            ulong self = g.H.Id();
            object mic = g.H.Static("MicPhoneCenter", "instance");
            // The room told the relay's address; the program registered there.
            Assert.True(g.Wait(() => Harness.Get(mic, "IP") != null && (bool)Harness.Get(mic, "isRegisted")));

            // B joins the relay as a member of the room, with the game's own stream and codec classes.
            GameServers.Account b = g.H.GameServers.DeviceAccount("b's phone");
            IPEndPoint relay = (IPEndPoint)Harness.Get(mic, "IP");
            using (UdpClient member = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                member.Client.ReceiveTimeout = 5000;
                object write = Activator.CreateInstance(g.H.GameType("P2PWriteStream"));
                Harness.Call(write, "WriteProtocal", 1);
                Harness.Call(write, "WriteULong", b.Id);
                Harness.Call(write, "WriteUInt", (uint)g.Room.Port);
                Harness.Call(write, "WriteUInt", 0u);
                byte[] register = (byte[])Harness.Call(write, "ToArray");
                member.Send(register, register.Length, relay);
                IPEndPoint from = null;
                Assert.Equal(1, BitConverter.ToInt32(member.Receive(ref from), 0));

                object codec = Activator.CreateInstance(g.H.GameType("AudioDecoder"));
                Type info = g.H.GameType("P2PMicInfo");

                // The program's live button: the room turns live on, the microphone goes out as live voice (7).
                object hud = g.H.Static("PlayerInGameUIPanel", "instance");
                Harness.Call(hud, "OnSetLiveHandler", new object[] { null });
                Assert.True(g.Wait(() => (bool)Harness.Get(g.H.Static("UINetData", "Instance"), "IsLiving") && (bool)Harness.Get(mic, "isRecord")));
                Assert.True(g.Room.Playing.Single(p => p.Id == self).Anchor);
                Heard(g, member, codec, 7, self);
                Harness.Call(hud, "OnSetLiveHandler", new object[] { null });
                Assert.True(g.Wait(() => !(bool)Harness.Get(mic, "isRecord")));
                Assert.False(g.Room.Playing.Single(p => p.Id == self).Anchor);
                g.Wait(() => false, 0.3); // the live packets still on their way
                while (member.Available > 0)
                {
                    member.Receive(ref from);
                }

                // The program's turn to speak (granted by the room): voice (2).
                Harness.Call(g.H.Static("NetworkUpdater", "instance"), "ToSpeak", new object[] { null });
                Assert.True(g.Wait(() => (bool)Harness.Get(mic, "isRecord")));
                Assert.Equal(self, (ulong)Harness.Get(mic, "TalkingPlayerID")); // MSG_SPEAK_U
                Heard(g, member, codec, 2, self);
                Assert.Contains(g.Room.Relayed, r => r.Protocol == 2 && r.Speaker == self);

                // B speaks: its packet is decoded into the clip the program plays.
                float[] spoken = Enumerable.Range(0, 400).Select(i => -0.3f + 0.2f * (float)Math.Cos(i / 7.0)).ToArray();
                object outgoing = Activator.CreateInstance(g.H.GameType("P2PWriteStream"));
                Harness.Call(outgoing, "WriteProtocal", 2);
                Harness.Call(outgoing, "WriteData", Activator.CreateInstance(info, b.Id, 0, 0, Harness.Call(codec, "CompressAudioData", spoken)));
                byte[] voice = (byte[])Harness.Call(outgoing, "ToArray");
                member.Send(voice, voice.Length, relay);
                AudioSource aud = (AudioSource)Harness.Get(mic, "aud");
                var played = new float[spoken.Length];
                Assert.True(g.Wait(() => aud.clip != null && aud.clip.GetData(played, 0) && played[0] != 0));
                Assert.True(spoken.Select((x, i) => Math.Abs(x - played[i])).Max() < 1e-4);
            }
        }
    }

    // What the microphone hears reaches the member: packets of the protocol from the speaker, the samples at their
    // offsets as the game's stream, packet and codec classes read them.
    private static void Heard(Game g, UdpClient member, object codec, int protocol, ulong speaker)
    {
        float[] said = Enumerable.Range(0, 800).Select(i => 0.5f + 0.4f * (float)Math.Sin(i / 10.0)).ToArray();
        Microphone.Speak(said);
        var heard = new float[MicPhoneCenterFreq(g) * 2];
        Type info = g.H.GameType("P2PMicInfo"), read = g.H.GameType("P2PReadStream");
        IPEndPoint from = null;
        int packets = 0;
        Stopwatch watch = Stopwatch.StartNew();
        while (heard.Count(x => x != 0) < said.Length && watch.Elapsed.TotalSeconds < 10)
        {
            Engine.Frame();
            while (member.Available > 0)
            {
                object stream = Activator.CreateInstance(read, member.Receive(ref from));
                Assert.Equal(protocol, (int)Harness.Call(stream, "ReadInt"));
                object packet = Activator.CreateInstance(info);
                Harness.Call(packet, "Read", stream);
                Assert.Equal(speaker, (ulong)Harness.Get(packet, "PlayerID"));
                float[] samples = (float[])Harness.Call(codec, "DecompressAudioData", Harness.Get(packet, "Datas"));
                samples.CopyTo(heard, (int)Harness.Get(packet, "Offset"));
                packets++;
            }
            Thread.Sleep(5);
        }
        Assert.True(packets > 1);
        int start = Array.FindIndex(heard, x => x != 0);
        Assert.True(said.Select((x, i) => Math.Abs(x - heard[start + i])).Max() < 1e-4); // 16-bit samples
    }

    private static int MicPhoneCenterFreq(Game g)
    {
        return (int)g.H.Static("MicPhoneCenter", "Freq");
    }
}
