// Stand-in for the XNA Framework 3.1: the graphics enumerations the game uses.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum Blend
    {
        Zero = 1,
        One = 2,
        SourceAlpha = 5,
        InverseSourceAlpha = 6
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

    /// <summary>
    /// XNA's MultiSampleType also has None and other members; here the default value 0 of this enum
    /// names no member.
    /// </summary>
    public enum MultiSampleType
    {
        TwoSamples = 2,
        FourSamples = 4
    }

    public enum SurfaceFormat
    {
        Color = 1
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
