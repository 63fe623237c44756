// Stands in for the Unity engine (UnityEngine): Time (advanced by PlayerLoopDriver.Step) and Random (seeded).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Advance moves every clock forward by one frame's step, clamped by maximumDeltaTime and
    /// scaled by timeScale, and ResetClock returns the clocks to their starting values.
    /// </summary>
    public static class Time
    {
        static float s_TimeScale = 1f;
        public static float time { get; private set; }
        public static double timeAsDouble => time;
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static double unscaledTimeAsDouble => unscaledTime;
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime { get; private set; }
        public static float fixedTime { get; private set; }
        public static float fixedUnscaledTime => fixedTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float maximumParticleDeltaTime { get; set; } = 0.03f;
        public static float timeScale { get => s_TimeScale; set => s_TimeScale = Math.Max(0f, value); }
        public static int frameCount { get; private set; }
        public static int renderedFrameCount => frameCount;
        public static float realtimeSinceStartup { get; private set; }
        public static double realtimeSinceStartupAsDouble => realtimeSinceStartup;
        public static float timeSinceLevelLoad => time - s_LevelLoadTime;
        public static double timeSinceLevelLoadAsDouble => timeSinceLevelLoad;
        public static int captureFramerate { get; set; }
        public static float captureDeltaTime { get; set; }
        public static bool inFixedTimeStep => false;
        static float s_LevelLoadTime;

        internal static void Advance(float dt)
        {
            if (dt < 0f) dt = 0f;
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // The value grows by the given step rather than by wall-clock time, unlike Unity's
            // real-time clock.
            realtimeSinceStartup += dt;
            deltaTime = Math.Min(dt, maximumDeltaTime) * s_TimeScale;
            time += deltaTime;
            // fixedTime simply follows time each frame, whereas Unity advances it in
            // fixedDeltaTime steps in a separate fixed loop.
            fixedTime = time;
            smoothDeltaTime = smoothDeltaTime == 0f ? deltaTime : smoothDeltaTime * 0.8f + deltaTime * 0.2f;
        }
        internal static void LevelLoaded() { s_LevelLoadTime = time; }
        internal static void ResetClock()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = smoothDeltaTime = fixedTime = realtimeSinceStartup = 0f;
            frameCount = 0; s_TimeScale = 1f; s_LevelLoadTime = 0f; fixedDeltaTime = 0.02f;
        }
    }

    /// <summary>
    /// Values come from System.Random, so a given seed yields a different sequence than Unity does;
    /// setting state reseeds and then replays the recorded number of draws.
    /// </summary>
    public static class Random
    {
        [Serializable]
        public struct State { internal int s0; internal long calls; }
        static System.Random s_Rng = new System.Random(0);
        static int s_Seed;
        static long s_Calls;

        public static void InitState(int seed) { s_Seed = seed; s_Rng = new System.Random(seed); s_Calls = 0; }
        [Obsolete] public static int seed { get => s_Seed; set => InitState(value); }
        public static State state
        {
            get => new State { s0 = s_Seed, calls = s_Calls };
            set { InitState(value.s0); for (long i = 0; i < value.calls; i++) Next(); }
        }
        static double Next() { s_Calls++; return s_Rng.NextDouble(); }
        public static float value => (float)Next();
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)Next() * (maxInclusive - minInclusive);
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (maxExclusive > minInclusive) return minInclusive + (int)Math.Min(maxExclusive - minInclusive - 1L, (long)(Next() * ((long)maxExclusive - minInclusive)));
            return maxExclusive + 1 + (int)Math.Min(minInclusive - maxExclusive - 1L, (long)(Next() * ((long)minInclusive - maxExclusive)));
        }
        [Obsolete] public static float RandomRange(float min, float max) => Range(min, max);
        [Obsolete] public static int RandomRange(int min, int max) => Range(min, max);
        public static Vector2 insideUnitCircle
        {
            get { float a = value * Mathf.PI * 2f, r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); }
        }
        public static Vector3 onUnitSphere
        {
            get { float z = Range(-1f, 1f), a = value * Mathf.PI * 2f, r = Mathf.Sqrt(1f - z * z); return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z); }
        }
        public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(value, 1f / 3f);
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
        public static Quaternion rotationUniform
        {
            get { float u1 = value, u2 = value, u3 = value; float a = Mathf.Sqrt(1 - u1), b = Mathf.Sqrt(u1); return new Quaternion(a * Mathf.Sin(2 * Mathf.PI * u2), a * Mathf.Cos(2 * Mathf.PI * u2), b * Mathf.Sin(2 * Mathf.PI * u3), b * Mathf.Cos(2 * Mathf.PI * u3)); }
        }
        public static Color ColorHSV() => ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f);
        public static Color ColorHSV(float hueMin, float hueMax) => ColorHSV(hueMin, hueMax, 0f, 1f, 0f, 1f, 1f, 1f);
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax) => ColorHSV(hueMin, hueMax, saturationMin, saturationMax, 0f, 1f, 1f, 1f);
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax) => ColorHSV(hueMin, hueMax, saturationMin, saturationMax, valueMin, valueMax, 1f, 1f);
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
        {
            var c = Color.HSVToRGB(Mathf.Lerp(hueMin, hueMax, value), Mathf.Lerp(saturationMin, saturationMax, value), Mathf.Lerp(valueMin, valueMax, value), true);
            c.a = Mathf.Lerp(alphaMin, alphaMax, value);
            return c;
        }
    }
}
