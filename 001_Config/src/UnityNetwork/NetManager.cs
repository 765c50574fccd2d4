// Wire format (the client and the server stand-in use the same):
// HTTP: POST to the URL; the body is usercmd.ReqHttpArgData {Cmd, Args = key/value pairs as strings} serialized by
//   protobuf-net. The reply body is one marker byte followed by a protobuf message: 0 = the reply type the caller
//   asked for, 1 = the error type registered with RegHttpErrorType (usercmd.RetErrorMsg). A reply's Set-Cookie
//   ("name=value") is kept in HttpClient.SelfCookie["Cookie"] with HaveCookie = true and sent as the Cookie header
//   of later requests (httpRequestNoLogin sends none). Bodies travel plain (no key resource ships).
// TCP (room and team servers): frames of [int32 little-endian length of the rest][int32 command][protobuf body].
//   A command carrying MsgType_ChatForward has an int64 little-endian room id between the command and the body.
// UDP (room): one datagram = [int32 little-endian command][protobuf body].
// Messages are decoded on the socket thread; handlers and HTTP callbacks run on the main thread from Update.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityNetwork;

// Global namespace: most callers do not import UnityNetwork.
public class NetManager
{
    /// <summary>
    /// Two independent connections, each with its own socket, generation counter, received-message
    /// queue, HTTP result queue and login flag. The UDP members further down are static, so both
    /// connections share them.
    /// </summary>
    public static readonly NetManager instance = new NetManager();
    public static readonly NetManager instanceTeam = new NetManager();

    // Flags or-ed into a ChatCmd to tell chat messages from team commands on the team connection.
    public const int MsgType_Chat = 0x10000;
    /// <summary>
    /// When this bit is set in a command, Send and ReceiveLoop both grow the header by the 8-byte
    /// room id.
    /// </summary>
    public const int MsgType_ChatForward = 0x20000;

    /// <summary>
    /// Marker byte values; Request rejects any first byte above ErrorMarker as a bad reply.
    /// </summary>
    const byte ReplyMarker = 0;
    const byte ErrorMarker = 1;
    /// <summary>
    /// In seconds. After each successful Send, SendHeartTime becomes now plus HeartInterval times
    /// HaertTimeScale, so a scale of 3 gives 3 seconds.
    /// </summary>
    const float HeartInterval = 1f;

    /// <summary>
    /// Request reads this flag and then sets it back to true. Setting it to false therefore
    /// suppresses the load start and load over callbacks for the next request only.
    /// </summary>
    public bool NeedLoading = true;
    public Action OnHttpMsgLoadStart;
    public Action OnHttpMsgLoadOver;
    public Action<object> OnHttpMsgErrCallBack;
    public Action<string> OnHttpMsgConnectErrCallBack;
    public int ReConnectTimes;
    public float SendHeartTime;
    public int HaertTimeScale = 1;
    public bool LoginOk;

    /// <summary>
    /// Filled by Receive on the socket thread and drained by Dispatch in Update on the main thread.
    /// </summary>
    readonly MessageData messageData = new MessageData();
    /// <summary>
    /// Completions are built on a thread-pool thread by Request and run by Update, so HTTP
    /// callbacks run on the main thread.
    /// </summary>
    readonly ConcurrentQueue<Action> httpResults = new ConcurrentQueue<Action>();
    /// <summary>
    /// Guards socket, connected and generation together, so a stale receive thread cannot mark a
    /// newer connection as connected or lost.
    /// </summary>
    readonly object sync = new object();
    Type httpErrorType;
    Action closeListener;
    Socket socket;
    /// <summary>
    /// Each Connect and each Disconnect increments this value. A receive thread remembers the value
    /// it started with, and once the two differ it stops touching connected and lost and stops
    /// logging.
    /// </summary>
    int generation;
    /// <summary>
    /// Written on the socket thread and read on the main thread without the lock.
    /// </summary>
    volatile bool connected;
    /// <summary>
    /// Set when a live connection drops other than through Disconnect(true). Update turns it into
    /// one closeListener call.
    /// </summary>
    volatile bool lost;

    public MessageData getTcpMessageData
    {
        get { return messageData; }
    }

