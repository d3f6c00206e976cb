using System;

using System.Collections.Generic;

using System.Linq;


using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

using HModelShared;


namespace Hideout

{
    /// <summary>
    /// This class controls the UFOs in the game for a given level.
    /// It will create UFO objects and populate a list that will be
    /// used throughout the game.<p></p>
    /// 
    /// This class does NOT control the collision of the UFOs. The
    /// UFO classes have their own collision detection, and the 
    /// "Collisions" class controls all of the collision between objects.
    /// </summary>
    public class UFOManager : LoadableComponent
    {
        // Used for gameplay mode
        private Gameplay gameplay;

        // Neighborhood bounds.
        private float minX;
        private float maxX;
        private float minZ;
        private float maxZ;

        private UfoManagerState state;

        // List of ufos
        private List<UFO> ufos;

        // Demo Mode
        private Player dummiePlayer;

        private Camera camera;

        private LevelState levelState;

        // Cinematic movement and abduction.
        private bool ufoMoving;
        private bool ufoAbducting;

        private Vector3 startPosition;
        private Vector3 endPosition;
        private bool easeIn;
        private bool easeOut;
        private float movementSpeed;

        // Event called when finished moving the UFO.
        public event EventHandler OnFinishedMoving;

        // Event called when finished abducting a UFO.
        public event EventHandler OnFinishedAbducting;

        public float MinX
        {
            get
            {
                return minX;
            }
        }

        public float MaxX
        {
            get
            {
                return maxX;
            }
        }

        public float MinZ
        {
            get
            {
                return minZ;
            }
        }

        public float MaxZ
        {
            get
            {
                return maxZ;
            }
        }

        public List<UFO> Ufos
        {
            get
            {
                return ufos;
            }
            set
            {
                ufos = value;
            }
        }

        public LevelState LevelState
        {
            set
            {
                levelState = value;
            }
            get
            {
                return levelState;
            }
        }

        /// <summary>
        /// Outside gameplay there is no LevelState, so demo and intro modes use fixed values
        /// instead.
        /// </summary>
        public float UfoMovementSpeed
        {
            get
            {
                if (state == UfoManagerState.gameplay)
                {
                    return levelState.UfoMovementSpeed;
                }
                else
                {
                    return .002f;
                }
            }
        }

        public float UfoDetectionSpeed
        {
            get
            {
                if (state == UfoManagerState.gameplay)
                {
                    return levelState.UfoDetectionSpeed;
                }
                else
                {
                    return 1f;
                }
            }
        }

        public float UfoDetectionRecoverySpeed
        {
            get
            {
                if (state == UfoManagerState.gameplay)
                {
                    return levelState.UfoDetectionRecoverySpeed;
                }
                else
                {
                    return 1f;
                }
            }
        }

        // Point in the movement range of UFO. Clamps from [0,endPointInMovement].
        private float pointInMovement;
        // Where the current move ends: 1, or 0.5 for a move that only eases in.
        private float endPointInMovement = 1f;
        /// <summary>
        /// Clamping to exactly 0 or the end point is what lets the intro update detect the end of
        /// a move with an equality test.
        /// </summary>
        public float PointInMovement
        {
            set
            {
                if (value < 0f)
                    pointInMovement = 0f;
                else if (value > endPointInMovement)
                    pointInMovement = endPointInMovement;
                else
                    pointInMovement = value;
            }
            get
            {
                return pointInMovement;
            }
        }

        /// <summary>
        /// Demo and intro constructor: gameplay and levelState stay null, so the speed properties
        /// must fall back to their fixed values.
        /// </summary>
        public UFOManager(Core core, Camera camera, NBHood nbHood, int numUFOs, UfoManagerState state)
            : this(core, null, null, nbHood, camera, numUFOs, state)
        {

        }

        /// <summary>
        /// Gameplay constructor: numUFOs is ignored because the count comes from
        /// levelState.NumUFOs.
        /// </summary>
        public UFOManager(Core core, Gameplay gameplay, LevelState levelState, NBHood nbhood, Camera camera)
            : this(core, gameplay, levelState, nbhood, camera, 0, UfoManagerState.gameplay)
        {
                      
        }

        /// <summary>
        /// Nothing shown ever sets this to false, so intro moves only advance toward the end
        /// position.
        /// </summary>
        private bool isMovingForward = true;

        public UFOManager(Core core, Gameplay gameplay, LevelState levelState, NBHood nbhood, Camera camera, int numUFOs, UfoManagerState state)
            : base(core)
        {
            // Drawn late so the transparent beams blend over scenery drawn earlier.
            this.DrawOrder = 8000;

            this.camera = camera;

            minX = nbhood.MinX;
            minZ = nbhood.MinZ;
            maxX = nbhood.MaxX;
            maxZ = nbhood.MaxZ;

            // Must be set before PopulateUFOList, which reads it to choose the player and the
            // speeds.
            this.state = state;

            if (state == UfoManagerState.demo || state == UfoManagerState.intro)
            {
                PopulateUFOList(numUFOs);
            }
            else
            {
                this.gameplay = gameplay;
                this.levelState = levelState;
                PopulateUFOList(levelState.NumUFOs);
            }

        }

