/*
 * Holds a look-at camera as an XNA game component and exposes its view, projection and combined
 * view-projection matrices for drawing. Setting Position or CameraTarget only marks the view
 * dirty, and the view and combined matrix are rebuilt in the next Update. Changing field of view,
 * aspect ratio or a clip distance rebuilds the projection at once. The constructor fills in
 * defaults and runs one Update so every matrix exists before the first draw. The debug-control
 * methods let an IDebugControllable driver move the position and target with two sticks, and use
 * the triggers for height or zoom, scaled by elapsed time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Hideout
{
    public class Camera : GameComponent, IDebugControllable
    {
        protected Core core;

        /// <summary>
        /// Subclasses that write position or cameraTarget directly skip the dirty flag, so the view
        /// stays stale until a property setter or UpdateView runs.
        /// </summary>
        protected Vector3 position;
        protected Vector3 cameraTarget;

        private float fieldOfView;
        private float aspectRatio;
        private float farClip;
        private float nearClip;
        private Matrix view;
        private Matrix projection;
        /// <summary>
        /// Recomputed in UpdateView and whenever the projection is rebuilt.
        /// </summary>
        private Matrix viewProjection;

        private bool lockCameraAndTarget;
        private enum TriggerMode
        {
            Position,
            Target,
            Zoom,
        }
        private TriggerMode triggerMode;

        /// <summary>
        /// Starts true so the first Update builds the view; the Position and CameraTarget setters
        /// set it and Update clears it.
        /// </summary>
        private bool updateViewMatrix = true;

        public Vector3 Position
        {
            get { return position; }
            set { position = value; updateViewMatrix = true; }
        }

        public Vector3 CameraTarget
        {
            get { return cameraTarget; }
            set { cameraTarget = value; updateViewMatrix = true; }
        }

        /// <summary>
        /// Not normalized: its length is the distance from position to target, e.g. a camera at
        /// (0,5,100) looking at the origin gives (0,-5,-100).
        /// </summary>
        public Vector3 Forward { get { return cameraTarget - position; } }

        public float FieldOfView
        {
            get { return fieldOfView; }
            set
            {
                // Clamps into the open range (0, π) that CreatePerspectiveFieldOfView accepts: π
                // or more becomes just under π, and zero or less becomes 0.0001.
                if (value >= MathHelper.Pi)
                {
                    fieldOfView = 3.1414928f;
                }
                else if (value <= 0f)
                {
                    fieldOfView = 0.0001f;
                }
                else
                    fieldOfView = value;
                CacheProjection();
            }
        }

        public float AspectRatio
        {
            get { return aspectRatio; }
            set { aspectRatio = value; CacheProjection(); }
        }

        public float FarClip
        {
            get { return farClip; }
            set { farClip = value; CacheProjection(); }
        }

        public float NearClip
        {
            get { return nearClip; }
            set { nearClip = value; CacheProjection(); }
        }

        public Matrix View { get { return view; } }
        public Matrix Projection { get { return projection; } }
        public Matrix ViewProjection { get { return viewProjection; } }

        public Camera(Core core)
            : base(core)
        {
            this.core = core;

            // XNA updates components in ascending UpdateOrder, so a high value lets components
            // with lower orders move the camera before its view is rebuilt in the same frame.
            UpdateOrder = 1000;

            // The target is never set here, so it keeps its default of the origin and the camera
            // starts looking at it from (0,5,100).
            Position = new Vector3(0, 5, 100);

            // SetDefaults builds the projection while view is still the default matrix, so
            // viewProjection is only right after the forced Update below.
            SetDefaults();
            Update(new GameTime(TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero, false)); // Force an update just so the camera has all its matrices calculated for the first draw
        }

        private void SetDefaults()
        {
            fieldOfView = MathHelper.ToRadians(54.43f);
            // Width over height of the back buffer, e.g. 1280 by 720 gives about 1.78.
            aspectRatio = core.GraphicsDevice.PresentationParameters.BackBufferWidth / (float)core.GraphicsDevice.PresentationParameters.BackBufferHeight;
            nearClip = 0.1f;
            farClip = 500000f;
            CacheProjection();
        }

        public override void Update(GameTime gameTime)
        {
            // Reading View right after setting Position still returns the old matrix until this
            // runs or UpdateView is called directly.
            if (updateViewMatrix)
            {
                UpdateView();
                updateViewMatrix = false;
            }

            base.Update(gameTime);
        }

        private void CacheProjection()
        {
            projection = Matrix.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearClip, farClip);
            // View comes first, so with XNA's row vectors a point goes through the view and then
            // the projection.
            viewProjection = view * projection;
        }

        public void UpdateView()
        {
            // Vector3.Up is the up hint, so the target must not lie straight above or below the
            // position.
            view = Matrix.CreateLookAt(position, cameraTarget, Vector3.Up);
            viewProjection = view * projection;
        }

        #region Debug controls
        public virtual string ControllableName()
        {
            return "Camera";
        }
        public virtual string LeftXDisplay()
        {
            return "PosX: " + Position.X;
        }
        public virtual string LeftYDisplay()
        {
            // Stick Y is mapped to Z in ModifyFloatLeftY, so the label shows PosZ.
            return "PosZ: " + Position.Z;
        }
        public virtual string RightXDisplay()
        {
            return "TargetX: " + cameraTarget.X;
        }
        public virtual string RightYDisplay()
        {
            return "TargetZ: " + cameraTarget.Z;
        }
        public virtual string TriggersDisplay()
        {
            switch (triggerMode)
            {
                case TriggerMode.Position:
                    return "PosY: " + position.Y;
                case TriggerMode.Target:
                    return "TargetY: " + cameraTarget.Y;
                case TriggerMode.Zoom:
                default:
                    return "FoV: " + fieldOfView;
            }
        }

        public virtual string LeftModeDisplay()
        {
            if (lockCameraAndTarget)
            {
                return "Locked";
            }
            else
            {
                return "Only Pos";
            }
        }
        public virtual string RightModeDisplay()
        {
            return "Default";
        }
        public virtual string TriggersModeDisplay()
        {
            switch (triggerMode)
            {
                case TriggerMode.Position:
                    return "Pos";
                case TriggerMode.Target:
                    return "Target";
                case TriggerMode.Zoom:
                default:
                    return "FoV";
            }
        }

        public virtual void SwitchLeftModeForward()
        {
            // Only two left modes exist, so forward and backward both just toggle the lock.
            lockCameraAndTarget = !lockCameraAndTarget;
        }
        public virtual void SwitchLeftModeBackward()
        {
            lockCameraAndTarget = !lockCameraAndTarget;
        }
        public virtual void SwitchRightModeForward()
        { }
        public virtual void SwitchRightModeBackward()
        { }
        public virtual void SwitchTriggersModeForward()
        {
            // Cycles Position, Target, Zoom and back to Position; the backward method walks the
            // same cycle the other way.
            switch (triggerMode)
            {
                case TriggerMode.Position:
                    triggerMode = TriggerMode.Target;
                    break;
                case TriggerMode.Target:
                    triggerMode = TriggerMode.Zoom;
                    break;
                case TriggerMode.Zoom:
                default:
                    triggerMode = TriggerMode.Position;
                    break;
            }
        }
        public virtual void SwitchTriggersModeBackward()
        {
            switch (triggerMode)
            {
                case TriggerMode.Position:
                    triggerMode = TriggerMode.Zoom;
                    break;
                case TriggerMode.Target:
                    triggerMode = TriggerMode.Position;
                    break;
                case TriggerMode.Zoom:
                default:
                    triggerMode = TriggerMode.Target;
                    break;
            }
        }

        public virtual void ModifyFloatLeftX(float amount, GameTime gameTime)
        {
            // Ticks are 100 ns, so dividing by 1000 gives truncated units of 0.1 ms; at 60 frames
            // per second about 166666 ticks become 166, and an amount of 1 moves 166 × 0.01 = 1.66
            // units per frame.
            long elapsedGameTime = gameTime.ElapsedGameTime.Ticks / 1000;
            Position = new Vector3(position.X + (amount * elapsedGameTime * .01f), position.Y, position.Z);

            // When locked, the target moves by the same delta, so the camera pans without changing
            // its viewing direction.
            if (lockCameraAndTarget)
            {
                ModifyFloatRightX(amount, gameTime);
            }
        }
        public virtual void ModifyFloatLeftY(float amount, GameTime gameTime)
        {
            long elapsedGameTime = gameTime.ElapsedGameTime.Ticks / 1000;
            Position = new Vector3(position.X, position.Y, position.Z + (amount * elapsedGameTime * .01f));

            if (lockCameraAndTarget)
            {
                ModifyFloatRightY(amount, gameTime);
            }
        }
        public virtual void ModifyFloatRightX(float amount, GameTime gameTime)
        {
            long elapsedGameTime = gameTime.ElapsedGameTime.Ticks / 1000;
            CameraTarget = new Vector3(cameraTarget.X + (amount * elapsedGameTime * .01f), cameraTarget.Y, cameraTarget.Z);
        }
        public virtual void ModifyFloatRightY(float amount, GameTime gameTime)
        {
            long elapsedGameTime = gameTime.ElapsedGameTime.Ticks / 1000;
            CameraTarget = new Vector3(cameraTarget.X, cameraTarget.Y, cameraTarget.Z + (amount * elapsedGameTime * .01f));
        }
        public virtual void ModifyFloatTriggers(float amount, GameTime gameTime)
        {
            long elapsedGameTime = gameTime.ElapsedGameTime.Ticks / 1000;
            switch (triggerMode)
            {
                case TriggerMode.Position:
                    Position = new Vector3(position.X, position.Y + (amount * elapsedGameTime * .01f), position.Z);
                    break;
                case TriggerMode.Target:
                    CameraTarget = new Vector3(cameraTarget.X, cameraTarget.Y + (amount * elapsedGameTime * .01f), cameraTarget.Z);
                    break;
                case TriggerMode.Zoom:
                default:
                    // Subtracted, so a positive amount narrows the field of view and zooms in; 166
                    // units with amount 1 take off 0.0166 radians, and the setter clamps the
                    // result.
                    FieldOfView -= (amount * elapsedGameTime * .0001f);
                    break;
            }
        }

        public virtual void ExecuteDebugActionX()
        {
            // Aims the camera one unit toward negative Z from where it stands, which resets the
            // view direction and keeps the position.
            CameraTarget = position - new Vector3(0, 0, 1);
        }
        
        #endregion

    }
}
