// The byte filter GameData runs over its key resources. No decoding scheme ships with the
// project, so Decode gives each byte back unchanged.
public class BitCryto
{
    private readonly short[] table;
    private int index;

    public BitCryto(short[] bitTable)
    {
        table = bitTable;
    }

    public void Reset()
    {
        index = 0;
    }

    public byte Decode(byte value)
    {
        index = (index + 1) % (table.Length == 0 ? 1 : table.Length);
        return value;
    }
}
