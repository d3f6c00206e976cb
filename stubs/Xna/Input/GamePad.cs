// Stand-in for the XNA Framework 3.1: GamePad and its state types. No pad is connected here:
// every state reports IsConnected false, buttons released, sticks and triggers at rest.
using System;

namespace Microsoft.Xna.Framework.Input
{
    [Flags]
    public enum Buttons
    {
        DPadUp = 1, DPadDown = 2, DPadLeft = 4, DPadRight = 8, Start = 16, Back = 32,
        LeftStick = 64, RightStick = 128, LeftShoulder = 256, RightShoulder = 512, BigButton = 2048,
        A = 4096, B = 8192, X = 16384, Y = 32768,
        LeftThumbstickLeft = 2097152, RightTrigger = 4194304, LeftTrigger = 8388608,
        RightThumbstickUp = 16777216, RightThumbstickDown = 33554432, RightThumbstickRight = 67108864,
        RightThumbstickLeft = 134217728, LeftThumbstickUp = 268435456, LeftThumbstickDown = 536870912,
        LeftThumbstickRight = 1073741824
    }

    public static class GamePad
    {
        /// <summary>
        /// The player index is never read, so every player gets the same empty state.
        /// </summary>
        public static GamePadState GetState(PlayerIndex playerIndex) { return new GamePadState(); }
    }

    public struct GamePadState
    {
        public bool IsConnected { get { return false; } }
        public GamePadButtons Buttons { get { return new GamePadButtons(); } }
        public GamePadDPad DPad { get { return new GamePadDPad(); } }
        public GamePadThumbSticks ThumbSticks { get { return new GamePadThumbSticks(); } }
        public GamePadTriggers Triggers { get { return new GamePadTriggers(); } }

        public bool IsButtonDown(Buttons button) { return false; }
        public bool IsButtonUp(Buttons button) { return true; }
    }

    public struct GamePadButtons
    {
        private readonly Buttons down;

        private ButtonState Of(Buttons button) { return (down & button) != 0 ? ButtonState.Pressed : ButtonState.Released; }

        public ButtonState A { get { return Of(Input.Buttons.A); } }
        public ButtonState B { get { return Of(Input.Buttons.B); } }
        public ButtonState X { get { return Of(Input.Buttons.X); } }
        public ButtonState Y { get { return Of(Input.Buttons.Y); } }
        public ButtonState Back { get { return Of(Input.Buttons.Back); } }
        public ButtonState Start { get { return Of(Input.Buttons.Start); } }
        public ButtonState LeftShoulder { get { return Of(Input.Buttons.LeftShoulder); } }
        public ButtonState RightShoulder { get { return Of(Input.Buttons.RightShoulder); } }
        public ButtonState LeftStick { get { return Of(Input.Buttons.LeftStick); } }
        public ButtonState RightStick { get { return Of(Input.Buttons.RightStick); } }
    }

    public struct GamePadDPad
    {
        private readonly ButtonState up, down, left, right;

        public ButtonState Up { get { return up; } }
        public ButtonState Down { get { return down; } }
        public ButtonState Left { get { return left; } }
        public ButtonState Right { get { return right; } }
    }

    public struct GamePadThumbSticks
    {
        private readonly Vector2 left, right;

        public Vector2 Left { get { return left; } }
        public Vector2 Right { get { return right; } }
    }

    public struct GamePadTriggers
    {
        private readonly float left, right;

        public float Left { get { return left; } }
        public float Right { get { return right; } }
    }
}