        /// <summary>
        /// Populates the UFO List with a give number of UFOs, while
        /// ensuring that there are no UFOs which are colliding with
        /// each other.
        /// </summary>
        /// <param name="numUFOs">Number of UFOs to add to list.</param>
        private void PopulateUFOList(int numUFOs)
        {
            // Create the dummie player if need be.
            if (state != UfoManagerState.gameplay)
            {
                // Outside gameplay there is no real player, so every UFO shares one dummy player,
                // which Dispose closes.
                dummiePlayer = new Player(core, true);
            }


            ufos = new List<UFO>();

            for (int i = 0; i < numUFOs; i++)
            {
                // Set up random values for position and rotation.
                Vector3 position = new Vector3(0, 0, 0);
                float rotation = 0;

                CreateRandomPositionAndRotation(out position, out rotation);

                // Create a player to pass into the ufo.
                Player p;

                if (state != UfoManagerState.gameplay)
                {
                    p = dummiePlayer;
                }
                else
                {
                    p = gameplay.Player; ;
                }

                // Create the UFO
                UFO ufo = new UFO(core, gameplay, this,
                    p, position, rotation, UfoMovementSpeed, UfoDetectionSpeed, UfoDetectionRecoverySpeed);
                // Each UFO is added before the next position is picked, so later spawns avoid the
                // earlier ones.
                ufos.Add(ufo);
            }


        }

        /// <summary>
        /// Creates random positions and rotations while ensuring no UFOs
        /// are colliding with each other.
        /// </summary>
        /// <param name="position">Output: position.</param>
        /// <param name="rotation">Output: rotation.</param>
        private void CreateRandomPositionAndRotation(out Vector3 position, out float rotation)
        {
            position = Vector3.Zero;
            rotation = 0;

            bool foundPlaceToSpawn = false;
            // Retries until a free spot is found; this never ends if the bounds leave no room for
            // another UFO.
            while (!foundPlaceToSpawn)
            {
                // Random.Next excludes the upper bound and the casts truncate, so a bound of 99.7
                // gives positions of at most 98.
                int randomX = RandomHelper.rand.Next((int)minX, (int)maxX);
                int randomZ = RandomHelper.rand.Next((int)minZ, (int)maxZ);

                position = new Vector3(randomX, 0, randomZ);

                rotation = (float)(RandomHelper.rand.NextDouble() * Math.PI * 2);

                if (!CollisionHelper.isUFOColliding(ufos, position, null))
                {
                    foundPlaceToSpawn = true;
                }
            }
        }

        /// <summary>
        /// Abducts the player in first person mode.
        /// </summary>
        public void AbductPlayer()
        {
            // Only the first UFO is used; this throws if the list is empty.
            Ufos[0].UfoState = UFO.UfoStateTypes.GoingToPlayer;

        }

        /// <summary>
        /// Updates the UFOs.
        /// </summary>
        /// <param name="gameTime">Time that has passed.</param>
        public override void Update(GameTime gameTime)
        {
            // TimeSpan ticks are 100 ns, so this divides by 1000 into units of 0.1 ms, not
            // milliseconds. At 60 fps (166,666 ticks) it gives 166, and at a speed of .002 that is
            // about 0.33 of the path per frame.
            long milliseconds = gameTime.ElapsedGameTime.Ticks / 1000;

            switch (state)
            {
                case UfoManagerState.gameplay:
                    // In gameplay the UFOs are frozen in every state except these three.
                    switch (gameplay.GameplayState)
                    {
                        case Gameplay.GameplayStateType.Playing:
                        case Gameplay.GameplayStateType.LevelComplete:
                        case Gameplay.GameplayStateType.SomeoneBeingAbducted:
                            foreach (UFO ufo in ufos)
                            {
                                ufo.Update(gameTime);
                            }
                            break;
                    }
                     
                    break;

                case UfoManagerState.demo:
                    foreach (UFO ufo in ufos)
                    {
                        ufo.Update(gameTime);
                    }
                    break;

                case UfoManagerState.intro:
                    if (ufoMoving)
                    {
                        Vector3 currPosition = ufos[0].Position;

                        if (isMovingForward)
                        {
                            PointInMovement +=  milliseconds * movementSpeed;
                        }
                        else
                        {
                            PointInMovement -= (milliseconds) * movementSpeed;
                        }

                        if (easeIn && easeOut)
                        {
                            currPosition.X = MathHelper.SmoothStep(startPosition.X, endPosition.X, PointInMovement);
                            currPosition.Y = MathHelper.SmoothStep(startPosition.Y, endPosition.Y, PointInMovement);
                            currPosition.Z = MathHelper.SmoothStep(startPosition.Z, endPosition.Z, PointInMovement);
                        }
                        else
                        {
                            currPosition.X = MathHelper.Lerp(startPosition.X, endPosition.X, PointInMovement);
                            currPosition.Y = MathHelper.Lerp(startPosition.Y, endPosition.Y, PointInMovement);
                            currPosition.Z = MathHelper.Lerp(startPosition.Z, endPosition.Z, PointInMovement);
                        }

                        ufos[0].Position = currPosition;

                        // Only reached at the end because the PointInMovement setter clamps to
                        // exactly the end point.
                        if (PointInMovement == endPointInMovement)
                        {
                            FinishedMoving(new EventArgs());

                            ufoMoving = false;
                        }
                    }
                    else if (ufoAbducting)
                    {
                        ufos[0].Update(gameTime);
                    }
                    break;
            }

            base.Update(gameTime);
        }