    public bool isConnected
    {
        get { return connected; }
    }

    public bool isConnectedLoginOK
    {
        get { return connected && LoginOk; }
    }

    #region HTTP
    /// <summary>
    /// Sets the type used to decode marker-1 replies; RetErrorMsg is used when none is set. Request
    /// reads it at call time, so a later registration only affects later requests.
    /// </summary>
    public void RegHttpErrorType(Type type)
    {
        httpErrorType = type;
    }

    /// <summary>
    /// Sends the stored cookie when there is one.
    /// </summary>
    public void httpRequest<T>(string url, int cmd, Action<T> callBack, params object[] keyValues)
    {
        Request(url, cmd, keyValues, true, typeof(T), Done(callBack));
    }

    /// <summary>
    /// The callback gets (reply, default) or (default, error).
    /// </summary>
    public void httpRequest<T, TErr>(string url, int cmd, Action<T, TErr> callBack, params object[] keyValues)
    {
        Request(url, cmd, keyValues, true, typeof(T), Done(callBack));
    }

    /// <summary>
    /// Sends no Cookie header. A Set-Cookie in the reply is still stored, because the result
    /// closure keeps it regardless of withCookie.
    /// </summary>
    public void httpRequestNoLogin<T>(string url, int cmd, Action<T> callBack, params object[] keyValues)
    {
        Request(url, cmd, keyValues, false, typeof(T), Done(callBack));
    }

    public void httpRequestNoLogin<T, TErr>(string url, int cmd, Action<T, TErr> callBack, params object[] keyValues)
    {
        Request(url, cmd, keyValues, false, typeof(T), Done(callBack));
    }

    // One-type form: the callback gets the reply, or the error when it is of that type (ack calls ask for RetErrorMsg).
    static Action<object, object> Done<T>(Action<T> callBack)
    {
        return (msg, err) =>
        {
            // msg ?? err picks whichever one was decoded. If that value is not a T, for example an
            // error when T is the reply type, the callback is skipped, although
            // OnHttpMsgErrCallBack still fires.
            if ((msg ?? err) is T reply && callBack != null)
            {
                callBack(reply);
            }
        };
    }

    static Action<object, object> Done<T, TErr>(Action<T, TErr> callBack)
    {
        // Called even when neither value matches its type, with defaults in place of the
        // mismatched values.
        return (msg, err) => callBack?.Invoke(msg is T m ? m : default(T), err is TErr e ? e : default(TErr));
    }

