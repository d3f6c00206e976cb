/*
 * Holds the game's screen size and title-safe rectangle as settable static values, starting at
 * 1280 by 720.
 */
using Microsoft.Xna.Framework;

namespace Hideout
{
    public static class ScreenHelper
    {
        //The best screen resolution for our game.
        static int screenHeight = 720;
        static int screenWidth = 1280;

        /// <summary>
        /// A 10% margin on each side of the default screen: 128 and 72 are a tenth of 1280 and 720.
        /// Changing the screen size does not update it.
        /// </summary>
        static Rectangle safeArea = new Rectangle(128, 72, 1024, 576);

        public static int ScreenHeight
        {
            get { return screenHeight; }
            set { screenHeight = value; }
        }

        public static int ScreenWidth
        {
            get { return screenWidth; }
            set { screenWidth = value; }
        }

        public static Rectangle SafeArea
        {
            get { return safeArea; }
            set { safeArea = value; }
        }
    }
}
