/// <summary>
/// Player activity states as uint values, from Offline at zero to CorpPlaying at nine.
/// </summary>
public enum PlayerGameState:uint
{
	Offline			=0,
	Online			=1,
	FreePlaying		=2,
	Watching		=3,
	Team			=4,
	TeamInv			=5,
	CreateRoom		=6,
	TeamPlaying		=7,
	FlashPlaying	=8,

	CorpPlaying		=9,
}