    /// <summary>
    /// Builds the body on the calling thread, posts it on the thread pool and queues the outcome
    /// for Update. Transport failures and malformed replies never reach done; they reach only
    /// OnHttpMsgConnectErrCallBack.
    /// </summary>
    void Request(string url, int cmd, object[] keyValues, bool withCookie, Type replyType, Action<object, object> done)
    {
        var req = new usercmd.ReqHttpArgData { Cmd = (uint)cmd };
        // Reads the arguments as key/value pairs. A trailing odd element is ignored, so ("a", 1,
        // "b") sends only a=1, and null sends no arguments.
        for (int i = 0; keyValues != null && i + 1 < keyValues.Length; i += 2)
        {
            req.Args.Add(new usercmd.ReqHttpArgData.KeyVal { Key = Text(keyValues[i]), Val = Text(keyValues[i + 1]) });
        }
        byte[] body;
        using (var stream = new MemoryStream())
        {
            ProtoBuf.Serializer.Serialize(stream, req);
            body = stream.ToArray();
        }
        // NeedLoading is captured before the post, so the later load over call matches this
        // request's load start.
        bool loading = NeedLoading;
        NeedLoading = true;
        if (loading && OnHttpMsgLoadStart != null)
        {
            OnHttpMsgLoadStart();
        }
        // The cookie is captured now, so a cookie still arriving in another reply is not used by
        // this request.
        string cookie = withCookie && HttpClient.HaveCookie ? HttpClient.SelfCookie["Cookie"] : null;
        Type errorType = httpErrorType ?? typeof(usercmd.RetErrorMsg);
        Task.Run(async () =>
        {
            Action result;
            try
            {
                var reply = await HttpClient.Post(url, body, cookie);
                // An empty body or an unknown marker throws, and the throw takes the
                // connection-error path with the exception text.
                if (reply.Body.Length == 0 || reply.Body[0] > ErrorMarker)
                {
                    throw new InvalidDataException("bad reply to command " + cmd + " from " + url);
                }
                object msg = null, err = null;
                // Starts after the marker byte.
                using (var stream = new MemoryStream(reply.Body, 1, reply.Body.Length - 1))
                {
                    if (reply.Body[0] == ReplyMarker)
                    {
                        msg = ProtoBuf.Serializer.NonGeneric.Deserialize(replyType, stream);
                    }
                    else
                    {
                        err = ProtoBuf.Serializer.NonGeneric.Deserialize(errorType, stream);
                    }
                }
                // Built off the main thread but run in Update. The cookie is stored before the
                // callbacks, so a request made inside a callback already sends it.
                result = () =>
                {
                    if (reply.Cookie != null)
                    {
                        HttpClient.SelfCookie["Cookie"] = reply.Cookie;
                        HttpClient.HaveCookie = true;
                    }
                    if (err != null && OnHttpMsgErrCallBack != null)
                    {
                        OnHttpMsgErrCallBack(err);
                    }
                    done(msg, err);
                };
            }
            catch (Exception e)
            {
                // No answer at all (refused, unreachable, timed out) gives an empty text; other failures their message.
                bool noAnswer = (e is System.Net.Http.HttpRequestException h && h.StatusCode == null) || e is TaskCanceledException;
                // A failure with no answer at all gives an empty text, for example a refused
                // connection or a timeout.
                string text = noAnswer ? string.Empty : e.Message;
                result = () =>
                {
                    Debug.LogWarning("http " + url + " cmd " + cmd + ": " + e.Message);
                    if (OnHttpMsgConnectErrCallBack != null)
                    {
                        OnHttpMsgConnectErrCallBack(text);
                    }
                };
            }
            httpResults.Enqueue(() =>
            {
                // The load over callback runs before the result, and only when load start was
                // raised for this request.
                if (loading && OnHttpMsgLoadOver != null)
                {
                    OnHttpMsgLoadOver();
                }
                result();
            });
        });
    }

    /// <summary>
    /// Uses the invariant culture, so 1.5 becomes "1.5" whatever the locale; null becomes an empty
    /// string.
    /// </summary>
    static string Text(object value)
    {
        return Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
    }
    #endregion

    #region TCP
    /// <summary>
    /// Returns true once the host resolves and the thread starts, not once the connection is up;
    /// isConnected turns true later on the receive thread. Any earlier socket is closed, and the
    /// generation bump silences its thread.
    /// </summary>
    public bool Connect(string ip, int port)
    {
        IPAddress address = HostAddress(ip);
        if (address == null)
        {
            Debug.LogError("NetManager: unknown host: " + ip);
            return false;
        }
        // NoDelay sends small frames at once instead of batching them.
        var s = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
        int gen;
        lock (sync)
        {
            if (socket != null)
            {
                socket.Close();
            }
            connected = false;
            socket = s;
            gen = ++generation;
        }
        // Connect and Receive both block, so they run on a background thread that does not keep
        // the process alive.
        new Thread(() => ReceiveLoop(s, new IPEndPoint(address, port), gen)) { IsBackground = true, Name = "NetManager " + ip + ":" + port }.Start();
        return true;
    }

