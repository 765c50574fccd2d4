// Gifts sent in a room (shop items 141001 and 141002).
public enum GiftType
{
    GIFT_TYPE_ROCKET = 1,
    GIFT_TYPE_PLANE = 2,
}
