/// <summary>
/// Chat helper set up once the config tables are in (ConfigManager). Nothing else in the game
/// calls it, so Init has nothing to prepare.
/// </summary>
public class TalkTool
{
    private static TalkTool _instance;

    public static TalkTool Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TalkTool();
            }
            return _instance;
        }
    }

    public void Init()
    {
    }
}
