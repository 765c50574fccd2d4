// One packet of compressed voice: who speaks, its position in the recording and the data.
public class P2PMicInfo : P2PStreamData
{
    public ulong PlayerID;
    public int Index;
    public int Offset;
    public byte[] Datas;

    /// <summary>
    /// Empty constructor for received packets, which Read then fills.
    /// </summary>
    public P2PMicInfo()
    {
    }

    public P2PMicInfo(ulong playerID, int index, int offset, byte[] datas)
    {
        PlayerID = playerID;
        Index = index;
        Offset = offset;
        Datas = datas;
    }

    /// <summary>
    /// The field order must match Read: id, index, offset, then the length-prefixed data.
    /// </summary>
    public void Write(P2PWriteStream stream)
    {
        stream.WriteULong(PlayerID);
        stream.WriteInt(Index);
        stream.WriteInt(Offset);
        stream.WriteBytes(Datas);
    }

    public void Read(P2PReadStream stream)
    {
        PlayerID = stream.ReadULong();
        Index = stream.ReadInt();
        Offset = stream.ReadInt();
        Datas = stream.ReadBytes();
    }
}
