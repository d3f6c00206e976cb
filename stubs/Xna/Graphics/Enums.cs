// Stand-in for the XNA Framework 3.1: the graphics enumerations the game uses.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum Blend
    {
        Zero = 1,
        One = 2,
        SourceColor = 3,
        InverseSourceColor = 4,
        SourceAlpha = 5,
        InverseSourceAlpha = 6,
        DestinationAlpha = 7,
        InverseDestinationAlpha = 8,
        DestinationColor = 9,
        InverseDestinationColor = 10
    }

    public enum CullMode
    {
        None = 1,
        CullClockwiseFace = 2,
        CullCounterClockwiseFace = 3
    }

    public enum DeviceType
    {
        Hardware = 1,
        Reference = 2,
        NullReference = 4
    }

    public enum MultiSampleType
    {
        None = 0,
        NonMaskable = 1,
        TwoSamples = 2,
        FourSamples = 4,
        EightSamples = 8
    }

    public enum SurfaceFormat
    {
        Unknown = -1,
        Color = 1,
        Bgr32 = 2
    }

    public enum RenderTargetUsage
    {
        DiscardContents = 0,
        PreserveContents = 1,
        PlatformContents = 2
    }

    public enum SpriteBlendMode
    {
        None = 0,
        AlphaBlend = 1,
        Additive = 2
    }

    public enum SpriteSortMode
    {
        Deferred = 0,
        Immediate = 1,
        Texture = 2,
        BackToFront = 3,
        FrontToBack = 4
    }

    public enum SaveStateMode
    {
        None = 0,
        SaveState = 1
    }
}
