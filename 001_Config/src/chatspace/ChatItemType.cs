namespace chatspace
{
    // The kinds of system chat messages, by the number of their "[sys=n]" prefix. 1-4 follow
    // ChatModule (1 rename, 2 kick, 3 leave, 4 join) and 6 is a red bag, which has no name here;
    // the numbers from 5 on are given in order.
    public enum ChatItemType
    {
        Rename = 1,
        Kick = 2,
        Leave = 3,
        AddUser = 4,
        GiveIn = 5,
        MiniAdvertising = 7,
        BecomeFriendBase = 8,
        BecomeFriendAdd = 9,
        AddNewView = 10,
        NewView = 11,
        ViewGrade = 12,
        Cake = 13,
        SendJYLG = 14,
    }
}
