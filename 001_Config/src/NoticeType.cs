// Push notice kinds, compared with a push's NComm.CType (usercmd.PushCtype).
public enum NoticeType
{
    MESSAGE = 3, // PushCtype.LeaveMsg
}
