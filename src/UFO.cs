/*
 * Drives one UFO enemy as a state machine that is updated on each frame. While Searching, it
 * wanders along its heading inside the UFOManager bounds, turns a quarter turn at a bound or
 * before hitting another UFO, builds a clamped detection value while the player is under it, and
 * chases the player once detected. The GoingToKid and GoingToPlayer states fly at triple chase
 * speed and call AbductKids on arrival; that state waits, then lifts kids past ufoHeight and
 * reports game over. AbudctPlayerInBox lifts the player the same way. Each UFO reads the detection
 * values of the others, so only one UFO raises detection at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using HModelShared;

namespace Hideout
{
    public class UFO : GameObject
    {
        /// <summary>
        /// Used as the radius of the bounding sphere below, whatever the model's size.
        /// </summary>
        public const float AbductionRadius = 30;

        public enum UfoStateTypes
        {
            Searching,
            AdbuctingKids,
            AdbuctingPlayer,
            GoingToPlayer,
            GoingToKid
        }

        /// <summary>
        /// Starts at Searching, the enum's first value, because the constructor never sets it.
        /// </summary>
        private UfoStateTypes ufoState;
        private float playerDetectionValue;
        private float speed;
        private float detectionSpeed;
        private float detectionRecoverySpeed;
        /// <summary>
        /// Movement factor per elapsed unit while chasing in Searching; GoingToPlayer and
        /// GoingToKid use three times this value.
        /// </summary>
        private float chaseSpeed = 0.01f;
        /// <summary>
        /// Height that a beamed kid or the player must pass to count as captured or abducted.
        /// </summary>
        private float ufoHeight = 30f;
        private float abductionBeamSpeed = 0.003f;
        private UFOManager ufoManager;
        private Player player;
        private Gameplay gameplay;
        private Kid abductThisKid;
        /// <summary>
        /// The list passed to AbductKids. Only the reference is stored, so later changes the caller
        /// makes to that list are seen here.
        /// </summary>
        private List<Kid> kidsToAbduct;

        /// <summary>
        /// Countdown before the beam starts, reduced by msElapsed on each frame; the chase states
        /// set it to 10000.
        /// </summary>
        private long timeToWaitBeforeBeam;

        public UfoStateTypes UfoState
        {
            get { return ufoState; }
            set { ufoState = value; }
        }

        public float PlayerDetectionValue
        {
            get { return playerDetectionValue; }
            set
            {
                // Writes take effect only while a Gameplay exists and is Playing; otherwise the
                // value stays as it is. In a level without Gameplay it therefore stays 0 and the
                // UFO never chases. Accepted values are clamped to [0, 1], so 1.3 becomes 1 and
                // -0.2 becomes 0.
                if (gameplay != null && gameplay.GameplayState == Gameplay.GameplayStateType.Playing)
                {
                    if (value < 0f)
                    {
                        playerDetectionValue = 0f;
                    }
                    else if (value > 1f)
                    {
                        playerDetectionValue = 1f;
                    }
                    else
                    {
                        playerDetectionValue = value;
                    }
                }
            }
        }

        public float DetectionRecoverySpeed
        {
            get { return detectionRecoverySpeed; }
            set { detectionRecoverySpeed = value; }
        }

        public float DetectionSpeed
        {
            get { return detectionSpeed; }
            set { detectionSpeed = value; }
        }

        public override Microsoft.Xna.Framework.BoundingSphere BoundingSphere
        {
            get
            {
                // Starts from the base sphere, then replaces the radius with AbductionRadius and
                // centers the sphere on Position.
                BoundingSphere boundingSphere = base.BoundingSphere;
                boundingSphere.Radius = UFO.AbductionRadius;
                boundingSphere.Center = this.Position;
                return boundingSphere;
            }
        }
        public override Matrix World
        {
            get
            {
                // With XNA's row-vector order, the LocalPosition offset is applied first, then
                // scaled, then moved to Position; Rotation is not part of this matrix.
                return Matrix.CreateTranslation(this.LocalPosition) *
                    Matrix.CreateScale(this.Scale) *
                    Matrix.CreateTranslation(this.Position);
            }
        }

        public UFO(Core core, Gameplay gameplay, UFOManager ufoManager, Player player, Vector3 position,
            float orientation, float speed, float detectionSpeed, float detectionRecoverySpeed)
        {
            this.gameplay = gameplay;
            this.DrawableObject = new DrawableObject(core, Models.ModelType.ufo_ufo);
            this.speed = speed;
            this.detectionSpeed = detectionSpeed;
            this.detectionRecoverySpeed = detectionRecoverySpeed;
            this.Position = position;
            // The orientation becomes a rotation about the Y axis.
            this.Rotation = new Vector3(0, orientation, 0);
            this.ufoManager = ufoManager;
            this.player = player;
        }

        public override void Update(GameTime gameTime)
        {
            // Every speed and the beam countdown are scaled by this value, so movement follows
            // frame time.
            long msElapsed = gameTime.ElapsedGameTime.Ticks / 1000;
            bool moveUfo;

            switch (this.ufoState)
            {
                case UfoStateTypes.Searching: //Search for kids, recover detection value.

                    moveUfo = true;

                    Vector3 newUfoPosition = this.Position;

                    //Go towards player if detected, otherwise search for kids.
                    if (this.PlayerDetectionValue > 0 && player.InvisibilityRemaining == 0f)
                    {
                        // Chasing needs any detection above 0 and no invisibility left.
                        Vector3 playerPosition = player.Position;
                        Vector3 directionToLook = playerPosition - Position;

                        // Direction is set to the raw offset to the player before the UFO moves
                        // along it at chaseSpeed.
                        this.Direction = directionToLook;

                        newUfoPosition += this.Direction * chaseSpeed * msElapsed;

                        //Prevent UFO from getting ahead of the player
                        if (directionToLook.Length() < ((playerPosition - newUfoPosition).Length()))
                        {
                            // If the step ends farther from the player than the UFO started, it
                            // has passed the player, so it lands exactly on the player instead.
                            // Example: starting 2 units away, a step that ends 3 units past the
                            // player lands on the player.
                            newUfoPosition = playerPosition;
                        }

                        this.Position = newUfoPosition;

                    }
                    else //No player detected
                    {
                        Vector3 position = Position;
                        // Wandering moves along the current Direction at the speed given to the
                        // constructor.
                        newUfoPosition = position + Direction * speed * msElapsed;

                        //If UFO is out of bounds
                        if (isUfoOutOfBounds(newUfoPosition))
                        {
                            //If new position is inside bounds, and old position is out of bounds, allow movement. This will let UFOs recover if they are moved out of bounds somehow.
                            if (isUfoOutOfBounds(position) == true)
                            {
                                // The new position is clamped only when the UFO is already
                                // outside, so it is pulled back to the edge. Example: with MaxX
                                // 100, a new X of 104 becomes 100.
                                if (newUfoPosition.X > ufoManager.MaxX) { newUfoPosition.X = ufoManager.MaxX; }
                                else if (newUfoPosition.X < ufoManager.MinX) { newUfoPosition.X = ufoManager.MinX; }

                                if (newUfoPosition.Z > ufoManager.MaxZ) {newUfoPosition.Z = ufoManager.MaxZ; }
                                else if (newUfoPosition.Z < ufoManager.MinZ) { newUfoPosition.Z = ufoManager.MinZ; }
                            }
                            else
                            {
                                //Flip rotation
                                this.Rotation = FlipRotation(Rotation);

                                // A UFO inside the bounds that would step out turns ±90° about Y
                                // and stays put for this frame; it tries the new heading on the
                                // next frame.
                                moveUfo = false;
                            }
                        }

                        //If new position is colliding with another UFO
                        if (CollisionHelper.isUFOColliding(ufoManager.Ufos, newUfoPosition, this) == true)
                        {
                            //If already colliding, allow to get away, as far as the bounds check above allows
                            if (CollisionHelper.isUFOColliding(ufoManager.Ufos, Position, this) == false)
                            {
                                // A fresh collision turns the UFO and cancels this frame's move,
                                // even a move that the bounds check just clamped. A UFO that
                                // already overlaps may move, so overlapping UFOs can separate.
                                Rotation = FlipRotation(Rotation);

                                moveUfo = false;
                            }
                        }

                        if (moveUfo == true)
                        {
                            this.Position = newUfoPosition;
                        }
                    }

                    //Detect player
                    if (CollisionHelper.isGameObjectColliding(player, this))
                    {
                        // Inside the sphere, detection rises while the player is visible and falls
                        // by the recovery speed while the player is not.
                        if (player.IsVisibleToUfo)
                        {
                            bool increasePlayerDetection = true;

                            foreach (UFO u in ufoManager.Ufos)
                            {
                                // Any other UFO with detection above 0 stops this one from raising
                                // its own, although this one can still lose detection through the
                                // branch below.
                                if (u != this && u.PlayerDetectionValue > 0f)
                                {
                                    increasePlayerDetection = false;
                                }
                            }

                            if (increasePlayerDetection)
                            {
                                this.PlayerDetectionValue += this.detectionSpeed * msElapsed;
                            }
                        }
                        else
                        {
                            this.PlayerDetectionValue -= this.detectionRecoverySpeed * msElapsed;
                        }

                    }
                    else //Player not in UFO
                    {
                        // Leaving the sphere resets detection at once instead of letting it
                        // recover gradually.
                        this.PlayerDetectionValue = 0f;
                    }

                    break;

                case UfoStateTypes.AdbuctingKids:

                    // The countdown must reach 0 or below before the beam starts.
                    if (timeToWaitBeforeBeam > 0)
                    {
                        timeToWaitBeforeBeam -= msElapsed;
                    }
                    else
                    {
                        bool sendMessage = false;

                        foreach (Kid k in kidsToAbduct)
                        {
                            // Captured kids are skipped; every other kid plays the abduction
                            // animation and rises by abductionBeamSpeed times msElapsed.
                            if (k.KidState != Kid.KidStateType.Captured)
                            {
                                k.AnimationState = Models.AnimationType.KidAbduction;
                                k.Position = new Vector3(k.Position.X, k.Position.Y + this.abductionBeamSpeed * msElapsed, k.Position.Z);

                                if (k.Position.Y > ufoHeight)
                                {
                                    k.KidState = Kid.KidStateType.Captured;
                                }
                                else
                                {
                                    // Any kid still at or below ufoHeight keeps the beam going for
                                    // another frame.
                                    sendMessage = true;
                                }
                            }
                        }
                        //Finished abducting, once every kid is captured.
                        if (!sendMessage)
                        {
                            if (gameplay != null)
                            {
                                // The first listed kid decides the reason. From GoingToKid the
                                // list holds only abductThisKid, which gives TooManyKidsAbducted.
                                // From GoingToPlayer the list is the player's KidsInBox, and
                                // unless its first kid is abductThisKid the result is
                                // BoxFellApart.
                                if (kidsToAbduct[0] != abductThisKid)
                                {
                                    gameplay.GameOver(GameOverMenu.GameOverReasonType.BoxFellApart);
                                }
                                else
                                {
                                    gameplay.GameOver(GameOverMenu.GameOverReasonType.TooManyKidsAbducted);
                                }
                            }
                            else //Test level
                            {
                                ufoManager.FinishedAbducting(new EventArgs());
                            }
                        }
                    }

                    break;

                case UfoStateTypes.AdbuctingPlayer:
                    if (timeToWaitBeforeBeam > 0)
                    {
                        timeToWaitBeforeBeam -= msElapsed;
                    }
                    else
                    {
                        // The player is lifted the same way as the kids; once above ufoHeight its
                        // state becomes Abducted, and the check below then calls GameOver with
                        // PlayerAbducted.
                        player.Position = new Vector3(player.Position.X, player.Position.Y + this.abductionBeamSpeed * msElapsed, player.Position.Z);

                        if (player.Position.Y > ufoHeight)
                        {
                            player.PlayerState = Player.PlayerStateType.Abducted;
                        }

                        if (player.PlayerState == Player.PlayerStateType.Abducted)
                        {
                            gameplay.GameOver(GameOverMenu.GameOverReasonType.PlayerAbducted);
                        }

                    }
                    break;

                case UfoStateTypes.GoingToPlayer:
                    #region Going to player
                    Vector3 newPosition = this.Position;
                    Vector3 playerPositionDTO = player.Position;
                    Vector3 directionToLookDTO = playerPositionDTO - Position;

                    this.Direction = directionToLookDTO;

                    // The approach runs at three times chaseSpeed, using the same overshoot rule
                    // as the Searching chase.
                    newPosition += this.Direction * (chaseSpeed * 3) * msElapsed;

                    //Prevent UFO from getting ahead of the player
                    if (directionToLookDTO.Length() < ((playerPositionDTO - newPosition).Length()))
                    {
                        newPosition = playerPositionDTO;
                        // On reaching the player, the UFO beams up the kids in the player's box
                        // rather than the player, after a countdown of 10000.
                        AbductKids(player.KidsInBox, 10000);
                    }

                    this.Position = newPosition;
                    #endregion
                    break;

                case UfoStateTypes.GoingToKid:
                    #region Going to kid
                    Vector3 newPosition2 = this.Position;
                    Vector3 positionKid = this.abductThisKid.Position;
                    Vector3 directionKid = positionKid - Position;

                    this.Direction = directionKid;

                    newPosition2 += this.Direction * (chaseSpeed * 3) * msElapsed;

                    //Prevent UFO from getting ahead of the kid
                    if (directionKid.Length() < ((positionKid - newPosition2).Length()))
                    {
                        newPosition2 = positionKid;
                        // The single target is wrapped in a new list so AbductKids can handle it
                        // like the box's kids; because the target is first in the list, the finish
                        // check reports TooManyKidsAbducted.
                        List<Kid> kinds = new List<Kid>();
                        kinds.Add(this.abductThisKid);
                        AbductKids(kinds, 10000);
                    }

                    this.Position = newPosition2;
                    #endregion
                    break;
            }


            base.Update(gameTime);
        }

        private Vector3 FlipRotation(Vector3 rotation)
        {
            // Next(0, 2) returns 0 or 1, which is mapped to -1 or +1, so the heading turns a
            // quarter turn one way or the other about Y with equal chance.
            int rand = HModelShared.RandomHelper.rand.Next(0, 2);

            if (rand == 0) { rand = -1; } else if (rand == 1) { rand = 1; } else { throw new System.InvalidProgramException("You programmed it wrong."); }

            return new Vector3(rotation.X, rotation.Y + rand * (float)Math.PI / 2, rotation.Z);
        }

        /// <summary>
        /// A position exactly on MinX, MaxX, MinZ or MaxZ counts as inside, so a position clamped
        /// to the edge passes this check.
        /// </summary>
        private bool isUfoOutOfBounds(Vector3 position)
        {
            if (position.X > ufoManager.MaxX || position.X < ufoManager.MinX || position.Z > ufoManager.MaxZ || position.Z < ufoManager.MinZ)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        public void GoToAndAbductKid(Kid kid)
        {
            // Only the target and the state change here; Update does the flying and starts the
            // beam on arrival.
            this.abductThisKid = kid;
            this.ufoState = UfoStateTypes.GoingToKid;
        }
        public void AbductKids(List<Kid> kids, long timeToWait)
        {
            // Sets the countdown first; Update lifts the kids once it runs out.
            this.timeToWaitBeforeBeam = timeToWait;
            this.ufoState = UfoStateTypes.AdbuctingKids;
            this.kidsToAbduct = kids;
        }

        public void AbudctPlayerInBox(long timeToWait)
        {
            // Unlike AbductKids, this keeps no list; Update lifts the shared player object
            // directly.
            this.timeToWaitBeforeBeam = timeToWait;
            this.ufoState = UfoStateTypes.AdbuctingPlayer;
        }
    }
}