    void ReceiveLoop(Socket s, IPEndPoint endPoint, int gen)
    {
        try
        {
            s.Connect(endPoint);
            lock (sync)
            {
                // A Connect or Disconnect call made while s.Connect was blocking has already
                // replaced or closed s, so this thread leaves without touching connected.
                if (gen != generation)
                {
                    return;
                }
                connected = true;
            }
            byte[] buffer = new byte[8192];
            int length = 0;
            while (true)
            {
                if (length == buffer.Length)
                {
                    // Doubling the buffer lets a frame larger than 8192 bytes accumulate in full.
                    Array.Resize(ref buffer, buffer.Length * 2);
                }
                int n = s.Receive(buffer, length, buffer.Length - length, SocketFlags.None);
                if (n <= 0)
                {
                    break;
                }
                length += n;
                int start = 0;
                // Example: with a length field of 10 and no chat-forward bit, the frame needs 14
                // bytes. The command sits at start+4 and the body at start+8 with 6 bytes. With
                // the bit set, the body starts at start+16 with size-12 bytes, and the room id is
                // skipped.
                while (length - start >= 4)
                {
                    int size = BinaryPrimitives.ReadInt32LittleEndian(buffer.AsSpan(start));
                    if (size < 4)
                    {
                        // A length below 4 cannot hold a command. The throw ends the loop through
                        // the catch below.
                        throw new InvalidDataException("bad frame length " + size);
                    }
                    if (length - start - 4 < size)
                    {
                        // The frame is incomplete, so its bytes are kept and more are read.
                        break;
                    }
                    int cmd = BinaryPrimitives.ReadInt32LittleEndian(buffer.AsSpan(start + 4));
                    int head = (cmd & MsgType_ChatForward) != 0 ? 12 : 4;
                    if (size < head)
                    {
                        throw new InvalidDataException("bad frame length " + size);
                    }
                    messageData.Receive(cmd, buffer, start + 4 + head, size - head);
                    start += 4 + size;
                }
                // Moves the unparsed tail to the front so the next Receive appends to it.
                Buffer.BlockCopy(buffer, start, buffer, 0, length - start);
                length -= start;
            }
        }
        catch (Exception e)
        {
            // Old sockets closed by Connect or Disconnect throw here too; only the current
            // generation logs.
            if (gen == generation)
            {
                Debug.LogWarning("NetManager " + endPoint + ": " + e.Message);
            }
        }
        lock (sync)
        {
            // lost is only set when the connection had come up. A failed connect attempt shows
            // only as isConnected staying false, and closeListener is not called.
            if (gen == generation && connected)
            {
                connected = false;
                lost = true;
            }
        }
    }