        public void CinematicMoveUFO(Vector3 start, Vector3 end, float speed, bool easeIn, bool easeOut)
        {
            ufoMoving = true;

            this.startPosition = start;
            this.endPosition = end;

            this.easeIn = easeIn;
            this.easeOut = easeOut;

            this.movementSpeed = speed;

            // Reset here so the clamp starts each move from the beginning.
            endPointInMovement = 1f;
            PointInMovement = 0f;

            // If we need to change the speed because we're easing out post PointInMovement =.5
            if (easeOut && !easeIn)
            {
                // Half of a doubled SmoothStep curve: the path is mirrored backwards from the end
                // and the move starts at 0.5. The full curve covers twice the distance, so the
                // speed is halved. With start 0 and end 10, the curve runs from -10 to 10 and
                // covers 0 to 10 with only the ease-out.
                movementSpeed /= 2;
                PointInMovement = .5f;
                Vector3 dir = endPosition - startPosition;
                startPosition -= dir;
                this.easeIn = this.easeOut = true;
            }
                // If we need to change the speed because we're easing in.
            else if (easeIn && !easeOut)
            {
                // Mirrored the other way: the end is extended to twice the distance and the move
                // stops at 0.5. With start 0 and end 10, the curve runs from 0 to 20 and the move
                // finishes at 10.
                movementSpeed /= 2;
                endPointInMovement = .5f;
                Vector3 dir;

                dir = endPosition - startPosition;
                endPosition += dir;
                this.easeIn = this.easeOut = true;
            }
        }

        public void CinimaticAbductKid(List<Kid> kids)
        {
            // Only the first UFO takes part in the cinematic.
            ufos[0].AbductKids(kids, 1000);
            ufoAbducting = true;
        }

        private void FinishedMoving(EventArgs args)
        {
            if (OnFinishedMoving != null)
            {
                OnFinishedMoving(this, args);
            }
        }

        public void FinishedAbducting(EventArgs args)
        {
            if (OnFinishedAbducting != null)
            {
                OnFinishedAbducting(this, args);
            }
        }

        /// <summary>
        /// Comparer used to sort the UFOs First.
        /// </summary>
        /// <returns>If the ufo is closer to the camera, it is returned first, otherwise second.</returns>
        private int CompareUFOsByDistanceFromCamera(UFO a, UFO b)
        {
            // The subtraction is cast to int, so UFOs less than one unit apart compare as equal.
            // The farthest UFO sorts first, so nearer beams are drawn over it.
            return (int)(Vector3.Distance(camera.Position, b.Position) - Vector3.Distance(camera.Position, a.Position));
        }

        /// <summary>
        /// Draw all of the UFOs. Sorts them first by distance from camera,
        /// so that beam bleeding is rarely seeing.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            // Culling is turned off while the UFOs draw and then set back to counter-clockwise
            // culling for everything drawn after.
            core.GraphicsDevice.RenderState.CullMode = CullMode.None;

            // Sorting changes the order of the shared Ufos list, so any index into it, such as
            // ufos[0], depends on the last draw.
            ufos.Sort(CompareUFOsByDistanceFromCamera);

            foreach (UFO ufo in ufos)
            {
                ufo.Draw(camera);
            }
            core.GraphicsDevice.RenderState.CullMode = CullMode.CullCounterClockwiseFace;

            base.Draw(gameTime);
        }

        protected override void Dispose(bool disposing)
        {
            if (dummiePlayer != null)
            {
                dummiePlayer.Close();
            }
            base.Dispose(disposing);
        }

        public enum UfoManagerState
        {
            gameplay = 0, demo = 1, intro = 2
        }
    }
}
