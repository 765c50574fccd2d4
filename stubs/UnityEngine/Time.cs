// Stand-in for the Unity engine's Time: each frame of the player loop adds a fixed 1/60 s.
namespace UnityEngine
{
    public static class Time
    {
        const float Step = 1f / 60f;
        static double time_;
        static double realtime;

        public static float deltaTime
        {
            get { return Step; }
        }

        public static float time
        {
            get { return (float)time_; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)realtime; }
        }

        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            time_ = 0;
            realtime = 0;
            frameCount = 0;
        }

        internal static void Advance()
        {
            time_ += deltaTime;
            realtime += Step;
        }
    }
}
