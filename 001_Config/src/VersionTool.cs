using System;

// Compares the client version with the version a feature needs, and tells the user to update.
public class VersionTool : Singleton<VersionTool>
{
    // True when Driver.VERSION is at least the given dotted version.
    public bool CheckVersion(string version)
    {
        return Compare(Driver.VERSION, version) >= 0;
    }

    public void VersionBoxOpen(bool isForced, string text, Action okFunc = null)
    {
        MessageBoxUIPanel.instance.Open(text, okFunc, null, isForced);
    }

    // Called when the server says the account is no longer a newcomer.
    public void CheckOldUserNoPayTip()
    {
        Debuger.Log("CheckOldUserNoPayTip: version " + Driver.VERSION);
    }

    private static int Compare(string a, string b)
    {
        string[] pa = a.Split('.');
        string[] pb = b.Split('.');
        for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
        {
            int x = i < pa.Length ? int.Parse(pa[i]) : 0;
            int y = i < pb.Length ? int.Parse(pb[i]) : 0;
            if (x != y)
            {
                return x.CompareTo(y);
            }
        }
        return 0;
    }
}
