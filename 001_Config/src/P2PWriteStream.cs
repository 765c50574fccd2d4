/*
 * Wraps a BinaryWriter over a memory buffer. ToArray flushes and copies the bytes written so far,
 * and the stream can still be written to afterwards.
 */
using System;
using System.IO;

// Builds a voice-relay datagram: a protocol number, then little-endian fields.
public class P2PWriteStream
{
    private readonly MemoryStream stream = new MemoryStream();
    private readonly BinaryWriter writer;

    public P2PWriteStream()
    {
        writer = new BinaryWriter(stream);
    }

    public void WriteProtocal(int protocol) { writer.Write(protocol); }
    public void WriteInt(int value) { writer.Write(value); }
    public void WriteUInt(uint value) { writer.Write(value); }
    public void WriteULong(ulong value) { writer.Write(value); }

    // A length-prefixed byte block.
    public void WriteBytes(byte[] data)
    {
        // Null is written as length 0, which P2PReadStream.ReadBytes reads back as an empty array.
        data = data ?? new byte[0];
        writer.Write(data.Length);
        writer.Write(data);
    }

    public void WriteData(P2PStreamData data)
    {
        data.Write(this);
    }

    public byte[] ToArray()
    {
        writer.Flush();
        return stream.ToArray();
    }
}
