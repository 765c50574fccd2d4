// Shop item kinds (the shop table's EquipType) as the shop screens and PlayerBase name them.
public enum EquipType
{
    Pet = 2,
    Gun = 3,
    EE_BALL_EFFECT = 4,
    Card = 5,
    EE_BALL_SHENYE = 6,
    EE_BALL_FOOD_EFFECT = 8,
    EE_BALL_TOUWEI = 9,
    TrailBlazerShip = 11,
    EE_BALL_FENLIE = 12,
    EE_BALL_KEY_EFFECT = 14,
}
