// Replacement for Neoforce Controls: enums for anchoring, text alignment and image sizing
using System;

namespace TomShane.Neoforce.Controls
{
    [Flags]
    public enum Anchors
    {
        Left = 1,
        Top = 2,
        Bottom = 8
    }

    public enum Alignment
    {
        TopLeft, TopCenter, TopRight,
        MiddleLeft, MiddleCenter, MiddleRight,
        BottomLeft, BottomCenter, BottomRight
    }

    public enum SizeMode
    {
        Normal,
        Stretched
    }
}
