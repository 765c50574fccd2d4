/// <summary>
/// Sound data set up once the config tables are in (ConfigManager). Sounds are looked up through
/// SoundConfig when played, so Init has nothing to prepare.
/// </summary>
public class SoundData
{
    private static SoundData _instance;

    public static SoundData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SoundData();
            }
            return _instance;
        }
    }

    public void Init()
    {
    }
}
