// Shop item kinds, as the shop table's EquipType numbers that the shop screens switch on.
public enum ShopType
{
    Jin = 2,
    Sign = 3,
    JinIcon = 4,
    HeadShell = 6,
    Shell = 11,
}
