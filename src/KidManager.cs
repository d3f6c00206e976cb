using System.Collections.Generic;
using Microsoft.Xna.Framework;
using HModelShared;

namespace Hideout
{
    /// <summary>
    /// Holds the kids hiding in the neighbourhood during one level. Each kid is put at a
    /// different hiding place, picked at random, facing that place's orientation. LevelState makes
    /// a new one for every level and adds it to the game's components.
    /// </summary>
    public class KidManager : LoadableComponent
    {
        #region Variables
        /// <summary>
        /// The models a hiding kid can have; each kid gets one at random.
        /// </summary>
        private static readonly Models.ModelType[] kidModelTypes = new Models.ModelType[]
        {
            Models.ModelType.kid_kid1,
            Models.ModelType.kid_kid2,
            Models.ModelType.kid_kid3,
            Models.ModelType.kid_kid4
        };

        private Gameplay gameplay;

        //The camera that the kids are drawn with
        private Camera camera;

        /// <summary>
        /// The kids of this level. Every item is a Kid; the list is typed as GameObject so the
        /// player can collide with it like any other object list.
        /// </summary>
        private List<GameObject> kids;
        #endregion

        #region Properties
        public List<GameObject> Kids
        {
            get { return kids; }
        }

        /// <summary>
        /// The number of kids still hiding, so neither rescued nor taken by a UFO.
        /// </summary>
        public int KidsRemaining
        {
            get
            {
                int kidsRemaining = 0;
                foreach (Kid kid in kids)
                {
                    if (kid.KidState == Kid.KidStateType.Hiding)
                    {
                        kidsRemaining++;
                    }
                }
                return kidsRemaining;
            }
        }

        /// <summary>
        /// The box that rescues the kids; CollisionHelper reads its heading.
        /// </summary>
        internal Player Player
        {
            get { return gameplay.Player; }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Places numberOfKids kids at different random hiding places, never more kids than there
        /// are places. levelState is the level the kids belong to; the number already comes from
        /// it.
        /// </summary>
        public KidManager(Core core, Gameplay gameplay, LevelState levelState, Camera camera,
            List<NBHood.HidingPlace> hidingPlaces, int numberOfKids)
            : base(core)
        {
            this.gameplay = gameplay;
            this.camera = camera;

            //Copy the hiding places so that a place can be removed once a kid hides there
            List<NBHood.HidingPlace> remainingHidingPlaces = new List<NBHood.HidingPlace>(hidingPlaces);

            kids = new List<GameObject>();
            for (int i = 0; i < numberOfKids && remainingHidingPlaces.Count > 0; i++)
            {
                int placeIndex = RandomHelper.rand.Next(0, remainingHidingPlaces.Count);
                NBHood.HidingPlace hidingPlace = remainingHidingPlaces[placeIndex];
                remainingHidingPlaces.RemoveAt(placeIndex);

                Models.ModelType modelType = kidModelTypes[RandomHelper.rand.Next(0, kidModelTypes.Length)];

                Kid kid = new Kid(core, modelType, hidingPlace.position, hidingPlace.orientation);
                kid.KidState = Kid.KidStateType.Hiding;
                kids.Add(kid);
            }
        }
        #endregion

        #region Logic
        /// <summary>
        /// The kids move and animate only while the level runs (like the UFOs), so a kid running
        /// to the box stops while the game is paused.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            switch (gameplay.GameplayState)
            {
                case Gameplay.GameplayStateType.Playing:
                case Gameplay.GameplayStateType.LevelComplete:
                case Gameplay.GameplayStateType.SomeoneBeingAbducted:
                    foreach (Kid kid in kids)
                    {
                        kid.Update(gameTime);
                    }
                    break;
            }

            base.Update(gameTime);
        }
        #endregion

        #region Drawing
        public override void Draw(GameTime gameTime)
        {
            foreach (Kid kid in kids)
            {
                kid.Draw(camera);
            }

            base.Draw(gameTime);
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The list is cleared but the kids in it are not disposed here.
            kids.Clear();
            base.Dispose(disposing);
        }
    }
}
