using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using HModelShared;

namespace Hideout
{
    /// <summary>
    /// This class handles the logic for the power ups
    /// </summary>
    class PowerupManager : LoadableComponent
    {

        //variables

        //A list which contains the powerups currently in the level
        List<GameObject> powerupObjects;

        //A list which contains the remaining locations that are not being 
        //used yet for powerups
        List<NBHood.PowerupLocation> remainingPowerupLocations;

        //The camera that wants to draw the power ups
        Camera camera;

        //Properties
        public List<GameObject> PowerupObjects
        {
            set { powerupObjects = value; }
            get { return powerupObjects; }
        }

        /// <summary>
        /// Public Constructor
        /// </summary>
        public PowerupManager(Core core, Camera camera, List<NBHood.PowerupLocation> powerupLocations,
            int numberOfPowerups) : base(core)
        {
            this.camera = camera;

            remainingPowerupLocations = new List<NBHood.PowerupLocation>();

            //Copy over the data from the passed in powerup locations to the local
            //list so that the memory that is not being used can be properly disposed
            foreach (NBHood.PowerupLocation location in powerupLocations)
            {
                remainingPowerupLocations.Add(location);
            }

            //Ensure that we are not creating more powerups than there are locations so that
            //it does not crash
            if (numberOfPowerups > remainingPowerupLocations.Count())
            {
                numberOfPowerups = remainingPowerupLocations.Count();
            }

            //Setup the power ups based on the number passed in
            SetUpPowerups(numberOfPowerups);
        }

        /// <summary>
        /// Setup the power ups
        /// </summary>
        /// <param name="number">The number of power ups we want to setup</param>
        void SetUpPowerups(int number)
        {
            //Let 1st powerup always be duct tape
            bool isFirst = true;
            powerupObjects = new List<GameObject>();
            for (int i = 0; i < number; i++)
            {
                //Safety check:
                if (remainingPowerupLocations.Count() < 1)
                {
                    //Don't add any more powerups
                    return;
                }

                //Randomly pick one of the three powerups
                int indexOfPup = RandomHelper.rand.Next(0, 3);

                // The first powerup is always forced to index 2, which the switch maps to duct
                // tape.
                if (isFirst)
                {
                    indexOfPup = 2;
                    isFirst = false;
                }

                int rand = RandomHelper.rand.Next(0, (remainingPowerupLocations.Count()));

                switch (indexOfPup)
                {
                    //Create a power up for Easy Juice
                    case 0:
                        powerupObjects.Add(new PowerupObject(core, Models.ModelType.pup_Juice,
                            Powerup.PowerupType.Juice, remainingPowerupLocations[rand].position));
                        break;

                    //Create a power up for Chocolate
                    case 1:
                        powerupObjects.Add(new PowerupObject(core, Models.ModelType.pup_Candy,
                            Powerup.PowerupType.Candy, remainingPowerupLocations[rand].position));
                        break;

                    //Create a power up for duct tape
                    default:
                        powerupObjects.Add(new PowerupObject(core, Models.ModelType.pup_Tape,
                            Powerup.PowerupType.Tape, remainingPowerupLocations[rand].position));
                        break;
                }

                // Removing the chosen location keeps any two powerups from sharing one position.
                remainingPowerupLocations.Remove(remainingPowerupLocations[rand]);
            }
        }

        /// <summary>
        /// Pass in the update method to ensure that the power ups are updated
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            //Go through the entire power ups and update them
            foreach (PowerupObject powerup in powerupObjects)
            {
                powerup.Update(gameTime);
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Pass in the draw method to ensure that the power ups are drawn to the screen
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            //Go through each of the power ups and draw them
            foreach (PowerupObject powerup in powerupObjects)
            {
                powerup.Draw(camera);
            }

            base.Draw(gameTime);
        }
    }
}
