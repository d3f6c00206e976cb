/*
 * Runs a free-flying first-person camera from the keyboard. Each Update reads the keys and yaws
 * and pitches the forward vector with the arrows. It then moves along forward, sideways or
 * vertically with W, S, A, D, Q and E, and rebuilds the view from the new position and heading; R
 * returns the camera to its start. The projection is fixed in the constructor at 45 degrees with
 * clip distances of 0.1 and 500000, and nothing here rebuilds it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Hideout
{
    public class FirstPersonCamera : Microsoft.Xna.Framework.GameComponent
    {
        private Core core;

        private KeyboardState currentKeyboardState;
        private KeyboardState previousKeyboardState;

        private float nearClip = 0.1f;
        /// <summary>
        /// Both speeds are per tick: at 10,000,000 ticks a second, lookSpeed gives 0.5 radians a
        /// second and moveSpeed 17 units a second.
        /// </summary>
        private float lookSpeed = 0.00000005f;
        private float moveSpeed = 0.0000017f;

        private Vector3 position;
        private Vector3 forward;

        // Position of the camera
        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }
        // What the camera sees, its transformation
        private Matrix view;
        public Matrix View
        {
            get { return view; }
            set { view = value; }
        }

        // The projection that controls how near/far and other things are
        private Matrix projection;
        public Matrix Projection
        {
            get { return projection; }
            set { projection = value; }
        }

        public FirstPersonCamera(
            Core core
        )
            : base(core)
        {
            this.core = core;

            projection = Matrix.CreatePerspectiveFieldOfView(
                MathHelper.ToRadians(45.00f),
                (float)core.GraphicsDevice.PresentationParameters.BackBufferWidth /
                core.GraphicsDevice.PresentationParameters.BackBufferHeight,
                nearClip,
                500000.0f);
            ResetCamera();
        }

        public override void Update(GameTime gameTime)
        {
            long elapsedTime = gameTime.ElapsedGameTime.Ticks;

            previousKeyboardState = currentKeyboardState;
            currentKeyboardState = Keyboard.GetState();

            float leftrightRot = 0;
            float updownRot = 0;

            // aiming
            if (currentKeyboardState.IsKeyDown(Keys.Right))
            {
                leftrightRot = -(elapsedTime * lookSpeed);
            }
            // When both keys of a pair are held, the later check wins, so Left overrides Right and
            // Down overrides Up.
            if (currentKeyboardState.IsKeyDown(Keys.Left))
            {
                leftrightRot = (elapsedTime * lookSpeed);
            }
            if (currentKeyboardState.IsKeyDown(Keys.Up))
            {
                updownRot = -(elapsedTime * lookSpeed);
            }
            if (currentKeyboardState.IsKeyDown(Keys.Down))
            {
                updownRot = (elapsedTime * lookSpeed);
            }

            // With these operands right points to the camera's left, e.g. forward (0,0,-1) gives
            // (-1,0,0), which is why A adds it and D subtracts it. up comes out as the horizontal
            // part of forward, (0,0,-1) in that case.
            Vector3 right = Vector3.Cross(Vector3.Up, forward);
            Vector3 up = Vector3.Cross(right, Vector3.Up);

            Matrix pitchMatrix = Matrix.CreateFromAxisAngle(right, updownRot);
            Matrix yawMatrix = Matrix.CreateFromAxisAngle(Vector3.Up, leftrightRot);
            forward = Vector3.TransformNormal(forward, yawMatrix);

            Vector3 tilt = Vector3.TransformNormal(forward, pitchMatrix);
            // The pitch is kept only if the tilted forward still has more than 0.2 along the
            // horizontal heading, which stops the view turning straight up or down, where
            // CreateLookAt with Vector3.Up would degenerate.
            if (Vector3.Dot(tilt, up) > .2f)
            {
                forward = tilt;
            }
            // Renormalized every frame so rounding from the rotations doesn't change the move
            // speed.
            forward.Normalize();

            Vector3 movement = forward;
            Vector3 lastPosition = position;

            // moving
            if (currentKeyboardState.IsKeyDown(Keys.W))
            {
                // W and S move along the full forward vector, so looking down and pressing W also
                // descends.
                lastPosition += (movement * elapsedTime * moveSpeed);
            }
            if (currentKeyboardState.IsKeyDown(Keys.S))
            {
                lastPosition -= (movement * elapsedTime * moveSpeed);
            }
            if (currentKeyboardState.IsKeyDown(Keys.A))
            {
                lastPosition += (right * elapsedTime * moveSpeed);
            }
            if (currentKeyboardState.IsKeyDown(Keys.D))
            {
                lastPosition -= (right * elapsedTime * moveSpeed);
            }
            if (currentKeyboardState.IsKeyDown(Keys.Q))
            {
                lastPosition -= (Vector3.Up * (elapsedTime * moveSpeed));
            }
            if (currentKeyboardState.IsKeyDown(Keys.E))
            {
                lastPosition += (Vector3.Up * (elapsedTime * moveSpeed));
            }

            bool collided = false;
            if (!collided)
            {
                position = lastPosition;
            }
            // The reset runs after the move, so the view below is built from the reset position in
            // this same frame.
            if (currentKeyboardState.IsKeyDown(Keys.R))
            {
                ResetCamera();
            }

            view = Matrix.CreateLookAt(position,
                position + forward,
                Vector3.Up);

            base.Update(gameTime);
        }

        private void ResetCamera()
        {
            // Starts 40 units along positive Z, looking toward negative Z at the origin.
            position = new Vector3(0, 0, 40);
            forward = new Vector3(0, 0, -1);
        }
    }
}
