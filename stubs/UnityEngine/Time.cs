// Stand-in for Unity's UnityEngine.Time (the engine is not available here): each frame advances time by a
// fixed step, scaled by timeScale, so that a run is repeatable.
namespace UnityEngine
{
    public static class Time
    {
        static float frameTime, fixedTime, realTime, scale = 1f, frameDelta;
        static int frames;

        public static float time { get { return Engine.inFixedUpdate ? fixedTime : frameTime; } }
        public static float deltaTime { get { return Engine.inFixedUpdate ? fixedDeltaTime : frameDelta; } }
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// In this stub, real time grows by the fixed frame step and ignores timeScale. Unity
        /// instead reads the wall clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return realTime; } }
        public static int frameCount { get { return frames; } }
        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0f ? 0f : value; }
        }

        internal static void Restart()
        {
            frameTime = fixedTime = realTime = frameDelta = 0f;
            scale = 1f;
            fixedDeltaTime = 0.02f;
            frames = 0;
        }

        internal static void Advance()
        {
            frames++;
            realTime += Engine.FrameStep;
            frameDelta = Engine.FrameStep * scale;
            frameTime += frameDelta;
        }

        internal static bool NextFixedStep()
        {
            if (fixedTime + fixedDeltaTime > frameTime + 0.00001f) return false;
            fixedTime += fixedDeltaTime;
            return true;
        }
    }
}
