// Stand-in for the Unity engine: Time (game time that advances by a fixed step each frame) and Random.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double sTime, sUnscaledTime, sLevelLoadTime;
        internal static int sFrameCount;
        private static float sDeltaTime, sUnscaledDeltaTime;

        public static float time => (float)sTime;
        public static float deltaTime => sDeltaTime;
        public static float smoothDeltaTime => sDeltaTime;
        public static float unscaledTime => (float)sUnscaledTime;
        public static float unscaledDeltaTime => sUnscaledDeltaTime;
        /// <summary>
        /// Unlike Unity, where this reads the wall clock, it is the sum of the fixed frame steps,
        /// so it does not move between frames and ignores real elapsed time.
        /// </summary>
        public static float realtimeSinceStartup => (float)sUnscaledTime;
        public static float timeSinceLevelLoad => (float)(sTime - sLevelLoadTime);
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => sFrameCount;

        internal static void BeginFrame()
        {
            sFrameCount++;
            sUnscaledDeltaTime = EngineHost.FrameStep;
            sDeltaTime = EngineHost.FrameStep * timeScale;
            sTime += sDeltaTime;
            sUnscaledTime += sUnscaledDeltaTime;
        }

        internal static void Reset()
        {
            sTime = sUnscaledTime = sLevelLoadTime = 0;
            sFrameCount = 0;
            sDeltaTime = sUnscaledDeltaTime = 0f;
            timeScale = 1f;
        }
    }

    public static class Random
    {
        private static System.Random sRandom = new System.Random();
        private static int sSeed;

        public static void InitState(int seed) { sSeed = seed; sRandom = new System.Random(seed); }
        public static int seed { get => sSeed; set => InitState(value); }
        public static float value => (float)sRandom.NextDouble();
        public static int Range(int min, int max) => max > min ? sRandom.Next(min, max) : max < min ? sRandom.Next(max + 1, min + 1) : min;
        public static float Range(float min, float max) => min + (float)sRandom.NextDouble() * (max - min);
        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = sRandom.NextDouble() * 2 * Math.PI, r = Math.Sqrt(sRandom.NextDouble());
                return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
            }
        }
    }
}