    /// <summary>
    /// Returns false without sending when not connected. Example: a 20-byte body gives a 28-byte
    /// stream and a length field of 24; with the chat-forward bit it gives 36 bytes and a length
    /// field of 32.
    /// </summary>
    public bool Send(int cmd, object message, ulong roomId = 0)
    {
        Socket s = socket;
        if (!connected || s == null)
        {
            return false;
        }
        using (var stream = new MemoryStream())
        {
            int head = (cmd & MsgType_ChatForward) != 0 ? 16 : 8;
            stream.Write(new byte[head], 0, head);
            ProtoBuf.Serializer.NonGeneric.Serialize(stream, message);
            // GetBuffer returns the backing array, which can be longer than the data, so only
            // stream.Length bytes are sent.
            byte[] frame = stream.GetBuffer();
            BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(0), (int)stream.Length - 4);
            BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(4), cmd);
            if (head == 16)
            {
                BinaryPrimitives.WriteUInt64LittleEndian(frame.AsSpan(8), roomId);
            }
            try
            {
                s.Send(frame, 0, (int)stream.Length, SocketFlags.None);
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                Debug.LogWarning("NetManager send " + cmd + ": " + e.Message);
                // A failed send counts as a lost connection, so closeListener fires on the next
                // Update.
                Disconnect(false);
                return false;
            }
        }
        // Updated only after a successful send.
        SendHeartTime = Time.realtimeSinceStartup + HeartInterval * HaertTimeScale;
        return true;
    }

    // active: the client closes the connection itself, so the close listener is not told.
    public void Disconnect(bool active)
    {
        // Bumping the generation silences the receive thread. LoginOk is cleared on both paths,
        // and the socket is closed outside the lock.
        Socket s;
        lock (sync)
        {
            generation++;
            s = socket;
            socket = null;
            if (!active && connected)
            {
                lost = true;
            }
            connected = false;
            LoginOk = false;
        }
        if (s != null)
        {
            s.Close();
        }
    }

    public void RestSocket()
    {
        // Drops undispatched messages and any pending lost flag, so closeListener does not fire
        // for the connection that was dropped.
        messageData.Clear();
        lost = false;
        LoginOk = false;
    }

    public void listenClose(Action onClose)
    {
        closeListener = onClose;
    }

    /// <summary>
    /// Call this from the main thread every frame. It runs HTTP results first, then TCP messages,
    /// then the close notice. An exception in an HTTP callback is logged and does not stop the
    /// remaining callbacks.
    /// </summary>
    public void Update()
    {
        Action result;
        while (httpResults.TryDequeue(out result))
        {
            try
            {
                result();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        messageData.Dispatch();
        if (lost)
        {
            // Cleared before the listener runs, so a reconnect inside the listener that drops
            // again can set it anew.
            lost = false;
            if (closeListener != null)
            {
                closeListener();
            }
        }
    }

    public void UpdateByTeam()
    {
        Update();
    }

    public void Destory()
    {
        // Also closes the static UDP socket, which both instances share.
        Disconnect(true);
        UdpClose();
    }

    // Drops the room connection, the room UDP and what they had received.
    public static void ClearAll()
    {
        instance.Disconnect(true);
        instance.RestSocket();
        UdpClose();
    }

    // The host given, an IP address or a host name (its first IPv4 address when it has one).
    static IPAddress HostAddress(string host)
    {
        IPAddress address;
        if (IPAddress.TryParse(host, out address))
        {
            return address;
        }
        try
        {
            IPAddress[] all = Dns.GetHostAddresses(host);
            // Prefers an IPv4 address, falls back to the first address of any family, and returns
            // null when there are none or the lookup fails.
            return Array.Find(all, a => a.AddressFamily == AddressFamily.InterNetwork) ?? (all.Length > 0 ? all[0] : null);
        }
        catch (SocketException)
        {
            return null;
        }
    }
    #endregion

    #region UDP
    static readonly MessageData udpMessageData = new MessageData();
    static Socket udp;

    public static MessageData getUdpMessageData
    {
        get { return udpMessageData; }
    }

    /// <summary>
    /// Closes any previous UDP socket first. Connecting a datagram socket fixes its peer, so Send
    /// needs no endpoint and Receive takes only that peer's datagrams. The thread ends when Receive
    /// throws because the socket was closed.
    /// </summary>
    public static void UdpConnect(string ip, int port)
    {
        UdpClose();
        IPAddress address = HostAddress(ip);
        if (address == null)
        {
            Debug.LogError("NetManager: unknown host: " + ip);
            return;
        }
        var s = new Socket(address.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
        s.Connect(new IPEndPoint(address, port));
        udp = s;
        new Thread(() =>
        {
            // 65536 bytes holds any UDP datagram.
            byte[] buffer = new byte[65536];
            try
            {
                while (true)
                {
                    int n = s.Receive(buffer);
                    // Datagrams shorter than the 4-byte command are dropped.
                    if (n >= 4)
                    {
                        udpMessageData.Receive(BinaryPrimitives.ReadInt32LittleEndian(buffer), buffer, 4, n - 4);
                    }
                }
            }
            catch (Exception)
            {
            }
        }) { IsBackground = true, Name = "NetManager udp" }.Start();
    }

    public static void UdpSend(int cmd, object message)
    {
        Socket s = udp;
        // Does nothing before UdpConnect or after UdpClose.
        if (s == null)
        {
            return;
        }
        using (var stream = new MemoryStream())
        {
            stream.Write(new byte[4], 0, 4);
            ProtoBuf.Serializer.NonGeneric.Serialize(stream, message);
            byte[] datagram = stream.GetBuffer();
            BinaryPrimitives.WriteInt32LittleEndian(datagram.AsSpan(0), cmd);
            try
            {
                s.Send(datagram, 0, (int)stream.Length, SocketFlags.None);
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                Debug.LogWarning("NetManager udp send " + cmd + ": " + e.Message);
            }
        }
    }

    /// <summary>
    /// Separate from Update; the caller pumps UDP messages on its own.
    /// </summary>
    public static void UdpUpdate()
    {
        udpMessageData.Dispatch();
    }

    static void UdpClose()
    {
        Socket s = udp;
        udp = null;
        if (s != null)
        {
            s.Close();
        }
        // Also discards UDP messages that were received but not yet dispatched.
        udpMessageData.Clear();
    }
    #endregion
}
