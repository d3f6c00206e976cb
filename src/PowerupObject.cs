using Microsoft.Xna.Framework;

namespace Hideout
{
    /// <summary>
    /// A power-up lying in the neighbourhood, waiting to be picked up. PowerupManager updates and
    /// draws it; when the box touches it, Gameplay adds a Powerup of the same PupType to the
    /// inventory and removes this object.
    /// </summary>
    public class PowerupObject : GameObject
    {
        #region Variables
        private Powerup.PowerupType pupType;
        #endregion

        #region Properties
        //The kind of power-up this object gives
        public Powerup.PowerupType PupType
        {
            get { return pupType; }
        }
        #endregion

        #region Constructor
        public PowerupObject(Core core, Models.ModelType modelType, Powerup.PowerupType pupType, Vector3 position)
        {
            this.DrawableObject = new DrawableObject(core, modelType);
            this.pupType = pupType;
            Position = position;
        }
        #endregion
    }
}
