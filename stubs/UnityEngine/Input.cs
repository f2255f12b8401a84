// Stand-in for the engine's Input: keys and the pointer position, fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape, Space, Comma, Minus, Equals,
        A, C, O, Q, S, V, X,
        LeftCommand
    }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();

        public static Vector3 mousePosition { get; private set; }

        internal static void Reset()
        {
            held.Clear();
            mousePosition = Vector3.zero;
        }

        // Host side: a key goes down (GetKeyDown is true in the next frame) or up.
        public static void SetKey(KeyCode key, bool down)
        {
            if (!down)
                held.Remove(key);
            else if (!held.ContainsKey(key))
                held[key] = Time.frameCount + 1;
        }

        public static void SetMousePosition(Vector3 position) => mousePosition = position;

        public static bool GetKey(KeyCode key) => held.ContainsKey(key);
        public static bool GetKeyDown(KeyCode key) => held.TryGetValue(key, out int frame) && frame == Time.frameCount;
    }
}
