using UnityEngine;

// The device platform name sent with the login request ("device") and in its sign.
public static class platform
{
    public static string platformString
    {
        get { return Application.platform.ToString(); }
    }
}
