using System;

namespace HModelShared
{
    /// <summary>
    /// One random number generator shared by the whole game, so that values drawn in quick
    /// succession do not repeat (separate Random objects made at the same moment share a seed).
    /// </summary>
    public static class RandomHelper
    {
        public static Random rand = new Random();
    }
}
