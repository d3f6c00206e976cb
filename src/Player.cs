/*
 * Drives the player's box each frame: it reads keyboard or gamepad movement, turns that input into
 * a heading relative to the camera, and turns and moves the box with collision sliding. It also
 * drains juice, invisibility and box condition over time. The kids under the box are kept in
 * KidsInBox, and the position, opacity and animation-state setters push each change to every kid
 * in it. PlayerState sets the camera mode and the animation state, and PlayerAnimationState starts
 * clips and sets kid states. SetupPlayer must run after construction and before Update or any
 * setter that walks KidsInBox, because that list is created there.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Hideout
{
    public class Player : GameObject
    {
        /// <summary>
        /// Speeds and rates are per elapsed unit as Update measures it (ticks / 1000, so one unit
        /// is 0.1 ms). At 0.0075 per unit the box covers 75 world units per second at full walking
        /// speed.
        /// </summary>
        private const float maxMovementSpeed = 0.0075f;
        private const float maxRunningSpeed = 0.0075f;
        /// <summary>
        /// With juice the cap rises to 0.02 per unit, which is 200 world units per second.
        /// </summary>
        private const float maxJuiceSpeed = 0.02f;
        /// <summary>
        /// Subtracted per elapsed unit, so a full juice value of 1 lasts 100000 units, which is 10
        /// seconds. The invisibility rate below gives the same 10 seconds.
        /// </summary>
        private const float juiceDrinkingSpeed = 0.00001f; 
        private const float invisibilityUsageSpeed = 0.00001f; 
        /// <summary>
        /// This is 0.001 radians per unit, or 10 rad/s. It is also the snap tolerance per frame in
        /// Update: at 166 units per frame (60 fps) that is 0.166 rad.
        /// </summary>
        private const float maxRotateSpeed = 0.001f;
        /// <summary>
        /// This is large next to maxRotateSpeed, so one frame's acceleration (50 * 166 = 8300) is
        /// always clamped by CurrentRotationSpeed, and turning reaches full speed at once.
        /// </summary>
        private const float rotateAccelleration = 50f;
        /// <summary>
        /// Moving BoxHeight from 0 to 1 takes about 1111 units, roughly 0.11 s.
        /// </summary>
        private const float sitStandSpeed = 0.0009f;
        /// <summary>
        /// BoxHeight is multiplied by this to give the local Y offset, so a fully raised box sits
        /// 1.2 up.
        /// </summary>
        private const float standingPosition = 1.2f;
        
        /// <summary>
        /// The visual state; it picks the clip that plays and the state given to each kid under the
        /// box.
        /// </summary>
        public enum PlayerAnimationStateType : int
        {
            Moving = 0,
            Stopped,
            InBoxAbduction,
            BoxFallingAppart
        }

        /// <summary>
        /// The gameplay state. Update only reads input while this is Active, and PlayerState's
        /// setter switches the camera and animation to match.
        /// </summary>
        public enum PlayerStateType : int
        {
            Active = 0,
            InBoxAbduction,
            OutOfBoxAbduction,
            NbHoodAbduction,
            Abducted
        }

        private Core core;
        
        //cameras 
        private ThirdPersonCamera camera;
        public ThirdPersonCamera Camera { 
            get{ return camera; }
            set{ camera = value; }
        }

        //keys and controls
        private KeyboardState previousKeyboardState = new KeyboardState();
        /// <summary>
        /// Filled from Keyboard.GetState only while Active and not Cinematic. The previous copy is
        /// kept one frame behind.
        /// </summary>
        private KeyboardState currentKeyboardState;

        private GamePadState previousGamePadState = new GamePadState();
        private GamePadState currentGamePadState;

        /// <summary>
        /// Slot 0 holds forward/backward and slot 1 holds left/right, each reset to NoKey every
        /// input frame.
        /// </summary>
        private InputKeys.PlayerActions[] currentMovementInput;
        
        //forward and left vectors
        public Vector3 CamForward
        {
            // Flattens the camera's forward onto the XZ plane and normalizes it, so movement stays
            // horizontal whatever the camera pitch. A player built without a camera gets
            // Vector3.Zero.
            get
            {
                if (camera != null)
                {
                    return Vector3.Normalize(new Vector3(camera.Forward.X,0,camera.Forward.Z));
                }
                else
                {
                    return Vector3.Zero;
                }
            }
        }

        private Vector3 CamLeft
        {
            get 
            {
                // Rotating the flat forward by +90 degrees about Y gives left; CamRight below uses
                // -90 degrees.
                return Vector3.TransformNormal(CamForward, Matrix.CreateRotationY(MathHelper.PiOver2));
            }
        }

        private Vector3 CamRight
        {
            get 
            {
                return Vector3.TransformNormal(CamForward, Matrix.CreateRotationY(-MathHelper.PiOver2));
            }
        }

        private float juiceRemaining;
        public float JuiceRemaining
        {
            get { return juiceRemaining; }
            // Clamped to [0, 1]. Update subtracts from it every frame, and a value of 0 turns off
            // the juice speed cap and acceleration.
            set
            {
                if (value > 1)
                {
                    juiceRemaining = 1;
                }
                else
                {
                    if (value < 0)
                    {
                        juiceRemaining = 0;
                    }
                    else
                    {
                        juiceRemaining = value;
                    }
                }
            }
        }

        private float invisibilityRemaining;
        public float InvisibilityRemaining
        {
            get { return invisibilityRemaining; }
            // Clamped to [0, 1]. Any value above 0 makes the box 25% opaque, and 0 restores full
            // opacity. The result is then copied to every kid's legs, so KidsInBox must already
            // exist when this is set.
            set
            {
                if (value >= 1)
                {
                    DrawableObject.Opacity = 0.25f;
                    invisibilityRemaining = 1;
                }
                else
                {
                    if (value <= 0)
                    {
                        DrawableObject.Opacity = 1f;
                        invisibilityRemaining = 0;
                    }
                    else
                    {
                        DrawableObject.Opacity = 0.25f;
                        invisibilityRemaining = value;
                    }
                }
                UpdateKidsOpacity();
            }
        }

        private float currentMovementSpeed;
        public float CurrentMovementSpeed
        {
            get
            {
                return currentMovementSpeed;
            }
            // The cap depends on juice at the moment of assignment: 0.02 while any juice remains,
            // otherwise 0.0075. When juice runs out mid-run, the next assignment in Update pulls
            // the speed down to 0.0075.
            set
            {
                if (value > (JuiceRemaining>0? maxJuiceSpeed : maxMovementSpeed))
                {
                    currentMovementSpeed = JuiceRemaining > 0 ? maxJuiceSpeed : maxMovementSpeed;
                }
                else
                {
                    if (value < 0)
                    {
                        currentMovementSpeed = 0;
                    }
                    else
                    {
                        currentMovementSpeed = value;
                    }
                }
            }
        }

        /// <summary>
        /// Without juice, reaching 0.0075 from rest takes 7500 units (0.75 s). With juice, reaching
        /// 0.02 takes 200 units (20 ms).
        /// </summary>
        private float movementAcceleration
        {
            get
            {
                if (JuiceRemaining > 0)
                {
                    return 0.0001f;
                }
                return 0.000001f;
            }
        }

        /// <summary>
        /// Without juice, stopping from 0.0075 takes 3750 units (0.375 s), half the time of
        /// accelerating.
        /// </summary>
        private float movementDeceleration
        {
            get
            {
                if (JuiceRemaining > 0)
                {
                    return -0.0001f;
                }
                return -0.000002f;
            }
        }

        private bool isMoving;
        public bool IsMoving
        {
            get
            {
                return isMoving;
            }
            // Every assignment sets the animation state, even if the value is unchanged, which
            // also re-applies the kid state. Update avoids this by assigning only on a change.
            set
            {
                isMoving = value;
                if (value)
                {
                    PlayerAnimationState = PlayerAnimationStateType.Moving;
                }
                else
                {
                    PlayerAnimationState = PlayerAnimationStateType.Stopped;
                }
            }
        }

        /// <summary>
        /// The desired horizontal direction from this frame's input. Vector3.Zero means no movement
        /// input.
        /// </summary>
        Vector3 targetDirection;

        private float currentRotationSpeed;
        public float CurrentRotationSpeed
        {
            get
            {
                return currentRotationSpeed;
            }
            set
            {
                // Clamped to ±maxRotateSpeed, which caps the turn per frame in Update at 0.001 *
                // elapsed units.
                if (value > maxRotateSpeed)
                {
                    currentRotationSpeed = maxRotateSpeed;
                }
                else
                {
                    if (value < -maxRotateSpeed)
                    {
                        currentRotationSpeed = -maxRotateSpeed;
                    }
                    else
                    {
                        currentRotationSpeed = value;
                    }
                }
            }
        }

        enum RotationType : int
        {
            Positive = 0,
            Negative,
            None
        }


        /// <summary>
        /// Holds the last value from HowShouldIRotate; Update uses it to decide how to change
        /// CurrentRotationSpeed.
        /// </summary>
        RotationType rotationDirection;

        /// <summary>
        /// When true, an Active player skips input, turning and movement, but juice, invisibility,
        /// kids and the base update still advance.
        /// </summary>
        public bool Cinematic = false;
        protected override void updateBoundingBoxScaleAndRotation()
        {
            // Takes the model's bounding box as it is, with no scale or rotation applied.
            scaledAndRotatedBoundingBox = DrawableObject.DrawableModel.BoundingBox;
        }

        public override Vector3 Position
        {
            set
            {
                // Setting the base position and then moving every kid keeps the kids under the
                // box. This needs KidsInBox to be non-null, which SetupPlayer ensures before it
                // assigns Position.
                base.Position = value;
                UpdateKidPositions();
            }
        }

        List<Kid> kidsInBox;
        public List<Kid> KidsInBox
        {
            get
            {
                return kidsInBox;
            }
            set
            {
                kidsInBox = value;
            }
        }
        
        Kid playerKid;
        public Kid PlayerKid
        {
            get
            {
                return playerKid;
            }
            set
            {
                playerKid = value;
            }
        }

        public bool IsVisibleToUfo
        {
            get
            {
                // InvisibilityRemaining is clamped to exactly 0 when drained, so the equality test
                // holds once it runs out.
                if(isMoving && InvisibilityRemaining == 0 && playerState == PlayerStateType.Active)
                    return true;
                else
                    return false;
            }
        }

        private float boxCondition = 1;
        /// <summary>
        /// With speed counted at most 0.0075 in DegradeBoxCondition, condition drops by 1.5e-6 per
        /// unit while moving. A full box lasts about 666667 units, or 67 seconds of full-speed
        /// movement.
        /// </summary>
        private float boxDegradeSpeed = 0.0002f;
        public float BoxCondition
        {
            get
            {
                return boxCondition;
            }
            set
            {
                // The rip sound plays only on the assignment that crosses from at least 0.25 to
                // below it, so it sounds once per crossing and not every frame after.
                if(value < 0.25f && boxCondition >= 0.25f)
                    AudioHelper.PlaySoundEffect(AudioHelper.SoundEffectType.PaperRip);
                if (value > 1)
                {
                    boxCondition = 1;
                }
                else
                {
                    if (value < 0)
                    {
                        boxCondition = 0;
                    }
                    else
                    {
                        boxCondition = value;
                    }
                }
            }
        }

        private float boxHeight = 0;
        public float BoxHeight
        {
            get
            {
                return boxHeight;
            }
            set
            {
                if (value > 1)
                {
                    boxHeight = 1f;
                }
                else
                {
                    if (value < 0)
                    {
                        boxHeight = 0;
                    }
                    else
                    {
                        boxHeight = value;
                    }
                }
                // Writing the clamped height into LocalPosition.Y raises or lowers the box: for
                // example, a height of 0.5 gives a Y of 0.6.
                LocalPosition = new Vector3( LocalPosition.X, boxHeight * standingPosition, LocalPosition.Z);
            }
        }

        private PlayerStateType playerState;
        public PlayerStateType PlayerState
        {
            get
            {
                return playerState;
            }
            set
            {
                // Side effects run before playerState is assigned, so in these cases the old state
                // is still readable. A state with no case here, such as NbHoodAbduction, is only
                // stored.
                switch (value)
                {
                    case PlayerStateType.InBoxAbduction:
                        if (camera != null)
                        {
                            camera.CameraMode = ThirdPersonCamera.CameraModeTypes.SitAndWatch;
                        }
                        PlayerAnimationState = PlayerAnimationStateType.InBoxAbduction;

                        break;
                        
                    case PlayerStateType.Active:

                        if (camera != null)
                        {
                            camera.CameraMode = ThirdPersonCamera.CameraModeTypes.Interactive;
                        }
                        // On returning to Active, the animation is put back to match whether the
                        // box was moving.
                        if (IsMoving)
                        {
                            PlayerAnimationState = PlayerAnimationStateType.Moving;
                        }
                        else
                        {
                            PlayerAnimationState = PlayerAnimationStateType.Stopped;
                        }
                       
                        break;

                    case PlayerStateType.OutOfBoxAbduction:

                        if (camera != null)
                        {
                            camera.CameraMode = ThirdPersonCamera.CameraModeTypes.SitAndWatch;
                        }
                        PlayerAnimationState = PlayerAnimationStateType.BoxFallingAppart;

                        break;

                    case PlayerStateType.Abducted:
                        // Hides the box and every kid in it. KidsInBox must be non-null at this
                        // point.
                        DrawableObject.Visible = false;
                        foreach (Kid kid in KidsInBox)
                        {
                            kid.DrawableObject.Visible = false;
                        }
                        break;
                }
                //don't forget to set the new state at the end 
                playerState = value;
            }
        }

        private PlayerAnimationStateType playerAnimationState;
        public PlayerAnimationStateType PlayerAnimationState
        {
            get
            {
                return playerAnimationState;
            }
            set
            {
                // Looping is reset to on only when the state changes. BoxFallingAppart then turns
                // it off so that clip plays once.
                if (playerAnimationState != value)
                {
                    DrawableObject.AnimationPlayer.BolIsLooping = true;
                }
                switch (value)
                {
                    case PlayerAnimationStateType.Moving:
                        // Each clip is restarted only on a change, so setting the same state again
                        // does not restart the animation; the kid states are still re-applied
                        // every call.
                        if (playerAnimationState != value)
                        {
                            DrawableObject.AnimationPlayer.StartClip(DrawableObject.DrawableModel.HModel.SkinningData.AnimationClips[Models.animationList[Models.AnimationType.BoxMoving]], false);
                        }
                        SetKidsInBoxStates(Kid.KidStateType.RunningUnderBox);
                        break;

                    case PlayerAnimationStateType.BoxFallingAppart:
                        DrawableObject.AnimationPlayer.BolIsLooping = false;
                        if (playerAnimationState != value)
                        {
                            DrawableObject.AnimationPlayer.StartClip(DrawableObject.DrawableModel.HModel.SkinningData.AnimationClips[Models.animationList[Models.AnimationType.BoxFallingAppart]], false);
                        }
                        SetKidsInBoxStates(Kid.KidStateType.AboutToBeAbductedOutsideOfBox);
                        break;

                    case PlayerAnimationStateType.InBoxAbduction:
                        if (playerAnimationState != value)
                        {
                            // The in-box abduction reuses the moving clip, while the kids get a
                            // different state.
                            DrawableObject.AnimationPlayer.StartClip(DrawableObject.DrawableModel.HModel.SkinningData.AnimationClips[Models.animationList[Models.AnimationType.BoxMoving]], false);
                        }
                        SetKidsInBoxStates(Kid.KidStateType.BeingAbductedInsideBox);
                        break;

                    case PlayerAnimationStateType.Stopped:
                        if (playerAnimationState != value)
                        {
                            DrawableObject.AnimationPlayer.StartClip(DrawableObject.DrawableModel.HModel.SkinningData.AnimationClips[Models.animationList[Models.AnimationType.BoxStopped]], false);
                        }
                        SetKidsInBoxStates(Kid.KidStateType.StandingUnderBox);
                        break;
                        
                }
                
                //don't forget to set the new state at the end 
                playerAnimationState = value;
            }
        }


        public Player(Core core, bool dummie)
        {
            this.core = core;
            DrawableObject = new DrawableObject(core, Models.ModelType.otr_box);
            if (!dummie)
            {
                camera = new ThirdPersonCamera(core, this);
                core.Components.Add(camera);
            }

            previousKeyboardState = new KeyboardState();
            // Two slots: one for the forward/backward axis and one for the left/right axis.
            currentMovementInput = new InputKeys.PlayerActions[2];  
        }

        public void SetupPlayer(Vector3 startingPosition, float startingRotation)
        {
            DrawableObject.Visible = true;
            // The kid list must exist before Position, PlayerState and InvisibilityRemaining are
            // set below, because all of their setters walk it.
            kidsInBox = new List<Kid>();
            // The player kid is created at the old position; the Position assignment that follows
            // moves it, along with the rest of KidsInBox, to the start point.
            playerKid = new Kid(core, Kid.GetPlayerKidType(PlayerInfo.BoxArt), Position, Rotation.Y);
            playerKid.KidState = Kid.KidStateType.StandingUnderBox;
            KidsInBox.Add(PlayerKid);
            

            Position = startingPosition;
            Rotation = new Vector3(0, startingRotation, 0);

            currentMovementSpeed = 0;
            currentRotationSpeed = 0;

            // Going Active switches the camera to Interactive and sets the animation from
            // IsMoving, which in turn sets the kid states.
            PlayerState = PlayerStateType.Active;
            if (camera != null)
            {
                camera.setupCamera(this);
            }

            InvisibilityRemaining = 0;
            JuiceRemaining = 0;
            // A default GameTime has zero elapsed time, so this pass moves and drains nothing. It
            // reads input and syncs the kids and the base object to the new setup.
            Update(new GameTime(), new List<GameObject>(), new List<GameObject>());
        }



        private void UpdateKidPositions()
        {
            foreach (Kid kid in KidsInBox)
            {
                kid.Position = Position;
                kid.Rotation = Rotation;
            }
        }

        private void SetKidsInBoxStates(Kid.KidStateType kidStateType)
        {
            foreach (Kid kid in KidsInBox)
            {
                kid.KidState = kidStateType;
            }
        }

        private void UpdateKidsOpacity()
        {
            foreach (Kid kid in KidsInBox)
            {
                    kid.Legs.DrawableObject.Opacity = DrawableObject.Opacity;
            }
        }


        public void Update(GameTime gameTime, List<GameObject> collidableObjects1, List<GameObject> collidableObjects2)
        {
            // ElapsedGameTime ticks are 100 ns each, so dividing by 1000 gives units of 0.1 ms. A
            // 60 fps frame (166667 ticks) yields 166.
            long elapsedTime = gameTime.ElapsedGameTime.Ticks / 1000;
            // The JuiceRemaining and InvisibilityRemaining setters clamp at 0, so drain never goes
            // negative. The invisibility setter also refreshes opacity every frame.
            JuiceRemaining -= juiceDrinkingSpeed * elapsedTime;
            InvisibilityRemaining -= invisibilityUsageSpeed * elapsedTime;
            bool controllerMovement = false;
            // The player kid is one of kidsInBox, so it updates once a frame with them below.
            switch (playerState)
            {
                case PlayerStateType.InBoxAbduction:
                    break;

                case PlayerStateType.OutOfBoxAbduction:
                    SitDown(elapsedTime);
                    break;

                case PlayerStateType.Active:
                    if (!Cinematic)
                    {
                        previousKeyboardState = currentKeyboardState;
                        currentKeyboardState = Keyboard.GetState();

                        previousGamePadState = currentGamePadState;
                        currentGamePadState = GamePad.GetState(InputKeys.PlayerIndex);

                        // The stick counts as active if it is off-centre now or was last frame. On
                        // the frame after release this stays true, the length is 0, and the speed
                        // is set straight to 0 rather than decelerating.
                        controllerMovement = !(currentGamePadState.ThumbSticks.Left.X == 0 && currentGamePadState.ThumbSticks.Left.Y == 0 
                            && previousGamePadState.ThumbSticks.Left.X == 0 && previousGamePadState.ThumbSticks.Left.Y == 0);

                        currentMovementInput[0] = InputKeys.PlayerActions.NoKey;
                        currentMovementInput[1] = InputKeys.PlayerActions.NoKey;
                        if (currentKeyboardState.IsKeyDown(InputKeys.keysDictionary[InputKeys.PlayerActions.MoveBackwards]))
                        {
                            currentMovementInput[0] = InputKeys.PlayerActions.MoveBackwards;
                        }
                        // Forward is checked after backward, so when both are held forward wins.
                        // In the same way, right wins over left.
                        if (currentKeyboardState.IsKeyDown(InputKeys.keysDictionary[InputKeys.PlayerActions.MoveForward]))
                        {
                            currentMovementInput[0] = InputKeys.PlayerActions.MoveForward;
                        }
                        if (currentKeyboardState.IsKeyDown(InputKeys.keysDictionary[InputKeys.PlayerActions.MoveLeft]))
                        {
                            currentMovementInput[1] = InputKeys.PlayerActions.MoveLeft;
                        }
                        if (currentKeyboardState.IsKeyDown(InputKeys.keysDictionary[InputKeys.PlayerActions.MoveRight]))
                        {
                            currentMovementInput[1] = InputKeys.PlayerActions.MoveRight;
                        }

                        if(controllerMovement)
                        {
                            targetDirection = getInputMovementDirection(currentGamePadState.ThumbSticks.Left.X,
                                                                        currentGamePadState.ThumbSticks.Left.Y);
                            float length = targetDirection.Length();
                            // Stick deflection scales the speed directly: half-tilt without juice
                            // gives 0.00375. A diagonal longer than 1 is capped by the
                            // CurrentMovementSpeed setter.
                            CurrentMovementSpeed = JuiceRemaining > 0 ? maxJuiceSpeed * length : maxMovementSpeed * length;
                        }
                        else
                        {
                            targetDirection = getInputMovementDirection(currentMovementInput);
                        }
                        
                        
                        
                        // With no input the box lowers and, for keyboard, slows down. Position is
                        // still advanced below, so it coasts along its current Direction until the
                        // speed reaches 0.
                        if (targetDirection == Vector3.Zero)
                        {
                            if (IsMoving)
                            {
                                IsMoving = false;
                            }
                            SitDown(elapsedTime);
                            if(!controllerMovement)
                                CurrentMovementSpeed += movementDeceleration * elapsedTime;
                        }
                        else
                        {
                            if (!IsMoving)
                            {
                                IsMoving = true;
                            }
                            StandUp(elapsedTime);
                            if(!controllerMovement)
                                CurrentMovementSpeed += movementAcceleration * elapsedTime;
                            DegradeBoxCondition(elapsedTime);
                            // The target heading comes from the input vector. A value outside [-π,
                            // π] is wrapped by subtracting the nearest whole number of turns: 4
                            // rad gives round(4 / 6.283) = 1, so 4 - 6.283 = -2.28.
                            float fixedDirection = HMathHelper.GetAngleFromVector(targetDirection);

                            if (fixedDirection > Math.PI || fixedDirection < -Math.PI)
                            {
                                float resizedangle = (float)Math.Round(fixedDirection / (MathHelper.TwoPi));
                                fixedDirection -= resizedangle * MathHelper.Pi * 2;
                            }

                            // This is the same amount that one frame at full turn speed rotates,
                            // so inside this band the heading snaps to the target instead of
                            // overshooting back and forth.
                            float increment = Math.Abs(maxRotateSpeed) * elapsedTime;
                            if (Rotation.Y > (fixedDirection + increment) || Rotation.Y < (fixedDirection - increment)) 
                            {
                                rotationDirection = HowShouldIRotate(Rotation.Y, fixedDirection, elapsedTime);
                                switch (rotationDirection)
                                {
                                    case RotationType.Positive:
                                        // Turning in the opposite direction first drops any speed
                                        // in the old direction to 0, so the box does not keep
                                        // swinging the wrong way.
                                        if (CurrentRotationSpeed < 0)
                                        {
                                            CurrentRotationSpeed = 0;
                                        }
                                        CurrentRotationSpeed += rotateAccelleration * elapsedTime;
                                        break;
                                    case RotationType.Negative:
                                        if (CurrentRotationSpeed > 0)
                                        {
                                            CurrentRotationSpeed = 0;
                                        }
                                        CurrentRotationSpeed -= rotateAccelleration * elapsedTime;
                                        break;
                                    case RotationType.None:
                                        CurrentRotationSpeed = 0;
                                        break;
                                }

                                // The new heading is kept in [-π, π]: for example, 3.1 + 0.166 =
                                // 3.266 exceeds π, so it becomes 3.266 - 6.283 = -3.017.
                                float heading = Rotation.Y +
                                    (CurrentRotationSpeed * elapsedTime);

                                if (heading > MathHelper.Pi)
                                {
                                    heading -= MathHelper.TwoPi;
                                }

                                if (heading < -MathHelper.Pi)
                                {
                                    heading += MathHelper.TwoPi;
                                }
                                Rotation = new Vector3(Rotation.X, heading, Rotation.Z);
                            }
                            else
                            {
                                Rotation = new Vector3(Rotation.X, fixedDirection, Rotation.Z);
                                // Reaching the target zeroes turn speed, so the next turn starts
                                // from rest.
                                currentRotationSpeed = 0;
                            }
                        }

                        Vector3 oldPosition = Position;
                        // Movement follows the inherited Direction, not targetDirection, so the
                        // box travels where it faces and curves toward the input as it turns.
                        Position = Position + CurrentMovementSpeed * Direction * elapsedTime;
                        // The old position is passed so the collision helper can compare it with
                        // the new one against both object lists.
                        CollisionHelper.ColideNSlide(this, oldPosition , collidableObjects1, collidableObjects2);

                        
                    }
                    break;
            }
            
            UpdateAnimationState();

            foreach (Kid myKid in kidsInBox)
            {
                // Kids update in every player state, including abductions and cinematics, so their
                // animations keep running.
                myKid.Update(gameTime);
            }
            
            base.Update(gameTime);
        }


        /// <summary>
        /// Builds the direction from the camera's flat forward and right, scaled by the left
        /// stick's current Y and X. The result's length follows the stick deflection and is not
        /// normalized.
        /// </summary>
        private Vector3 getInputMovementDirection(float X, float Y)
        {
            Vector3 direction = Vector3.Zero;


            direction += Vector3.Normalize(CamForward) * currentGamePadState.ThumbSticks.Left.Y;
            direction += Vector3.Normalize(CamRight) * currentGamePadState.ThumbSticks.Left.X;

            return direction;
        }

        /// <summary>
        /// Starts from the forward or backward axis, then adds left or right and normalizes again.
        /// Forward plus right therefore gives a unit diagonal, and no keys gives Vector3.Zero.
        /// </summary>
        private Vector3 getInputMovementDirection(InputKeys.PlayerActions[] currentMovementInput)
        {
            Vector3 direction = Vector3.Zero;
            
            switch (currentMovementInput[0])
            {
                case InputKeys.PlayerActions.MoveForward:
                    direction = Vector3.Normalize(CamForward);     
                    break;
                case InputKeys.PlayerActions.MoveBackwards:
                    direction = Vector3.Normalize(-CamForward);
                    break;
            }
            switch (currentMovementInput[1])
            {
                case InputKeys.PlayerActions.MoveRight:
                    direction = Vector3.Normalize(CamRight + direction);
                    break;
                case InputKeys.PlayerActions.MoveLeft:
                    direction = Vector3.Normalize(CamLeft + direction);
                    break;
            }

            return direction;
        }

        private void UpdateAnimationState()
        {    
            switch (PlayerAnimationState)
            {
                case PlayerAnimationStateType.Moving:
                    break;
                case PlayerAnimationStateType.Stopped:
                    break;
                case PlayerAnimationStateType.BoxFallingAppart:
                    break;
            }
        }

        /// <summary>
        /// Speeds above walking pace count as walking pace, so juice-boosted speed wears the box no
        /// faster than a full walk.
        /// </summary>
        private void DegradeBoxCondition(long time)
        {
            if (currentMovementSpeed > maxMovementSpeed) //if running faster than max
            {
                BoxCondition -= maxMovementSpeed * boxDegradeSpeed * time;
                return;
            }
            BoxCondition -= currentMovementSpeed * boxDegradeSpeed * time;
        }

        /// <summary>
        /// Compares the gap to the target now with the gap after one full positive step. If the
        /// step shrinks the gap, turn positive; otherwise turn negative.
        /// </summary>
        private RotationType HowShouldIRotate(float variableAngle, float fixedAngle,float time)
        {
            float backwardsDifference = HMathHelper.DifferenceBetweenAngles(variableAngle, fixedAngle);
            float forwardsDifference = HMathHelper.DifferenceBetweenAngles(variableAngle + (maxRotateSpeed*time), fixedAngle);
            if (forwardsDifference < backwardsDifference)
            {
                return RotationType.Positive;
            }
            else
            {
                return RotationType.Negative;
            }
        }

        /// <summary>
        /// BoxHeight clamps to [0, 1] and moves the box's local Y. Update calls this when idle or
        /// during the out-of-box abduction, and calls StandUp while moving.
        /// </summary>
        public void SitDown(long time)
        {
            BoxHeight -= sitStandSpeed * time;
        }
        public void StandUp(long time)
        {
            BoxHeight += sitStandSpeed * time;
        }

        public override void Draw(Camera camera)
        {
            // The player kid is drawn, then every kid in the list, then the box itself on top
            // through the base Draw.
            playerKid.Draw(camera);
            foreach (Kid kid in kidsInBox)
            {
                kid.Draw(camera);
            }
            base.Draw(camera);
        }

        public void Draw()
        {
            if (camera != null)
            {
                Draw(camera);
            }
        }

        public void Close()
        {
            // The null check covers a player that was constructed but never passed through
            // SetupPlayer.
            if (kidsInBox != null)
            {
                kidsInBox.Clear();
            }
            if (camera != null)
            {
            
                // The camera is removed from the core's components before it is closed and
                // disposed, so it is no longer updated. Setting the field to null then makes later
                // calls to Draw() do nothing.
                core.Components.Remove(camera);
                camera.Close();
                if (camera != null)
                {
                    camera.Dispose();
                }
                camera = null;
            }
        }


    }
}
