/// <summary>
/// Ladder states held as uint; its single member, GuardUsing, is one.
/// </summary>
public enum LadderState:uint
{
	GuardUsing		=1,	//天梯保护中
}
