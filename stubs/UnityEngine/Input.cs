// Stand-in for the Unity engine's input and device types (Input, KeyCode, Handheld, QualitySettings): nothing is pressed.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }


    public enum DeviceOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        FaceUp = 5,
        FaceDown = 6
    }


    public static class Input
    {
        public static int touchCount
        {
            get { return 0; }
        }

        // A device lying flat and still.
        public static Vector3 acceleration
        {
            get { return new Vector3(0, 0, -1); }
        }

        public static DeviceOrientation deviceOrientation
        {
            get { return DeviceOrientation.Unknown; }
        }

        public static bool GetKey(KeyCode key)
        {
            return false;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }
    }


    public static class Handheld
    {
        public static void Vibrate()
        {
        }
    }


    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
