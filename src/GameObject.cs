/*
 * Base for scene objects that wrap a DrawableObject and place it with a local offset and rotation,
 * a scale, and a world rotation and position, all composed into World. Setting Scale, Rotation or
 * LocalRotation re-derives cached axis-aligned collision and drawing boxes from the model's boxes.
 * Position is not cached; it is added each time the boxes are read. The setters read
 * DrawableObject.DrawableModel, so DrawableObject must be assigned before any of them runs, and
 * the cached boxes keep their default until one does. Draw culls against the camera frustum before
 * handing World and the bounds to the DrawableObject. The IDebugControllable members let a debug
 * controller move the object on X and Z and turn it about Y.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Hideout
{
    public abstract class GameObject : IDebugControllable
    {
        #region Variables
        private DrawableObject drawableObject;

        protected BoundingBox scaledAndRotatedBoundingBox;  // saved collission bounding box that was scaled or rotated (to not having to calculated it each time Draw() is called)
        protected BoundingBox scaledAndRotatedDrawingBoundingBox;  // saved drawing bounding box that was scaled or rotated
        #endregion

        #region Expose instance variables
        internal DrawableObject DrawableObject
        {
            get { return drawableObject; }
            set { drawableObject = value; }
        }

        private bool isCollidable = true;
        public virtual bool IsCollidable
        {
            get { return isCollidable; }
            set { isCollidable = value; }
        }

        /// <summary>
        /// Only Position is added to the model's sphere; neither scale nor rotation changes it. It
        /// throws whenever the model uses boxes instead.
        /// </summary>
        public virtual BoundingSphere BoundingSphere
        {
            get
            {
                if (drawableObject.DrawableModel.UsesBoundingSphere)
                {
                    BoundingSphere b = drawableObject.DrawableModel.BoundingSphere;
                    b.Center = b.Center + Position;
                    return b;
                }
                throw (new InvalidOperationException("There is no bounding sphere for this object, so please don't try to access it. Use 'UsesBoundingSphere' to check first"));
            }
        }

        /// <summary>
        /// Returns the cached box shifted by Position, e.g. cached min (-1,0,-1) and max (1,2,1)
        /// with Position (5,0,0) give min (4,0,-1) and max (6,2,1).
        /// </summary>
        public virtual BoundingBox BoundingBox
        {
            get
            {
                if (!drawableObject.DrawableModel.UsesBoundingSphere)
                {
                    BoundingBox b = scaledAndRotatedBoundingBox;      // use saved scaled bounding box instead of the default one of the Model class
                    b.Max = b.Max + Position;
                    b.Min = b.Min + Position;
                    return b;
                }
                throw (new InvalidOperationException("There is no bounding box for this object, so please don't try to access it. Use 'UsesBoundingSphere' to check first"));
            }
        }

        /// <summary>
        /// Shifted the same way as BoundingBox; Draw tests this box against the frustum but passes
        /// BoundingBox's corners to the drawable.
        /// </summary>
        public BoundingBox DrawingBoundingBox
        {
            get
            {
                if (!drawableObject.DrawableModel.UsesBoundingSphere)
                {
                    BoundingBox b = scaledAndRotatedDrawingBoundingBox;
                    b.Max = b.Max + Position;
                    b.Min = b.Min + Position;
                    return b;
                }
                throw (new InvalidOperationException("There is no bounding box for this object, so please don't try to access it. Use 'UsesBoundingSphere' to check first"));
            }
        }

        public bool UsesBoundingSphere
        {
            get
            {
                return drawableObject.DrawableModel.UsesBoundingSphere;
            }
        }

        private Vector3 localPosition = Vector3.Zero;
        public virtual Vector3 LocalPosition
        {
            get
            {
                return localPosition;
            }
            set
            {
                localPosition = value;
            }
        }

        private Vector3 localRotation = Vector3.Zero;
        public virtual Vector3 LocalRotation
        {
            get
            {
                return localRotation;
            }
            set
            {
                localRotation = value;
                // Local yaw feeds the yaw used in updateBoundingBoxScaleAndRotation, so the cached
                // boxes must be rebuilt here too.
                if (!UsesBoundingSphere) { updateBoundingBoxScaleAndRotation(); }
            }
        }

        private Vector3 position = Vector3.Zero;
        public virtual Vector3 Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        private Vector3 rotation = Vector3.Zero;
        public virtual Vector3 Rotation
        {
            get
            {
                return rotation;
            }
            set
            {
                rotation = value;
                // Direction follows yaw alone, so pitch and roll never change it. For example, Y =
                // pi/2 turns Forward (0,0,-1) into (-1,0,0).
                Matrix contentRotationMatrix = Matrix.CreateRotationY(rotation.Y);
                direction = Vector3.Normalize(Vector3.TransformNormal(Vector3.Forward, contentRotationMatrix));
                if (!UsesBoundingSphere) { updateBoundingBoxScaleAndRotation(); }
            }
        }

        private Vector3 direction = Vector3.Forward;
        public Vector3 Direction
        {
            get
            {
                // Normalized on every read, so callers get a unit vector whatever was stored.
                return Vector3.Normalize(direction);
            }
            set
            {
                direction = value;
                // The Rotation setter overwrites direction with the unit vector for this yaw, and
                // it also clears any pitch and roll.
                Rotation = new Vector3(0, HMathHelper.GetAngleFromVector(direction), 0);
            }
        }

        private Vector3 scale = Vector3.One;
        public Vector3 Scale
        {
            get
            {
                return scale;
            }
            set
            {
                scale = value;
                if (!UsesBoundingSphere) { updateBoundingBoxScaleAndRotation(); }
            }
        }
        
        // World matrix of this GameObject to be able to easily apply the Position & Rotation
        public virtual Matrix World
        {
            get
            {
                // XNA multiplies row vectors, so the leftmost factor applies first. The local
                // offset is therefore scaled and then turned by the world rotation, e.g. offset
                // (0,1,0) at scale 0.4 ends 0.4 units up before rotation.
                return
                    Matrix.CreateTranslation(this.localPosition)
                    * Matrix.CreateFromYawPitchRoll(this.localRotation.Y, this.localRotation.X, this.localRotation.Z)
                    * Matrix.CreateScale(this.scale)
                    * Matrix.CreateFromYawPitchRoll(this.rotation.Y, this.rotation.X, this.rotation.Z)
                    * Matrix.CreateTranslation(this.position);
            }
        }
        #endregion
        
        #region Instance variables for debugging
        public string ControllableNameVar = "Game Element";
        #endregion

        #region Logic

        public virtual void Update(GameTime gameTime)
        {
            // Advances the drawable's own state, such as animation, once per frame.
            drawableObject.Update(gameTime);
        }
        
        /// <summary>
        /// Evaluate DrawableObject's local bounding boxes for rotation or scale and save the results
        /// </summary>
        protected virtual void updateBoundingBoxScaleAndRotation()
        {
            // Update scale
            

            scaledAndRotatedBoundingBox = drawableObject.DrawableModel.BoundingBox;
            scaledAndRotatedDrawingBoundingBox = drawableObject.DrawableModel.DrawingBoundingBox;

            // Scaling only Min and Max works because the scale matrix is diagonal. It is skipped
            // when the scale is unit.
            if (this.scale != Vector3.One)
            {
                Matrix scalingMatrix = Matrix.CreateScale(this.Scale);
                scaledAndRotatedBoundingBox.Max = Vector3.Transform(scaledAndRotatedBoundingBox.Max, scalingMatrix);
                scaledAndRotatedBoundingBox.Min = Vector3.Transform(scaledAndRotatedBoundingBox.Min, scalingMatrix);
                scaledAndRotatedDrawingBoundingBox.Max = Vector3.Transform(scaledAndRotatedDrawingBoundingBox.Max, scalingMatrix);
                scaledAndRotatedDrawingBoundingBox.Min = Vector3.Transform(scaledAndRotatedDrawingBoundingBox.Min, scalingMatrix);
            }
            // Update rotation
            if (rotation.Y != 0 || localRotation.Y != 0)
            {
                // Both yaws are summed into one matrix with the world pitch and roll. This step
                // runs only when either yaw is nonzero.
                Matrix rotationMatrix = Matrix.CreateFromYawPitchRoll(this.rotation.Y + this.localRotation.Y, this.rotation.X, this.rotation.Z);
                Vector3[] corners = scaledAndRotatedBoundingBox.GetCorners();
                // BoundingBox is a struct, so its Max and Min fields can be written directly as
                // out arguments.
                RotateCorners(rotationMatrix, corners, out scaledAndRotatedBoundingBox.Max, out scaledAndRotatedBoundingBox.Min);
                corners = scaledAndRotatedDrawingBoundingBox.GetCorners();
                RotateCorners(rotationMatrix, corners, out scaledAndRotatedDrawingBoundingBox.Max, out scaledAndRotatedDrawingBoundingBox.Min);
            }
        }

        // Calculate AABB corners values for rotated values
        private void RotateCorners(Matrix rotationMatrix, Vector3[] corners, out Vector3 max, out Vector3 min)
        {
            // The eight corners are rotated in place, and the componentwise extremes become the
            // new enclosing box. For example, yawing (-1,0,-1)-(1,2,1) by 45 degrees gives an X
            // extent of about plus or minus 1.414.
            for (int i = 0; i < 8; i++) { corners[i] = Vector3.Transform(corners[i], rotationMatrix); }

            float maxX = corners[0].X;
            float maxY = corners[0].Y;
            float maxZ = corners[0].Z;
            float minX = corners[0].X;
            float minY = corners[0].Y;
            float minZ = corners[0].Z;

            for (int i = 1; i < 8; i++)
            {
                if (corners[i].X > maxX) { maxX = corners[i].X; }
                if (corners[i].Y > maxY) { maxY = corners[i].Y; }
                if (corners[i].Z > maxZ) { maxZ = corners[i].Z; }
                if (corners[i].X < minX) { minX = corners[i].X; }
                if (corners[i].Y < minY) { minY = corners[i].Y; }
                if (corners[i].Z < minZ) { minZ = corners[i].Z; }
            }

            max = new Vector3(maxX, maxY, maxZ);
            min = new Vector3(minX, minY, minZ);
        }

        #endregion

        #region Drawing

        public virtual void Draw(Camera camera)
        {
            // The frustum is rebuilt from the camera every call, so camera movement needs no extra
            // bookkeeping.
            BoundingFrustum frustum = new BoundingFrustum(camera.ViewProjection);

            if (UsesBoundingSphere)
            {
                if (frustum.Contains(BoundingSphere) != ContainmentType.Disjoint)
                {
                    // The sphere is turned into a cube of corners center plus and minus radius,
                    // e.g. radius 2 at (3,0,0) gives max (5,2,2) and min (1,-2,-2).
                    drawableObject.Draw(World, camera, new Vector3(BoundingSphere.Radius) + BoundingSphere.Center, new Vector3(-BoundingSphere.Radius) + BoundingSphere.Center);
                }
            }
            else
            {
                if (frustum.Contains(DrawingBoundingBox) != ContainmentType.Disjoint) 
                { 
                    drawableObject.Draw(World, camera, BoundingBox.Max, BoundingBox.Min);
                }
            }
        }
        #endregion

        #region Debugging
        // Implement IDebugControllable
        public string ControllableName()
        {
            return ControllableNameVar;
        }

        public string LeftXDisplay()
        {
            return "PosX: " + position.X;
        }
        public string LeftYDisplay()
        {
            // The left stick's vertical axis drives Z, so this label reports Z rather than Y.
            return "PosZ: " + position.Z;
        }
        public string RightXDisplay()
        {
            return "";
        }
        public string RightYDisplay()
        {
            return "";
        }
        public string TriggersDisplay()
        {
            return "RotY: " + rotation.Y;
        }
        public string LeftModeDisplay()
        {
            return "";
        }
        public string RightModeDisplay()
        {
            return "";
        }
        public string TriggersModeDisplay()
        {
            return "";
        }

        public void SwitchLeftModeForward()
        {

        }
        public void SwitchLeftModeBackward()
        {

        }
        public void SwitchRightModeForward()
        {

        }
        public void SwitchRightModeBackward()
        {

        }
        public void SwitchTriggersModeForward()
        {

        }
        public void SwitchTriggersModeBackward()
        {

        }

        public void ModifyFloatLeftX(float amount, GameTime gameTime)
        {
            // One tick is 100 ns, so Ticks/1000 counts 0.1 ms units, truncated. A 16.67 ms frame
            // gives 166, times 0.001, moving about amount*0.166 per frame.
            long time = gameTime.ElapsedGameTime.Ticks / 1000;
            // Going through the Position setter lets subclass overrides see the change.
            this.Position = new Vector3(position.X + amount * time * 0.001f, position.Y, position.Z);
        }
        public void ModifyFloatLeftY(float amount, GameTime gameTime)
        {
            long time = gameTime.ElapsedGameTime.Ticks / 1000;
            this.Position = new Vector3(position.X, position.Y, position.Z + amount * time * 0.001f);
        }
        public void ModifyFloatRightX(float amount, GameTime gameTime)
        {

        }
        public void ModifyFloatRightY(float amount, GameTime gameTime)
        {

        }
        public void ModifyFloatTriggers(float amount, GameTime gameTime)
        {
            long time = gameTime.ElapsedGameTime.Ticks / 1000;
            // The change goes through the Rotation setter, so Direction and the cached boxes are
            // refreshed.
            this.Rotation = new Vector3(rotation.X, rotation.Y + amount * time * 0.001f, rotation.Z);
        }
        public void ExecuteDebugActionX()
        {
            // Each value is printed with an f suffix, in the form of a C# float literal.
            Console.WriteLine("-----Position: " + position.X + "f, " + position.Y + "f, " + position.Z + "f");
            Console.WriteLine("-----Rotation: " + rotation.Y + "f");
        }
        #endregion
    }
}
