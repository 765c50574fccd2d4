// Shows the waiting screen while DXUpload sends a file.
public static class UploadProgressUI
{
    private static UnityEngine.WWW current;

    public static void Show(UnityEngine.WWW www)
    {
        if (current == null)
        {
            UICenter.instance.ShowHideWaiting(true);
        }
        current = www;
    }

    public static void Close()
    {
        if (current != null)
        {
            UICenter.instance.ShowHideWaiting(false);
        }
        current = null;
    }
}
