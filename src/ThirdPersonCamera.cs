using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Hideout {
	/// <summary>
	/// A ThirdPersonCamera is different from the standard camera as it follows a GameObject
	/// around and is able to do other fun things such as spinning around the players.
	/// This class is taken from the Skinned Model example and then tweaked to our suiting.
	/// </summary>
	public class ThirdPersonCamera : Camera {
		private const float maxAutoRotateSpeed = 0.0001f;
		// Accelleration if autocorrecting to rotate behind the player.
		private const float autoRotateAccelleration = 0.00000001f;
		// Resistance we feel from the auto rotate.
		private const float autoRotateResistance = 0.0001f;
		// Arbitrary threshold where if we pass it we will just immediately autorotate the camera.
		private const float noRotateThreshold = 0.0002f;
		// Maximum speed we will get from the speed rotate.
		private const float maxManualRotateSpeed = 0.000175f;
		// If the relative posY of the thumStick is > or < this valuse
		// it will induce a camera zoom either inwards or outwards
		// depending on whether it is negative or positive.
		private const float thumZoomThreshold = 0.5f;
		// This is the speed we zoomIn or Zoomout with
		private const float cameraZoomSpeed = 0.00012f;
		// This is the minimum distance the camera will move (in planar distance)
		private const float closeDistance = 33.418f;
		// This is the maximum distance the camera will move (in planar distance).
		private const float farDistance = 60.0f;
		// This is the minimum height the camera will move.
		private const float closeHeight = 7.527f;
		// This is the maximum height the camera will move.
		private const float farHeight = 25.68313f;
		
		// This is the current camera mode one can set as on of three modes, interactive -> player interaction,
		// sitandwatch -> follows the player and doesnt move, and cinematic -> perform some scripted motion.
		private CameraModeTypes cameraMode;
		// If the cameraMode is set to cinematic, this camera will call the cinematicCamera's Update method
		// (which must be added in the core's components list) to perform it's motion. Otherwise it is null.
		private CinematicCamera cinematicCamera;
		// This is the player that the camera is focused on.
		private Player player;
		// These are the two states of the keyboard and gamePad. The previous is the last Update()'s state and
		// the current is this Update()'s current state.
		private KeyboardState previousKeyboardState;
		private KeyboardState currentKeyboardState;
		private GamePadState previousGamePadState;
		private GamePadState currentGamePadState;
		// This is the angle we are currently at relative to the players direction.
		private float currentAngle;	
		// Current Speed we have accelerated to.
		private float currentRotationSpeed;
		// This is the current accelleration for auto rotate.
		// We create this field so we can reverse accelleration when it has passed the target.
		private float currentAutoRotateAccelleration = autoRotateAccelleration;
		// This is the accelleration the camera has when we induce a manual rotation.
		private float manualRotateAccelleration = 0.0000001f;
		// This is how far away on the x, z plane the camera is from the player.
		private float planarDistance = farDistance;
		// This is how high the camera is from the player.
		private float height = farHeight;
		// This is the zoom value between closeHeight/farHeight depending on the zoom of the camera.
		private float currentCameraZoomInBetweenValue = 1.0f;
		// This is the current state of the two zoom states, far -> zoomed out, close -> zoomed in.
		private CameraZoomType cameraZoomState = CameraZoomType.Far;
		// This is the height that the cameraTarget focuses on (not the height of the camera).
		private float cameraTargetHeight = 6.044f;
		
		/// <summary>
		/// This enum contains a list of types the camera can have.
		/// </summary>
		public enum CameraModeTypes {
			/// <summary>
			/// This mode is where the player is able to control the camera movement.
			/// </summary>
			Interactive,
			/// <summary>
			/// This mode makes the camera focus on the player and not move.
			/// </summary>
			SitAndWatch,
			/// <summary>
			/// This mode allows scripted control over the camera given a start and end position and lookAt.
			/// </summary>
			Cinematic
		};

		/// <summary>
		/// This enum contains the list of states the zoom can be in.
		/// </summary>
		enum CameraZoomType {
			Close,	// When the camera is zoomed inwards, to the maximum zoom of Close.
			Far		// When the camera is zoomed outwards, to the most outer zoom of Far.
		};

		/// <summary>
		/// This enum contains a list of carefully chosen rotation types decided through calculations.
		/// </summary>
		enum RotationType
		{
			Positive,	// Rotate angle positively
			Negative,	// Rotate angle negatively
			None		// Don't Rotate
		}



		#region Properties
		/// <summary>
		/// CameraMode is the current mode of the camera (Interactive, SitAndWatch, Cinematic).
		/// </summary>
		public CameraModeTypes CameraMode {
			get { return cameraMode; }
			set { cameraMode = value; }
		}

		/// <summary>
		/// PlanarDistance is the distance of the camera from the player on the x,z-plane.
		/// </summary>
		public float PlanarDistance {
			get { return planarDistance; }
			set { planarDistance = value; }
		}
		
		/// <summary>
		/// Height is the offset for how much higher Y-position the camera is from the player.
		/// </summary>
		public float Height {
			get { return height; }
			set { height = value; }
		}
		
		/// <summary>
		/// CurentCameraZoomInBetweenValue is a value set between 0 (CloseHeight) and 1 (FarHeights) that interpolates
		/// the values in PlanarDistance and Height between CloseHeights and FarHeights. This value gets
		/// increased or decreased depending on the Camera's current zoom state.
		/// </summary>
		public float CurrentCameraZoomInBetweenValue {
			// The setter clamps to 0..1, so UpdateZoom can keep adding or subtracting without
			// overshooting. For example, 0.98 + 0.05 is stored as 1.0.
			get { return currentCameraZoomInBetweenValue; }
			set { 
				if(value > 1.0f)
					currentCameraZoomInBetweenValue = 1.0f;
				else if(value < 0.0f)
					currentCameraZoomInBetweenValue = 0.0f;
				else
					currentCameraZoomInBetweenValue = value;  }
		}

		/// <summary>
		/// CameraZoomState is the current zoomLevel of the camera (Close, Far).
		/// Close is the minimum zoom, or when the player presses minus (-)
		/// while Far is the maximum zoom when the player presses plus (+).
		/// </summary>
		private CameraZoomType CameraZoomState { 
			get {return cameraZoomState;} 
			set {cameraZoomState = value;}
		}
		#endregion


		/// <summary>
		/// This is the constructor for the ThirdPersonCamera.
		/// </summary>
		/// <param name="core">This is the core of the game</param>
		public ThirdPersonCamera(Core core, Player player) : base(core) {
			this.player = player;
			previousKeyboardState = new KeyboardState();//Takes the place of states from last update by setting it to default
			// This calls the initialisation of our camera variables such as Position, CameraTarget.
			setupCamera(player);
		} // End of ThirdPersonCamera constructor.

		/// <summary>
		/// This sets up the initial camera for the thirdPersonCamera.
		/// </summary>
		/// <param name="player"></param>
		public void setupCamera(Player player) {
			// Set the camera to look at the player and a bit further up on the Y axis
			CameraTarget = new Vector3(player.Position.X,
				player.Position.Y + cameraTargetHeight, player.Position.Z);
			// Get the angle of the player to make sure we are positioned behind the player.
			currentAngle = HMathHelper.GetAngleFromVector(player.Direction);
			// Runs one Update with a default GameTime, whose zero elapsed time leaves zoom and
			// angle unchanged, so the camera is placed behind the player straight away.
			Update(new GameTime());
		}

		/// <summary>
		/// This is the update function to be called every so often.
		/// </summary>
		/// <param name="gameTime">This is the time passed since the last time Update() was called.</param>
		public override void Update(GameTime gameTime) {
			// Time passed since the last call of this method.
			long time = gameTime.ElapsedGameTime.Ticks / 1000;
		
			if(cameraMode == CameraModeTypes.Interactive) {

				if(player != null) {
					// This sets the previous state of the keyboard and gamePad to the current state, before in Update()
					// We update the new current state which is only valid for the current Update().
					previousKeyboardState = currentKeyboardState;
					previousGamePadState = currentGamePadState;
					currentKeyboardState = Keyboard.GetState();
					currentGamePadState = GamePad.GetState(InputKeys.PlayerIndex);

					#region Handling Camera Zoom
					// If the user pressed the zoom out key, zoom out away from the player
					if((currentKeyboardState.IsKeyDown(InputKeys.keysDictionary[InputKeys.PlayerActions.MoveCamOut]) &&
						previousKeyboardState.IsKeyUp(InputKeys.keysDictionary[InputKeys.PlayerActions.MoveCamOut])) ||
						(currentGamePadState.ThumbSticks.Right.Y < -thumZoomThreshold &&		// Zoom out on GamePad by down movement.
						previousGamePadState.ThumbSticks.Right.Y > -thumZoomThreshold))
						ZoomOut();
					// If the user pressed the zoom in key, zoom in closer
					if((currentKeyboardState.IsKeyDown(InputKeys.keysDictionary[InputKeys.PlayerActions.MoveCamIn]) &&
						previousKeyboardState.IsKeyUp(InputKeys.keysDictionary[InputKeys.PlayerActions.MoveCamIn])) ||
						(currentGamePadState.ThumbSticks.Right.Y > thumZoomThreshold && 		// Zoom in on game pad by up movement.
						previousGamePadState.ThumbSticks.Right.Y < thumZoomThreshold))
						ZoomIn();
					// Update the planarDistance/height based on CameraZoomState and time.
					UpdateZoom(time);
					#endregion

					#region Rotating Camera according to players controls.
					// If the user is clicking our or right we rotate in the direction pressed.
					if(currentKeyboardState.IsKeyDown(InputKeys.keysDictionary[InputKeys.PlayerActions.RotateCamLeft]) || 
						currentKeyboardState.IsKeyDown(InputKeys.keysDictionary[InputKeys.PlayerActions.RotateCamRight]) ||
						currentGamePadState.ThumbSticks.Right.X != 0) {
						// Get the value used to modify the camera rotation to 2 times the manual accelleration (1) for first click and (2)
						// for creating a second step to increase the speed gradually.
						float camRotationMagnitude = manualRotateAccelleration;
						// If we are going left we use a negative directional value.
						if(currentKeyboardState.IsKeyDown(InputKeys.keysDictionary[InputKeys.PlayerActions.RotateCamLeft]))
							camRotationMagnitude *= -1.0f;
						// Set the current rotation speed to 0 if we are stopping the rotation by starting AND when we
						// continue rotating in the opposite direction.
						// This means that this is the first time they hit the key after releasing and so
						// we have to set the currentRotationSpeed back to 0.
						if((currentKeyboardState.IsKeyDown(InputKeys.keysDictionary[InputKeys.PlayerActions.RotateCamLeft]) &&
							previousKeyboardState.IsKeyUp(InputKeys.keysDictionary[InputKeys.PlayerActions.RotateCamLeft])) ||
							(currentKeyboardState.IsKeyDown(InputKeys.keysDictionary[InputKeys.PlayerActions.RotateCamRight]) &&
							previousKeyboardState.IsKeyUp(InputKeys.keysDictionary[InputKeys.PlayerActions.RotateCamRight])))
							currentRotationSpeed = 0;
						
						// If the user is using the thumstick, we change the rotation speed
						if(currentGamePadState.ThumbSticks.Right.X != 0)
							currentRotationSpeed = maxManualRotateSpeed * currentGamePadState.ThumbSticks.Right.X;
						else
							currentRotationSpeed += camRotationMagnitude * time;
						// If we get to close to max Speed clip it and hold at max speed.
						if(currentRotationSpeed > maxManualRotateSpeed) 
							currentRotationSpeed = maxManualRotateSpeed;
						else if(currentRotationSpeed < -maxManualRotateSpeed) 
							currentRotationSpeed = -maxManualRotateSpeed;
						// Increase the camera's angle from the players direction by the current speed*time.
						currentAngle += currentRotationSpeed * time;
					}
					// Else if the user isn't hitting either key we resume the spinning behind the player.
					else if(currentKeyboardState.IsKeyDown(InputKeys.keysDictionary[InputKeys.PlayerActions.MoveBackwards]) ||
						currentKeyboardState.IsKeyDown(InputKeys.keysDictionary[InputKeys.PlayerActions.MoveForward]) ||
						currentKeyboardState.IsKeyDown(InputKeys.keysDictionary[InputKeys.PlayerActions.MoveLeft]) ||
						currentKeyboardState.IsKeyDown(InputKeys.keysDictionary[InputKeys.PlayerActions.MoveRight]) ||
						currentGamePadState.ThumbSticks.Left.X != 0 ||
						currentGamePadState.ThumbSticks.Left.Y != 0) {
						// Transform the idle angle between -pi -> pi.
						float playerAngle = HMathHelper.GetAngleFromVector(player.Direction);
						// Brings an angle outside -pi..pi back by whole turns. Round works on 2pi
						// steps, so 4 becomes 4 - 2pi, about -2.28.
						if(playerAngle > MathHelper.Pi || playerAngle < -MathHelper.Pi) {
							float wholeTurns = (float)Math.Round(playerAngle / (MathHelper.TwoPi));
							playerAngle -= wholeTurns * MathHelper.Pi * 2;
						}
						// Otherwise we want to rotate behind the character until we reach the idle angle.
						// First see if we are within our means to snap back into place.
						float combinedResistance = Math.Abs(currentRotationSpeed) * time;
						// With a speed of zero the window is empty, so any nonzero gap starts the
						// auto-rotate branch.
						if(currentAngle > playerAngle + combinedResistance ||
							currentAngle < playerAngle - combinedResistance) {
							// Check which way I should be rotating
							switch(HowShouldIRotate(currentAngle, playerAngle, time)) {
								// Set positive direction vectors
								case RotationType.Positive:
									// Reversing direction zeroes the opposing speed first, so the
									// camera never keeps drifting away from the target while
									// accelerating back.
									currentAutoRotateAccelleration = autoRotateAccelleration;
										// We have to stop if we are still rotating negative.
										if(currentRotationSpeed < 0)	currentRotationSpeed = 0; 
										break;
									// Set negative direction vectors
								case RotationType.Negative:
									currentAutoRotateAccelleration = -autoRotateAccelleration;
										// We have to stop if we are still rotating positive.
										if(currentRotationSpeed > 0)	currentRotationSpeed = 0; 
										break;
									// Set stop movement vectors
								case RotationType.None:
									currentAutoRotateAccelleration = 0;
										currentRotationSpeed = 0;
										break;
							}
						
							// Update our new camera angle by factoring the current velocity and the current accelleration.
							currentRotationSpeed += currentAutoRotateAccelleration * time;
							// Make sure we don't snap back to quicly.
							if(currentRotationSpeed > maxAutoRotateSpeed)
								currentRotationSpeed = maxAutoRotateSpeed;
							else if(currentRotationSpeed < -maxAutoRotateSpeed)
								currentRotationSpeed = -maxAutoRotateSpeed;
							// Increase the camera's angle from the players direction by the current speed*time.
							currentAngle += currentRotationSpeed * time;
							// Transform the angle to make sure it doesn't start overflowing (it starts at 0 and goes to 2pi and then back around to 0).
							// Instead of this, we make sure out angle is between pi and -pi any time it's not. The heavy math is because we need it
							// to wrap around so if we have currentAngle = pi + some, it's really -pi + some and must make it continuoue around like that
							// instead of rapidly jumping from 2pi to 0. This means some really heavy math is required to work around this.
							if(currentAngle > MathHelper.Pi) 
								currentAngle -= MathHelper.TwoPi;
							// Keeps currentAngle in -pi..pi after each step, so the comparisons
							// with playerAngle above stay meaningful.
							if(currentAngle < -MathHelper.Pi)
								currentAngle += MathHelper.TwoPi;
						} else {
							currentAngle = playerAngle;
							currentRotationSpeed = 0;
						}
					}
					#endregion
					
					#region Updating Position and Camera Target
					// Update the position of the camera based on the players position (and the offset).
					Vector3 lookAtOffset = Vector3.TransformNormal(Vector3.Forward, Matrix.CreateRotationY(currentAngle));
					// The offset starts as -Z rotated by currentAngle. Subtracting it times
					// planarDistance puts the camera that far behind the player on the x,z plane.
					Vector3 updatedCameraPosition = player.Position - Vector3.Normalize(lookAtOffset) * planarDistance;
					// Update the height of the camera to it's new height above the player.
					updatedCameraPosition.Y = player.Position.Y + height;
					Position = updatedCameraPosition;
					// This sets the target to the player and does some extra math
					// to slant the target towards the front of the player instead 
					// of directly focusing on the player. We can edit this slant
					// by altering the cameraTargetHeight variable, for more slant
					// kidding, increase that number.
					CameraTarget = new Vector3(player.Position.X,
						player.Position.Y + cameraTargetHeight, player.Position.Z);
					#endregion
				}
			} // Else if this is a Sitandwatch camera ie. Focused on the player and not moving.
			else if(cameraMode == CameraModeTypes.SitAndWatch) {
				//position stays the same
				//camera target follows player
				if(player != null)
					CameraTarget = new Vector3(player.PlayerKid.Position.X,
						player.PlayerKid.Position.Y + cameraTargetHeight, player.PlayerKid.Position.Z);
			} else if(cameraMode == CameraModeTypes.Cinematic) {
				// Set the Camera's position and look at to what the script is telling it.
				Position = cinematicCamera.Position;
				// Cinematic mode needs SwitchToCinematic to have run first, since cinematicCamera
				// is otherwise null here.
				CameraTarget = cinematicCamera.CameraTarget;
			}
			// base.Update runs in every mode, including when player is null.
			base.Update(gameTime);
		} // END Update()

		/// <summary>
		/// This method is designed to find out which way an angle should rotate in order to be facing another angle.
		/// </summary>
		/// <param name="variableAngle">This is the angle that everytime this method is called,
		/// the angle will change by the parameter time to reflect a new angle.</param>
		/// <param name="fixedAngle">This is the angle that changes every call but never changes in
		/// this method, hence the name.</param>
		/// <param name="time">This is the time which is used to modify the variableAngle.</param>
		/// <returns>RotationType which is an enum with three different rotations types in it:
		/// Negative, Positive, and None.
		/// This represents which direction the variableAngle should rotate by in order to meet fixedAngle.</returns>
		private RotationType HowShouldIRotate(float variableAngle, float fixedAngle, float time) {
			// Current gap we have between the original angle and our goal.
			float currentGap = HMathHelper.DifferenceBetweenAngles(variableAngle, fixedAngle);
			
			// If we have reached our stopping point because we are already close.
			if(currentGap < noRotateThreshold)
				return RotationType.None;
			// Check if we add something we will get closer or try to rotate the other way. If that doesn't work, something is wrong. 
			float adjustedGap = HMathHelper.DifferenceBetweenAngles(variableAngle + autoRotateResistance * time, fixedAngle);
			if(adjustedGap < currentGap) 
				return RotationType.Positive;
			// Else we have to go in the other direction since that was farther away.
			return RotationType.Negative;
		}

		#region Zoom Functions
		/// <summary>
		/// ZoomIn changes the state of CameraZoomState to Close if it currently isn't already Close.
		/// </summary>
		private void ZoomIn() {
			// If we are not Close, we zoom in closer.
			if( CameraZoomState == CameraZoomType.Far ) {
				CameraZoomState = CameraZoomType.Close;
			}
		}

		/// <summary>
		/// ZoomOut changes the state of CameraZoomState to Far if it currently isn't already Far.
		/// </summary>
		private void ZoomOut() {
			// If we are not Far, we zoom out further.
			if( CameraZoomState == CameraZoomType.Close ) {
				CameraZoomState = CameraZoomType.Far;
			}
		}

		/// <summary>
		/// This method is called by Update(GameTime gameTime). It updates the camera's planarDistance
		/// and height modifiers depending on CameraZoomState. It increments or decrements the zoom
		/// modifier (currentCameraZoomInBetweenValue) depending on the cameraZoomState and the
		/// elapsed time.
		/// </summary>
		/// <param name="time">The time that has passed since last Update() call</param>
		private void UpdateZoom(long time) {
			// Check which state we are in.
			if(CameraZoomState == CameraZoomType.Close) {
				// Decrease the zoom offset value by the speed times the time (to account for varying speeds on different systems).
				CurrentCameraZoomInBetweenValue -= cameraZoomSpeed * time;
			} else if(CameraZoomState == CameraZoomType.Far) {
				CurrentCameraZoomInBetweenValue += cameraZoomSpeed * time;
			}
			// Update the cameras' height and planarDistance depending on the new CurrentCameraZoomInBetweenValue.
			// Update the height to be defined by the CloseHeight and FarHeight related to the new positioon in
			// the interpolated zoom state.
			Height = MathHelper.SmoothStep(closeHeight, farHeight, CurrentCameraZoomInBetweenValue);
			// And similarly with the planar distance.
			PlanarDistance = MathHelper.SmoothStep(closeDistance, farDistance, CurrentCameraZoomInBetweenValue);
		}
		#endregion

		/// <summary>
		/// This method switches the ThirdPersonCamera into a Cinematic mode where the camera
		/// starts from designated start position and end at a given endPosition with a lookAt
		/// at the end.
		/// </summary>
		/// <param name="endPosition">This is the position that the CinematicCamera ends at.</param>
		/// <param name="endCameraTarget">This is the position that the CinematicCamera looks at
		/// by the end of the interpolation.</param>
		public void SwitchToCinematic(Vector3 endPosition, Vector3 endCameraTarget) {
			// The cinematic starts from the camera's current position and target, so the move is
			// continuous. The camera must be added to the core's components so it updates itself.
			cinematicCamera = new CinematicCamera(core, Position, CameraTarget, endPosition, endCameraTarget, false, true, .00005f);
			core.Components.Add(cinematicCamera);
			CameraMode = CameraModeTypes.Cinematic;
		}

		/// <summary>
		/// This method closes any links across the ThirdPersonCamera and also removes the the cinematicCamera from
		/// the list of IGameComponent in the game and Disposes of it.
		/// </summary>
		public void Close() {
			player = null;
			// Removal runs before the null check, so Close is also called when no cinematic was
			// ever started.
			core.Components.Remove(cinematicCamera);
			if(cinematicCamera != null) 
				cinematicCamera.Dispose();
		}
	} // END ThirdPersonCamera Class 
} // END namespace Hideout
