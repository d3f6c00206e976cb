using Microsoft.Xna.Framework;

namespace Hideout.Bloom
{
    /// <summary>
    /// Bloom post-processing component. There is no post-processing in this build:
    /// LocalSettings.UsesBloom keeps bloom off, so Core never adds one. The component only keeps
    /// the settings it is given and draws nothing.
    /// </summary>
    public class BloomComponent : DrawableGameComponent
    {
        #region Variables
        private BloomSettings settings = BloomSettings.PresetSettings[0];
        #endregion

        #region Properties
        /// <summary>
        /// The bloom settings in use; Core picks one of BloomSettings.PresetSettings.
        /// </summary>
        public BloomSettings Settings
        {
            get { return settings; }
            set { settings = value; }
        }
        #endregion

        #region Initialization
        public BloomComponent(Game game)
            : base(game)
        {
        }
        #endregion
    }
}
