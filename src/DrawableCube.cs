using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hideout
{
    /// <summary>
    /// A cube of one colour standing for a model's bounding volume while testing. DrawableModel
    /// makes one per model; only its colour is kept.
    /// </summary>
    public class DrawableCube
    {
        #region Members
        Core core;
        Color color;
        #endregion

        #region Constructor
        public DrawableCube(Core core, Color color)
        {
            this.core = core;
            this.color = color;
        }
        #endregion
    }
}
