// One row of a rank list, as RankPanel fills it and RankUserUIItem shows it.
public class RankUserInfo : BaseItemData
{
    public ulong ID;
    public bool isSelf;
    public int Sex;
    public uint Icon;
    public string PassIcon;
    public string UserName;
    public uint Rank;
    public uint Add;
    public uint All;
    public int RankChange;
    public uint VipCard;
    public uint VipLevel;
    public uint Level;
    public uint Scores;
    public string Position;
    public string ZDName;
}
