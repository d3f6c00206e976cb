using Microsoft.Xna.Framework;

namespace Hideout
{
    /// <summary>
    /// This class is the powerup class that used by the powerupmanager
    /// </summary>
    public class Powerup
    {
        #region Data Members

        //The different powerups that can occur
        public enum PowerupType
        {
            Juice,
            Tape,
            Candy,
        };
        //The powerup types we have
        private PowerupType pupType;
       
        #endregion

        #region Properties
        //The powerup types
        public PowerupType PupType
        {
            set { pupType = value; }
            get { return pupType; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The default constructor, take in as parameter the
        /// type of power more that we want
        /// </summary>
        public Powerup(PowerupType pupType)
        {
            this.pupType = pupType;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Uses the power up
        /// </summary>
        public virtual void UseItem()
        {

        }
        #endregion
    }
}
