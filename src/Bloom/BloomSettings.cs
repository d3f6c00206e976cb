namespace Hideout.Bloom
{
    /// <summary>
    /// One set of bloom settings. This build does no post-processing (see BloomComponent), so a
    /// set carries no values; the presets are there for Core to choose from.
    /// </summary>
    public class BloomSettings
    {
        #region Presets
        /// <summary>
        /// The preset settings; Core uses index 5.
        /// </summary>
        public static BloomSettings[] PresetSettings = new BloomSettings[]
        {
            new BloomSettings(),
            new BloomSettings(),
            new BloomSettings(),
            new BloomSettings(),
            new BloomSettings(),
            new BloomSettings()
        };
        #endregion
    }
}
