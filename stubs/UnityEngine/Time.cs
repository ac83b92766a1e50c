// Stand-in for the Unity engine (UnityEngine.Time, Screen, SleepTimeout): the clock advanced by PlayerLoop.Step.
namespace UnityEngine
{
    public static class Time
    {
        private static float _timeScale = 1f;

        /// <summary>Scaled seconds of the last frame.</summary>
        public static float deltaTime { get; private set; }

        /// <summary>Scaled seconds since start (the clock of WaitForSeconds, Invoke and Destroy delays).</summary>
        public static float time { get; private set; }

        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }

        /// <summary>Unscaled game time of the player loop (frames times frameTime), not the wall clock.</summary>
        public static float realtimeSinceStartup => unscaledTime;

        public static int frameCount => PlayerLoop.frameCount;

        public static float timeScale
        {
            get => _timeScale;
            set => _timeScale = value < 0f ? 0f : value;
        }

        internal static void Advance(float frameTime)
        {
            unscaledDeltaTime = frameTime;
            unscaledTime += frameTime;
            deltaTime = frameTime * _timeScale;
            time += deltaTime;
        }

        internal static void ResetClock()
        {
            _timeScale = 1f;
            deltaTime = 0f;
            time = 0f;
            unscaledDeltaTime = 0f;
            unscaledTime = 0f;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
