/*
 * Turns a level number into the difficulty values for that level and owns the game components that
 * play it out. The constructor builds a Level1 neighbourhood and adds it to core.Components. Set
 * Level to at least 1, then call SetLevelState. That call derives the UFO speeds, the UFO and kid
 * counts and the time limit. It then swaps in new UFO, kid and powerup managers built from those
 * values and from the neighbourhood's hiding places and powerup locations. Close removes and
 * disposes every component and nulls its field, after which the kid setters can no longer be used.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace Hideout
{
    public class LevelState
    {
        #region Members
        //Objects
        NBHood nbHood;
        UFOManager ufoManager;
        KidManager kidManager;
        PowerupManager powerupManager;
        Player player;
        Core core;

        //Direct Variables
        int level;
        int numUFOs;
        float ufoMovementSpeed;
        float ufoDetectionSpeed;
        float ufoDetectionRecoverySpeed;
        int totalNumKids;
        int numKidsRequired;

        /// <summary>
        /// Stays at the default zero TimeSpan until SetLevelState sets it to 1 minute 1 second.
        /// </summary>
        TimeSpan timeToCompleteLevel;

        //Calculation variables
        const int maxNumUFOs = 15;
        #endregion
        #region Properties
        //Objects
        public NBHood NbHood
        {
            get { return nbHood; }
        }

        public UFOManager UfoManager
        {
            get { return ufoManager; }
            set { ufoManager = value; }
        }

        public KidManager KidManager
        {
            get { return kidManager; }
            set { kidManager = value; }
        }

        internal PowerupManager PowerupManager
        {
            get { return powerupManager; }
            set { powerupManager = value; }
        }

        //Direct Variables
        public int Level
        {
            get { return level; }
            set
            {
                level = value;
            }
        }

        public int NumUFOs
        {
            get { return numUFOs; }
            set
            {
                // The count is capped at maxNumUFOs: 10 stays 10, while 15 or 17 both store 15.
                if (value < maxNumUFOs)
                {
                    numUFOs = value;
                }
                else
                {
                    numUFOs = maxNumUFOs;
                }
            }
        }

        public float UfoMovementSpeed
        {
            get { return ufoMovementSpeed; }
            set { ufoMovementSpeed = value; }
        }

        public float UfoDetectionSpeed
        {
            get { return ufoDetectionSpeed; }
            set
            {
                ufoDetectionSpeed = value;
            }
        }

        public float UfoDetectionRecoverySpeed
        {
            get { return ufoDetectionRecoverySpeed; }
            set
            {
                // Values below 0.0000005 are raised to it, so zero or negative input still leaves
                // a positive recovery speed.
                if (value < 0.0000005f)
                {
                    ufoDetectionRecoverySpeed = 0.0000005f;
                }
                else
                {
                    ufoDetectionRecoverySpeed = value;
                }
            }
        }

        //TotalNumKids's accessor sets it to max kids if that number is exceeded.
        public int TotalNumKids
        {
            get { return totalNumKids; }
            set
            {
                // nbHood is null after Close, so this setter throws there too.
                if (nbHood == null)
                {
                    throw new ArgumentNullException("Dude! This nbhood isn't set yet, but I need it to find out if the kids that I'm setting is below the max number of kids for the current nbhood! :O");
                }

                // The result is clamped to the range from NumKidsRequired to nbHood.MaxNumKids, so
                // NumKidsRequired must be set first. For example, with required 5 and a max of 20,
                // 3 stores 5, 8 stores 8 and 30 stores 20.
                if (value > NumKidsRequired)
                {
                    if (value > nbHood.MaxNumKids)
                    {
                        totalNumKids = nbHood.MaxNumKids;
                    }
                    else
                    {
                        totalNumKids = value;
                    }
                }
                else
                {
                    totalNumKids = NumKidsRequired;
                }
            }
        }

        //Same thing with this
        public int NumKidsRequired
        {
            get { return numKidsRequired; }
            set
            {
                // Clamped to the range from 1 to nbHood.MaxNumKids; the upper bound reads nbHood,
                // so it must be set.
                if (value < 1)
                {
                    numKidsRequired = 1;
                }
                else if (value > nbHood.MaxNumKids)
                {
                    numKidsRequired = nbHood.MaxNumKids;
                }
                else
                {
                    numKidsRequired = value;
                }
            }
        }

        public TimeSpan TimeToCompleteLevel
        {
            get { return timeToCompleteLevel; }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// The neighbourhood is created and registered here; the managers only appear once
        /// SetLevelState runs.
        /// </summary>
        public LevelState(Core core, Player player)
        {
            this.core = core;
            this.player = player;
            nbHood = new NBHood(core, player.Camera, NBHood.NBHoodType.Level1);
            core.Components.Add(nbHood);
        }
        #endregion
        #region Methods
        public void SetLevelState(Gameplay gameplay)
        {
            // Level defaults to 0, so it must be set before this call or this exception is thrown.
            if (Level < 1)
            {
                throw new ArgumentOutOfRangeException("Yo! This level's less than 1! That just doesn't work!");
            }

            //Time till game over
            timeToCompleteLevel = new TimeSpan(0, 1, 1);
            /////////////////////////////////////////////////////////////////////////////////////////
            UfoMovementSpeed = (float)((Math.Atan((level / 7d)) / 100) + 0.006);
            // Each arctangent term grows with the level toward pi/2, so the speeds rise but level
            // off. Movement speed is 0.01385 at level 7 and nears about 0.0217; detection speed
            // nears about 0.00025.
            UfoDetectionSpeed = (float)((Math.Atan((level / 10d)) / 7000) + 0.0000252);
            // The negative argument makes recovery fall with the level: 0.0000615 at level 0,
            // about 0.0000403 at level 20, nearing 0.000019. It never reaches the setter's floor.
            UfoDetectionRecoverySpeed = (float)((Math.Atan((-level / 20d)) / 37000) + 0.0000615);
            
            // Level 1 gives 6 UFOs; from level 10 on the setter caps the count at 15.
            NumUFOs = 5 + Level;
            if (level < 11)
            {
                NumKidsRequired = level + 1;
            }
            else
            {
                // Levels 1 to 10 need level + 1 kids. From level 11 it is 12 plus half the levels
                // past 11, rounded down: level 11 gives 12 and level 14 gives 13.
                NumKidsRequired = 12 + (int)Math.Floor(((level - 11) / 2d));
            }

            // Integer division, then the setter clamps it. With a max of 20 kids, level 4 gives 20
            // / 4 + 1 = 6.
            TotalNumKids = (nbHood.MaxNumKids / level) + 1;
            ///////////////////////////////////////////////////////////////////////////////////////
            #region Set up UFOManager, KidManager and PowerupManager
            CloseGameComponent(ufoManager);
            // Each old manager is removed from core.Components and disposed before its replacement
            // is added, so repeated calls never leave two managers running. On the first call the
            // fields are null and only the Remove runs.
            ufoManager = null;
            ufoManager = new UFOManager(core, gameplay, this, nbHood, player.Camera);
            core.Components.Add(ufoManager);

            CloseGameComponent(kidManager);
            kidManager = null;
            kidManager = new KidManager(core, gameplay, this, player.Camera, nbHood.HidingPlaces, TotalNumKids);
            core.Components.Add(kidManager);

            // Level 1 gives 4 + 2 = 6 powerups; from level 5 the negative count is floored at 0,
            // giving 2.
            int numPowerups = 5 - level;
            if (numPowerups < 0)
            {
                numPowerups = 0;
            }
            numPowerups = numPowerups + 2;
            CloseGameComponent(powerupManager);
            powerupManager = null;
            powerupManager = new PowerupManager(core, player.Camera, nbHood.PowerupLocations, numPowerups);
            core.Components.Add(powerupManager);
            #endregion
        }

        public void Close()
        {
            CloseGameComponent(nbHood);
            nbHood = null;

            CloseGameComponent(ufoManager);
            ufoManager = null;

            CloseGameComponent(kidManager);
            kidManager = null;

            CloseGameComponent(powerupManager);
            powerupManager = null;
        }

        private void CloseGameComponent(GameComponent gameComponent)
        {
            core.Components.Remove(gameComponent);

            // Fields are null before the first SetLevelState and after Close, so disposal is
            // skipped for them.
            if (gameComponent != null)
            {
                gameComponent.Dispose();
            }
        }
        #endregion
    }
}
