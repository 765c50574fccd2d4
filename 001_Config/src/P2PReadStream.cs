using System.IO;

// Reads a voice-relay datagram written as P2PWriteStream writes it.
public class P2PReadStream
{
    private readonly BinaryReader reader;

    public P2PReadStream(byte[] data)
    {
        reader = new BinaryReader(new MemoryStream(data));
    }

    public int ReadInt() { return reader.ReadInt32(); }
    public ulong ReadULong() { return reader.ReadUInt64(); }

    public byte[] ReadBytes()
    {
        return reader.ReadBytes(reader.ReadInt32());
    }
}
