/*
 * Chat kinds; None through System are negative, Private onward count from zero.
 */
namespace chatspace
{
	public enum ChatType
	{
		None	= -4,
		Fans	= -3 ,
		Shortcut = -2,
		System	= -1,
		Private	= 0  ,
		TempRoom	,
		TempTeam	,
		Group		,
        MatchTeam,
        ZhanDui      ,//战队
        Radar        ,
	}
}
