/// <summary>
/// Six kinds of control, numbered from zero in declaration order.
/// </summary>
public enum ControlType{
	controlBase,
	controlFood,
	controlPlayer,
	controlPlayerNpc,
	controlProtect,
	controlStaticMove,

}
