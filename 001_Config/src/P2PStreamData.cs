/// <summary>
/// P2P二进制流接口
/// </summary>
public interface P2PStreamData
{
    void Write(P2PWriteStream stream);
    void Read(P2PReadStream stream);
}
