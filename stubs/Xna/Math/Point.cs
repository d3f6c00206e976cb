// Stand-in for the XNA Framework 3.1: Point and PlayerIndex.
using System;

namespace Microsoft.Xna.Framework
{
    [Serializable]
    public struct Point
    {
    }

    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }
}
