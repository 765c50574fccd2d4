/// <summary>
/// Empty base type for the payloads that grid rows display.
/// </summary>
public class BaseItemData
{
}
