#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Hideout
{
	/// <summary>
	/// A camera specially built for cinematic camera shots.
	/// The camera can move smoothly between two different
	/// points of interest.
	/// </summary>
	public class CinematicCamera : Camera
	{
		#region Data Members
		bool isMovingForward = true;
		float pointInMovement;
		Vector3 startPosition;
		Vector3 startCameraTarget;
		Vector3 endPosition;
		Vector3 endCameraTarget;
		bool isLooping;
		bool isEasing;
		float movementSpeed;
		#endregion
		#region Properties
		/// <summary>
		/// At what point between the start and the end is
		/// the camera currently.  0 means that we are at
		/// the beginning, while 1 means that we are at the
		/// end.  The other values are calculated between
		/// these two limits.  The acceptable range is from
		/// 0 to 1; if one tries to go outside of this range,
		/// then the value will be automatically adjusted.
		/// </summary>
		public float PointInMovement
		{
			get { return pointInMovement; }
			// Clamping keeps the interpolation factor in 0..1, which the loop reversal below
			// depends on: it checks for exactly 0 or 1.
			set
			{
				if (value < 0)
					pointInMovement = 0;
				else if (value > 1)
					pointInMovement = 1;
				else
					pointInMovement = value;
			}
		}
		#endregion
		#region Constructors
		/// <summary>
		/// Main constructor.
		/// </summary>
		/// <param name="core">The main game class that is
		/// required to get the camera running.</param>
		/// <param name="startPosition">Vector3 position to start
		/// the camera.</param>
		/// <param name="startCameraTarget">Vector3 position that 
		/// the camera will look at initially.</param>
		/// <param name="endPosition">Vector3 position to stop
		/// the camera.</param>
		/// <param name="endCameraTarget">Vector3 position that the
		/// camera will look at while traveling to the end.</param>
		/// <param name="isLooping">Whether we want this camera to
		/// loop or play only once.</param>
		/// <param name="isEasing">Whether the camera movement should
		/// be smooth, or more like a constant speed.</param>
		/// <param name="movementSpeed">The speed of the movement
		/// for the camera.</param>
		public CinematicCamera(Core core, Vector3 startPosition,
			Vector3 startCameraTarget, Vector3 endPosition, Vector3 endCameraTarget,
			bool isLooping, bool isEasing, float movementSpeed)
			: base(core)
		{
			// Assign all the given data structures to local ones.
			this.startPosition = startPosition;
			this.startCameraTarget = startCameraTarget;
			this.endPosition = endPosition;
			this.endCameraTarget = endCameraTarget;
			this.isLooping = isLooping;
			this.isEasing = isEasing;
			
			// Save the speed of the movement.
			this.movementSpeed = movementSpeed;

			// Move the camera to its starting point.
			Update(new GameTime(TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero, false));
		}
		#endregion
		#region Methods
		/// <summary>
		/// Update the state of the camera, which includes
		/// deciding where the camera should look and its position
		/// between the two preset points.
		/// </summary>
		/// <param name="gameTime">The main gameTime of the program.</param>
		public override void Update(GameTime gameTime)
		{
			// Get the elapsed time.
			double updateTimeInMS = gameTime.ElapsedGameTime.Ticks / 1000;
			
			// Hold the new position and new camera target
			// in these variables.  We need these because we cannot
			// change the Position and CameraTarget variables of the
			// parent class directly (since they have private setters).
			Vector3 newPosition = Position;
			Vector3 newTarget = CameraTarget;

			// In which direction are we going?
			if (isMovingForward)
				PointInMovement += (float)updateTimeInMS * movementSpeed;
			else
				PointInMovement -= (float)updateTimeInMS * movementSpeed;

			// Are we using easing?
			if (isEasing)
			{
				// Use an interpolation method that has easing.
				newPosition.X = MathHelper.SmoothStep(startPosition.X, endPosition.X, PointInMovement);
				newPosition.Y = MathHelper.SmoothStep(startPosition.Y, endPosition.Y, PointInMovement);
				newPosition.Z = MathHelper.SmoothStep(startPosition.Z, endPosition.Z, PointInMovement);
				newTarget.X = MathHelper.SmoothStep(startCameraTarget.X, endCameraTarget.X, PointInMovement);
				newTarget.Y = MathHelper.SmoothStep(startCameraTarget.Y, endCameraTarget.Y, PointInMovement);
				newTarget.Z = MathHelper.SmoothStep(startCameraTarget.Z, endCameraTarget.Z, PointInMovement);
			}
			else
			{
				// We aren't using easing, so use a normal
				// interpolation method.
				newPosition.X = MathHelper.Lerp(startPosition.X, endPosition.X, PointInMovement);
				newPosition.Y = MathHelper.Lerp(startPosition.Y, endPosition.Y, PointInMovement);
				newPosition.Z = MathHelper.Lerp(startPosition.Z, endPosition.Z, PointInMovement);
				newTarget.X = MathHelper.Lerp(startCameraTarget.X, endCameraTarget.X, PointInMovement);
				newTarget.Y = MathHelper.Lerp(startCameraTarget.Y, endCameraTarget.Y, PointInMovement);
				newTarget.Z = MathHelper.Lerp(startCameraTarget.Z, endCameraTarget.Z, PointInMovement);
			}

			// Now set the values in the parent class.
			Position = newPosition;
			CameraTarget = newTarget;

			// Are we looping?
			if (isLooping)
			{
				// Is this the end of the line?
				if (PointInMovement == 1 || PointInMovement == 0)
				{
					// Flip direction!
					isMovingForward = !isMovingForward;
				}
			}

			// Call the base class to see if it also wants
			// to update the camera.
			base.Update(gameTime);
		}
		#endregion
	}
}
