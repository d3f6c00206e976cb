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
        public ButtonState LeftButton { get { return leftButton; } }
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
