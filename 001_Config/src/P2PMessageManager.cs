/*
 * The UDP client is created on the first send, bound to any free local port. From then on a
 * receive is always pending: each completed receive starts the next one before its data is
 * handled. Receive callbacks run off the main thread, so dispatching goes through Loom. An
 * exception from EndReceive stops receiving for good, because no new BeginReceive is started and
 * later sends reuse the same client.
 */
using System;
using System.Net;
using System.Net.Sockets;

// Sends voice datagrams to the relay over UDP and hands what comes back to MicPhoneCenter on the
// main thread: protocol 1 acknowledges a registration, 2 carries voice, 7 live audio.
public class P2PMessageManager
{
    private UdpClient client;

    public void SendMessage(P2PWriteStream stream, IPEndPoint endPoint)
    {
        if (endPoint == null)
        {
            return;
        }
        if (client == null)
        {
            client = new UdpClient(0);
            client.BeginReceive(OnReceive, null);
        }
        byte[] data = stream.ToArray();
        client.Send(data, data.Length, endPoint);
    }

    private void OnReceive(IAsyncResult result)
    {
        byte[] data;
        try
        {
            IPEndPoint from = null;
            data = client.EndReceive(result, ref from);
            client.BeginReceive(OnReceive, null);
        }
        catch (Exception ex)
        {
            Debuger.Log("P2P receive stopped: " + ex.Message);
            return;
        }
        Loom.QueueOnMainThread(() => Dispatch(new P2PReadStream(data)));
    }

    private void Dispatch(P2PReadStream stream)
    {
        // Unknown protocol numbers are ignored; each handler starts reading at the position just
        // after the number.
        int protocol = stream.ReadInt();
        P2PMicInfo info;
        switch (protocol)
        {
            case 1:
                MicPhoneCenter.instance.OnRegisterMic(stream);
                break;
            case 2:
                info = new P2PMicInfo();
                info.Read(stream);
                MicPhoneCenter.instance.ReceiveMic(info);
                break;
            case 7:
                info = new P2PMicInfo();
                info.Read(stream);
                MicPhoneCenter.instance.ReceiveLiveMic(info);
                break;
        }
    }
}
