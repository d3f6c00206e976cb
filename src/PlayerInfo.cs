/*
 * Holds the chosen box art, Boy or Girl, in one static property shared across the program.
 */
namespace Hideout
{
    public static class PlayerInfo
    {
        private static BoxArtType boxArt;
        public static BoxArtType BoxArt
        {
            get
            {
                return boxArt;
            }
            set
            {
                boxArt = value;
            }
        }

        public enum BoxArtType { Boy, Girl }
    }
}
