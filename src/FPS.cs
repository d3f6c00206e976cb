namespace Hideout
{
    /// <summary>
    /// Frame rate display. Core only declares a field of this type and never creates one, so the
    /// class holds nothing.
    /// </summary>
    public class FPS
    {
    }
}
