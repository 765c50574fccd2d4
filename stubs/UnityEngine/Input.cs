// Stand-in for the Unity engine's input and device types (Input, KeyCode, Handheld, QualitySettings): a key is held
// only while the Player holds it (Engine.Key), the device is shaken only while the Player shakes it (Engine.Shake);
// nothing else is pressed.
using System.Collections.Generic;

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

        // A device lying flat and still (gravity alone), or, while the Player shakes it (Engine.Shake), swung by the hand
        // to one side and the other in turn, a frame each way.
        public static Vector3 acceleration
        {
            get { return shaken ? new Vector3(Time.frameCount % 2 == 0 ? 2 : -2, 0, -1) : new Vector3(0, 0, -1); }
        }

        internal static bool shaken;

        public static DeviceOrientation deviceOrientation
        {
            get { return DeviceOrientation.Unknown; }
        }

        // The frame in which each key went down or up (the frame after Engine.Key, which is called between frames).
        static readonly Dictionary<KeyCode, int> down = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> up = new Dictionary<KeyCode, int>();

        internal static void Hold(KeyCode key, bool held)
        {
            if (held && !down.ContainsKey(key))
            {
                down[key] = Time.frameCount + 1;
                up.Remove(key);
            }
            else if (!held && down.Remove(key))
            {
                up[key] = Time.frameCount + 1;
            }
        }

        public static bool GetKey(KeyCode key)
        {
            return down.ContainsKey(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return down.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            int frame;
            return up.TryGetValue(key, out frame) && frame == Time.frameCount;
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
