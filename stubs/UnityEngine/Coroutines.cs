// Stand-in for the engine's coroutine types and the simulated clock.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        /// <summary>
        /// Adds the step unscaled. Unlike Unity, there is no time scale, so time and deltaTime
        /// always move by exactly dt.
        /// </summary>
        internal static void Advance(float dt)
        {
            frameCount++;
            time += dt;
            deltaTime = dt;
        }

        internal static void Reset()
        {
            time = 0;
            deltaTime = 0;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }
}
