/// <summary>
/// Shop tips panel that adds no members of its own to BasePanel.
/// </summary>
public class ShopTipsPage : BasePanel
{
    public ShopTipsPage()
    {
    }
}
