// Stand-in for the Unity engine: Time (advanced by EngineHost.RunFrame; sums kept in double).
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeSum, unscaledSum, levelSum, realSum, fixedSum;

        public static float time { get { return (float)timeSum; } }
        public static float unscaledTime { get { return (float)unscaledSum; } }
        public static float timeSinceLevelLoad { get { return (float)levelSum; } }
        public static float realtimeSinceStartup { get { return (float)realSum; } }
        public static float fixedTime { get { return (float)fixedSum; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeScale { get; set; } = 1f;

        /// <summary>
        /// Unity caps deltaTime at maximumDeltaTime and reads realtimeSinceStartup from a clock.
        /// Here dt is used as given, and real time is only the sum of frame steps.
        /// </summary>
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaledSum += dt;
            realSum += dt;
            timeSum += deltaTime;
            levelSum += deltaTime;
        }

        internal static void Reset()
        {
            timeSum = unscaledSum = levelSum = realSum = fixedSum = 0;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            maximumDeltaTime = 1f / 3f;
            timeScale = 1f;
        }
    }
}
