// Stand-in for the XNA Framework 3.1: Keyboard and KeyboardState, fed by the game window's key events.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    public struct KeyboardState
    {
        // One bit per key code 0..255.
        private ulong bits0, bits1, bits2, bits3;

        internal void Set(Keys key, bool down)
        {
            int code = (int)key;
            if (code <= 0 || code > 255) return;
            ulong mask = 1UL << (code & 63);
            switch (code >> 6)
            {
                case 0: bits0 = down ? bits0 | mask : bits0 & ~mask; break;
                case 1: bits1 = down ? bits1 | mask : bits1 & ~mask; break;
                case 2: bits2 = down ? bits2 | mask : bits2 & ~mask; break;
                default: bits3 = down ? bits3 | mask : bits3 & ~mask; break;
            }
        }

        public bool IsKeyDown(Keys key)
        {
            int code = (int)key;
            if (code <= 0 || code > 255) return false;
            ulong bits = (code >> 6) == 0 ? bits0 : (code >> 6) == 1 ? bits1 : (code >> 6) == 2 ? bits2 : bits3;
            return (bits & (1UL << (code & 63))) != 0;
        }

        public bool IsKeyUp(Keys key) { return !IsKeyDown(key); }

        public Keys[] GetPressedKeys()
        {
            List<Keys> pressed = new List<Keys>();
            for (int code = 1; code < 256; code++)
                if (IsKeyDown((Keys)code)) pressed.Add((Keys)code);
            return pressed.ToArray();
        }
    }

    public static class Keyboard
    {
        private static KeyboardState current;

        public static KeyboardState GetState() { return current; }

        /// <summary>Called by the game window on KeyDown/KeyUp with (Keys)(int)e.KeyCode.</summary>
        internal static void SetKey(Keys key, bool down)
        {
            current.Set(key, down);
        }

        /// <summary>Releases every key (the window lost focus).</summary>
        internal static void ReleaseAll() { current = new KeyboardState(); }
    }
}
