// Stand-in for the XNA Framework 3.1: Mouse, MouseState and ButtonState, fed by the game window's mouse events.
namespace Microsoft.Xna.Framework.Input
{
    public enum ButtonState
    {
        Released,
        Pressed
    }

    public struct MouseState
    {
        private int x, y, scrollWheelValue;
        private ButtonState leftButton, middleButton, rightButton, xButton1, xButton2;

        public MouseState(int x, int y, int scrollWheel, ButtonState leftButton, ButtonState middleButton,
                          ButtonState rightButton, ButtonState xButton1, ButtonState xButton2)
        {
            this.x = x; this.y = y; scrollWheelValue = scrollWheel;
            this.leftButton = leftButton; this.middleButton = middleButton; this.rightButton = rightButton;
            this.xButton1 = xButton1; this.xButton2 = xButton2;
        }

        public int X { get { return x; } }
        public int Y { get { return y; } }
        public int ScrollWheelValue { get { return scrollWheelValue; } }
        public ButtonState LeftButton { get { return leftButton; } }
        public ButtonState MiddleButton { get { return middleButton; } }
        public ButtonState RightButton { get { return rightButton; } }
        public ButtonState XButton1 { get { return xButton1; } }
        public ButtonState XButton2 { get { return xButton2; } }

        public static bool operator ==(MouseState a, MouseState b)
        {
            return a.x == b.x && a.y == b.y && a.scrollWheelValue == b.scrollWheelValue && a.leftButton == b.leftButton &&
                   a.middleButton == b.middleButton && a.rightButton == b.rightButton && a.xButton1 == b.xButton1 && a.xButton2 == b.xButton2;
        }
        public static bool operator !=(MouseState a, MouseState b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is MouseState && this == (MouseState)obj; }
        public override int GetHashCode() { return x ^ (y << 12) ^ (scrollWheelValue << 24) ^ ((int)leftButton << 1) ^ ((int)rightButton << 2) ^ ((int)middleButton << 3); }
    }

    public static class Mouse
    {
        private static MouseState current;

        public static MouseState GetState() { return current; }

        /// <summary>Called by the game window's mouse events; x, y in client coordinates.</summary>
        internal static void SetState(int x, int y, ButtonState left, ButtonState right, ButtonState middle, int scrollWheelValue)
        {
            current = new MouseState(x, y, scrollWheelValue, left, middle, right, ButtonState.Released, ButtonState.Released);
        }
    }
}
