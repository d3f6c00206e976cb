using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hideout
{
	/// <summary>
	/// The main gameplay for the game.
	/// </summary>
	public class Gameplay : LoadableComponent
	{
		#region Fields

		/// <summary>
		/// A gameplay state enum used to determine what the gameplay logic should do
		/// at any given time.  This is used to halt the game while waiting for animations
		/// to complete.
		/// </summary>
		public enum GameplayStateType
		{
			/// <summary>
			/// If the level is starting, this state type is used to indicate so.
			/// </summary>
			LevelStart = 0,

			/// <summary>
			/// If the game is paused.
			/// </summary>
			Paused = 1,

			/// <summary>
			/// The player is playing the game and has control over the box.
			/// </summary>
			Playing = 2,

			/// <summary>
			/// Level is complete.
			/// </summary>
			LevelComplete = 3,

			/// <summary>
			/// Either the player is abducted or a kid is abducted... this will disable
			/// control of the box
			/// </summary>
			SomeoneBeingAbducted = 4,

			/// <summary>
			/// Game over man... game over.
			/// </summary>
			GameOver = 5
		}

		/// <summary>
		/// This is a helper to determine what the gameplay state is.
		/// It's for drawing mostly.
		/// </summary>
		private LevelState levelState;

		/// <summary>
		/// The heads up display used for this game.
		/// </summary>
		private HUD hud;

		/// <summary>
		/// The player object
		/// </summary>
		private Player player;

		/// <summary>
		/// This object is a helper for the drawing of the player
		/// </summary>
		private PlayerDrawShell playerDrawShell;

		private TimeSpan timeToDisplayLevelScreen;

		/// <summary>
		/// This list is used to track current menus added to the game.  Although we can mostl
		/// just wait for one to close before opening the next, there are some cases where it's 
		/// nice to keep gameplay graphics on behind a menu (like the level count screen).  In this case
		/// we'll have 2 menus on the active menu list
		/// </summary>
		public List<Menu> menus;

		private PauseMenu pauseMenu;

		#region Score

		/// <summary>
		/// Current score on this level
		/// </summary>
		private int score;

		/// <summary>
		/// Just tells if a beep noise has played during the countdown.  Makes sure that multiple
		/// beep noises aren't played during repeated game loop calls of the same frame.
		/// </summary>
		private bool hasTimerPlayed;

		/// <summary>
		/// The time bonus the player earned from the countdown timer at the
		/// point of level completin.  Used to display on the level complete screen.
		/// </summary>
		private int mostRecentTimeBonus;

		#endregion

		#region Powerups

		/// <summary>
		/// List of powerups that the player has collected
		/// </summary>
		private List<Powerup> powerupInventory;

		#endregion

		#region Kids

		/// <summary>
		/// This tells the player if they are a valid distance and orientation to rescue a kid
		/// </summary>
		private bool isPlayerInRageOfRescue;

		/// <summary>
		/// Keeps track of how long until a kid is abducted.
		/// </summary>
		private TimeSpan timeUntilNbHoodAbduction;

		private TimeSpan ufoAbductionBeamCounter;

		#endregion

		#endregion

		#region Properties

		/// <summary>
		/// The current player on this level
		/// </summary>
		public Player Player
		{
			get
			{
				return player;
			}
		}

		/// <summary>
		/// The player's current score on this level
		/// </summary>
		public int Score
		{
			get
			{
				return score;
			}
			set
			{
				score = value;
			}
		}

		/// <summary>
		/// The current level that the game is on.
		/// </summary>
		public int Level
		{
			get
			{
				return levelState.Level;
			}
		}

		/// <summary>
		/// The current box condition of the player
		/// </summary>
		public float BoxCondition
		{
			get
			{
				return player.BoxCondition;
			}
		}

		/// <summary>
		/// The current number of kids remaining on the level equals the
		/// kids found plus kids rescued
		/// </summary>
		public int NumKidsRemaining
		{
			get
			{
				return levelState.KidManager.KidsRemaining;
			}
		}

		/// <summary>
		/// The current number of kids that have been rescued.  The player
		/// has a kid so we need -1;
		/// </summary>
		public int NumKidsRescued
		{
			get
			{
				// Starts at -1 because the player's own kid always rides in the box and is not
				// counted as rescued; one kid in the box gives 0, three give 2.
				int numKidsRescued = -1;
				foreach (Kid kid in player.KidsInBox)
				{
					++numKidsRescued;
				}

				// An empty box would leave -1, which the game treats as a broken state rather than
				// as zero rescues.
				if (numKidsRescued == -1) throw new InvalidOperationException("It appears that not even the player's kid is under the box.");

				return numKidsRescued;
			}
		}

		/// <summary>
		/// The number of kids required to complete the level.
		/// </summary>
		public int NumKidsRequired
		{
			get
			{
				return levelState.NumKidsRequired;
			}
		}

		/// <summary>
		/// The current powerups in the player's (or box's) inventory
		/// </summary>
		public List<Powerup> PowerupInventory
		{
			get
			{
				return powerupInventory;
			}
			set
			{
				powerupInventory = value;
			}
		}

		/// <summary>
		/// Returns the number of powerups a player has in it's inventory
		/// </summary>
		/// <param name="pupType">The powerup type to test</param>
		/// <returns>The number of powerups of this type in the inventory</returns>
		public int NumPowerups(Powerup.PowerupType pupType)
		{
			int numPups = 0;
			foreach (Powerup pup in powerupInventory)
			{
				if (pup.PupType == pupType)
					numPups++;
			}

			return numPups;
		}

		/// <summary>
		/// Represents how invisible the player is.
		/// 0% is power usage is 100%
		/// 100% is fully invisible
		/// </summary>
		public float InvisibilityRemaining
		{
			get
			{
				return player.InvisibilityRemaining;
			}
		}

		/// <summary>
		/// Represents how much power the player has left
		/// If power is overused then the player has to
		/// sleep for x seconds to re-charge.
		/// </summary>
		public float JuiceRemaining
		{
			get
			{
				return player.JuiceRemaining;
			}
		}

		/// <summary>
		/// Tells the player if they are standing in a place to rescue a kid
		/// </summary>
		public bool IsPlayerInRageOfRescue
		{
			get
			{
				return isPlayerInRageOfRescue;
			}
			set
			{
				isPlayerInRageOfRescue = value;
			}
		}

		/// <summary>
		/// The time until someone will be abducted for running out of time
		/// </summary>
		public TimeSpan TimeUntilNbHoodAbduction
		{
			get
			{
				return timeUntilNbHoodAbduction;
			}
			set
			{
				// Negative values clamp to zero, so the exact-zero test in UpdateTimers fires even
				// when a frame's elapsed time overshoots the remaining countdown.
				if (value < TimeSpan.Zero)
				{
					timeUntilNbHoodAbduction = TimeSpan.Zero;
				}
				else
				{
					timeUntilNbHoodAbduction = value;
				}
			}
		}

		/// <summary>
		/// Tells how close the player is to becoming abducted
		/// 0 = not in danger
		/// 1 = abduction
		/// </summary>
		public float UfoAbductionValue
		{
			// Reports the highest detection value of any UFO, and 0 while no UFO manager exists
			// yet.
			get
			{
				// get all the ufos abduction values
				float highestUfoAbductionValue = 0;
				if (levelState.UfoManager != null)
				{
					foreach (UFO ufo in levelState.UfoManager.Ufos)
					{
						if (ufo.PlayerDetectionValue > highestUfoAbductionValue)
						{
							highestUfoAbductionValue = ufo.PlayerDetectionValue;
						}
					}
				}


				return highestUfoAbductionValue;
			}
		}

		private GameplayStateType gameplayState = GameplayStateType.LevelStart;
		/// <summary>
		/// Current state of gameplay.  This is used to halt the game while waiting for animations to complete.
		/// </summary>
		public GameplayStateType GameplayState
		{
			get
			{
				return gameplayState;
			}
			set
			{
				// Side effects run before gameplayState is overwritten, so a case can still see
				// the previous state, as the Paused checks do.
				switch (value)
				{
					case GameplayStateType.Playing:
						core.IsMouseVisible = false;
						break;
					case GameplayStateType.Paused:
						core.IsMouseVisible = true;
						break;
					case GameplayStateType.LevelComplete:
						core.IsMouseVisible = true;

						// The pause menu is closed first, because a level that completes while
						// paused would otherwise leave it open above the level complete menu.
						if (gameplayState == GameplayStateType.Paused) UnpauseGame();

						// A new menu is added on every assignment of LevelComplete, so this state
						// should be set once per level.
						LevelCompleteMenu levelCompleteMenu = new LevelCompleteMenu(core, null, this, levelState, mostRecentTimeBonus);
						menus.Add(levelCompleteMenu);

						levelCompleteMenu.OnClose += Menu_OnClose;
						break;
					case GameplayStateType.GameOver:
						// (in case the game is paused)
						if (gameplayState == GameplayStateType.Paused) UnpauseGame();

						core.IsMouseVisible = true;
						break;
					case GameplayStateType.LevelStart:
						break;
				}

				gameplayState = value;
			}
		}

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="core">The core of the game</param>
		public Gameplay(Core core)
			: base(core)
		{
			// Drops any controls left by earlier screens before this gameplay adds its own menus.
			GUIManager.ClearAllControls();
			menus = new List<Menu>();

			powerupInventory = new List<Powerup>();
		}

		public override void Initialize()
		{
			base.Initialize();

			ufoAbductionBeamCounter = TimeSpan.Zero;
		}

		/// <summary>
		/// Loads all the content in the game and should be called
		/// once after the constructor
		/// </summary>
		protected override void LoadContent()
		{
			base.LoadContent();

			// LoadContent runs again after a device reset: the game built the first time goes on.
			if (player != null)
				return;

			player = new Player(core, false);
			playerDrawShell = new PlayerDrawShell(core, player);

			// Needs player created first, since it writes the chosen artwork into the player's
			// model effects.
			SetupBoxDecoration();

			levelState = new LevelState(core, player);

			hud = new HUD(core, this);
			// Needs hud and levelState built first; it raises the level from its current value to
			// the first level and shows the start level screen.
			SetupNextLevel();

			AudioHelper.PlayMusic(AudioHelper.MusicType.Gameplay);
		}

		/// <summary>
		/// Sets up the box to show a boy or girl up on top
		/// </summary>
		private void SetupBoxDecoration()
		{
			// load the player's diffuse map
			Texture2D tx2DiffuseMapPlayer = PlayerInfo.BoxArt == PlayerInfo.BoxArtType.Boy ?
				Textures.Tx2DiffuseMapPlayerBoy :
				Textures.Tx2DiffuseMapPlayerGirl;

			foreach (ModelMesh mesh in player.DrawableObject.DrawableModel.Model.Meshes)
			{
				foreach (Effect effect in mesh.Effects)
				{
					// Every effect on every mesh must expose a DiffuseMap parameter, or this
					// indexer lookup fails.
					effect.Parameters["DiffuseMap"].SetValue(tx2DiffuseMapPlayer);
				}
			}
		}

		/// <summary>
		/// This method is called when the player completes a level and goes to the
		/// next level.  Used by both the next level menu and for debug purposes.
		/// </summary>
		public void SetupNextLevel()
		{
			// increment the level counter
			levelState.Level = levelState.Level + 1;

			// The level must be incremented before this call so the new level's data loads; player
			// setup below reads its start position.
			levelState.SetLevelState(this);

			player.SetupPlayer(levelState.NbHood.StartPosition, levelState.NbHood.StartOrientation);
			isPlayerInRageOfRescue = false;

			GameplayState = GameplayStateType.LevelStart;
			// Three extra seconds make up for the three seconds of start screen, during which the
			// countdown also runs.
			TimeUntilNbHoodAbduction = levelState.TimeToCompleteLevel + new TimeSpan(0,0,3);

			timeToDisplayLevelScreen = new TimeSpan(0, 0, 3);
			hud.ShowStartLevel();
			
			GUIManager.FocusOnDummie();
		}

		/// <summary>
		/// Updates the world around the player in addition to checking for changes
		/// on the game state (is the player dead? pausing the game?  etc)
		/// </summary>
		/// <param name="gameTime">The gametime for this frame</param>
		public override void Update(GameTime gameTime)
		{
			if (player != null && player.Camera != null)
			{
				// The camera is disabled every frame and only re-enabled by the states that move
				// the player, so it stays frozen while paused, on level start and after game over.
				player.Camera.Enabled = false;
			}

			// switch on the current gameplay state to determine what game loop code to execute
			switch (GameplayState)
			{
				case GameplayStateType.LevelStart:
					// The countdown keeps running during the start screen; the 3 second allowance
					// set in SetupNextLevel pays for this.
					TimeUntilNbHoodAbduction -= gameTime.ElapsedGameTime;
					timeToDisplayLevelScreen -= gameTime.ElapsedGameTime;

					// Ticks of zero or less ends the start screen, so one long frame cannot leave
					// it stuck.
					if (timeToDisplayLevelScreen.Ticks <= 0)
					{
						hud.HideStartLevel();
						GUIManager.Enable();
						GameplayState = GameplayStateType.Playing;
					}

					break;
				case GameplayStateType.Playing:
					// checks if the player wants to pause the game
					if (InputKeys.ButtonPress(InputKeys.PlayerActions.Pause) || !core.IsActive || InputKeys.IsDisconnected())
						PauseGame();
					else
					{
						// Once the level completes, the player still updates and picks up powerups
						// this frame, but rescue, UFO and box checks are skipped so a late
						// abduction cannot replace the level complete screen.
						bool levelComplete = false;

						// check if the player has collected all of the required
						// kids
						if (PlayerRescuedAllKids())
						{
							LevelComplete();
							levelComplete = true;
						}
						else UpdateTimers(gameTime.ElapsedGameTime);

						CheckPowerupKeys();

						player.Camera.Enabled = true;
						player.Update(gameTime, levelState.KidManager.Kids, levelState.NbHood.Environment);

						if (!levelComplete)
						{
							// updates the player's state... e.g. is the player in range
							// of a kid perhaps?
							UpdatePlayerInRangeOfKidState();
						}

						// checks to see if the player touched a powerup
						UpdatePowerupCollision();

						if (!levelComplete)
						{
							// determine if the player is being abducted by a UFO
							UpdateUfoToPlayerInteraction();

							// before exiting, check the box condition... if it be 0, boxy explodes!
							UpdatePlayerBoxCondition();
						}
					}
					break;
				
				case GameplayStateType.SomeoneBeingAbducted:
					// The camera and player still update here so the cinematic abduction can play
					// while input-driven checks are skipped.
					player.Camera.Enabled = true;
					player.Update(gameTime, levelState.KidManager.Kids, levelState.NbHood.Environment);

					break;
				case GameplayStateType.Paused:
					if (InputKeys.ButtonPress(InputKeys.PlayerActions.Pause))
						UnpauseGame();

					break;
				case GameplayStateType.GameOver:
					break;
			}

			base.Update(gameTime);
		}

		/// <summary>
		/// Returns true if the player has collected all the required kids
		/// </summary>
		/// <returns></returns>
		private bool PlayerRescuedAllKids()
		{
			// The check uses at least rather than exactly, so a rescue beyond the required count
			// still completes the level.
			return NumKidsRescued >= levelState.NumKidsRequired;
		}

		/// <summary>
		/// Updates the count down timer.  When it reaches a specified level, an audible alert
		/// sounds off... and if the timer ever reaches 0, all hell breaks loose
		/// </summary>
		/// <param name="timeElapsed">The amount of time that elapsed since the last update</param>
		private void UpdateTimers(TimeSpan timeElapsed)
		{
			// count down the abductino timer
			TimeUntilNbHoodAbduction -= timeElapsed;

			// 4 seconds and less play the timer sound
			if (TimeUntilNbHoodAbduction < new TimeSpan(0, 0, 4))
			{
				// The sound plays once on crossing below 4 seconds; hasTimerPlayed resets only
				// when the timer climbs back above 4, as at the start of a new level.
				if (!hasTimerPlayed)
					AudioHelper.PlaySoundEffect(AudioHelper.SoundEffectType.Timer);
				hasTimerPlayed = true;
			}
			else hasTimerPlayed = false;

			// when the countdown reaches 0, the UFO will abduct someone
			//	If there is a kid left who was found, then we will abduct them - otherwise,
			//	the game will end.
			if (TimeUntilNbHoodAbduction == TimeSpan.Zero)
			{
				Kid kidToAbduct = null;

				// find the last kid that was found and can still be rescued
				foreach (Kid kid in levelState.KidManager.Kids)
				{
					if (kid.KidState == Kid.KidStateType.Hiding)
						kidToAbduct = kid;
				}

				if (kidToAbduct != null)
				{
					// send the first UFO to abduct the kid
					levelState.UfoManager.Ufos[0].GoToAndAbductKid(kidToAbduct);

					// and change to the abduction screen
					GameplayState = GameplayStateType.SomeoneBeingAbducted;

					// move the camera out a bit so we can see the ship horiztonal (for the victim, need to see us)
					float cameraXOffset = 100f;
					float cameraZOffset = 100f;
					// The offset is placed on the side of the kid facing the camera; a camera at X
					// 50 with the kid at X 80 gives -100, so the cinematic camera sits at X -20.
					if (player.Camera.Position.X - kidToAbduct.Position.X < 0)
						cameraXOffset = -cameraXOffset;

					if (player.Camera.Position.Z - kidToAbduct.Position.Z < 0)
						cameraZOffset = -cameraZOffset;

					// set the camera 60 units up
					Vector3 cameraPosition = new Vector3(kidToAbduct.Position.X + cameraXOffset,
						60,
						kidToAbduct.Position.Z + cameraZOffset);



					// check to see if the camera is out of bounds (we don't want to see the ugly outside wall)
					if (cameraPosition.X > levelState.NbHood.MaxX || cameraPosition.X < levelState.NbHood.MinX)
					{
						// Out of bounds mirrors the offset to the other side of the kid, from kid
						// + offset to kid - offset, without checking that the mirrored side is in
						// bounds.
						cameraPosition.X = cameraPosition.X - cameraXOffset * 2;
					}

					if (cameraPosition.Z > levelState.NbHood.MaxZ || cameraPosition.Z < levelState.NbHood.MinZ)
					{
						cameraPosition.Z = cameraPosition.Z - cameraZOffset * 2;
					}


					player.Camera.SwitchToCinematic(cameraPosition, kidToAbduct.Position);

					// switch to the player so that we know he's about to be abducted
					player.PlayerState = Player.PlayerStateType.NbHoodAbduction;
				}
				else
				{
					// make sure that there isn't a kid being rescued right now
					Kid rescuedKid = null;
					foreach (Kid kid in levelState.KidManager.Kids)
					{
						if (kid.KidState == Kid.KidStateType.BeingRescued)
						{
							rescuedKid = kid;
						}
					}

					// don't end game if kid is being rescued
					if (rescuedKid != null)
					{
						return;
					}

					// game over man/woman... game over!
					GameOver(GameOverMenu.GameOverReasonType.TooManyKidsAbducted);
				}
			}
		}

		/// <summary>
		/// Advances to the next level
		/// </summary>
		private void LevelComplete()
		{
			// give time bonus
			mostRecentTimeBonus = (int)(TimeUntilNbHoodAbduction.TotalSeconds * 10);
			Score += mostRecentTimeBonus;

			// in case were in the middle of one of those long playing noises
			AudioHelper.StopLongSoundEffects();

			// switch the game state to show the level is complete - we'll wait litle bit
			// and display a level complete message to the player
			GameplayState = GameplayStateType.LevelComplete;
		}

		#region Player Updaters

		/// <summary>
		/// Check to see if the box condition is 0 and if it is... game over!
		/// </summary>
		private void UpdatePlayerBoxCondition()
		{
			// The state check keeps the abduction, its sound and the UFO call from restarting
			// every frame while the box stays at 0.
			if (player.BoxCondition == 0 && player.PlayerState != Player.PlayerStateType.OutOfBoxAbduction)
			{
				// abduct the player... 
				levelState.UfoManager.AbductPlayer();

				// switch to the player so that we know he's about to be abducted
				player.PlayerState = Player.PlayerStateType.OutOfBoxAbduction;

				// audible cue to the player he is losing integrity
				AudioHelper.PlaySoundEffect(AudioHelper.SoundEffectType.PaperRipBig);
			}
		}

		/// <summary>
		/// Checks the powerup keys and uses a matching powerup from the inventory
		/// (candy, juice or tape) if the player has one
		/// </summary>
		private void CheckPowerupKeys()
		{
			// check to see if the player pressed a powerup key
			if (InputKeys.ButtonPress(InputKeys.PlayerActions.UseCandy))
			{
				Powerup pup = null;
				foreach (Powerup p in PowerupInventory)
				{
					if (p.PupType == Powerup.PowerupType.Candy)
					{
						pup = p;
						break;
					}
				}

				if (pup != null)
				{
					// Only the first matching powerup is removed, so with two candies one remains.
					PowerupInventory.Remove(pup);
					player.InvisibilityRemaining = 1.0f;
					AudioHelper.PlaySoundEffect(AudioHelper.SoundEffectType.UseItem);
				}
			}

			if (InputKeys.ButtonPress(InputKeys.PlayerActions.UseJuice))
			{
				Powerup pup = null;
				foreach (Powerup p in PowerupInventory)
				{
					if (p.PupType == Powerup.PowerupType.Juice)
					{
						pup = p;
						break;
					}
				}

				if (pup != null)
				{
					PowerupInventory.Remove(pup);
					player.JuiceRemaining = 1.0f;
					AudioHelper.PlaySoundEffect(AudioHelper.SoundEffectType.UseItem);
				}
			}

			if (InputKeys.ButtonPress(InputKeys.PlayerActions.UseTape))
			{
				Powerup pup = null;
				foreach (Powerup p in PowerupInventory)
				{
					if (p.PupType == Powerup.PowerupType.Tape)
					{
						pup = p;
						break;
					}
				}

				if (pup != null)
				{
					PowerupInventory.Remove(pup);
					player.BoxCondition = 1.0f;
					AudioHelper.PlaySoundEffect(AudioHelper.SoundEffectType.UseItem);
				}
			}
		}

		/// <summary>
		/// Updates the state of the player if the player is in a state to rescue a kid
		/// (i.e. in the rage and oriented towards a lost, found, and still alive kid)
		/// </summary>
		private void UpdatePlayerInRangeOfKidState()
		{
			Kid rescuableKid = CollisionHelper.FindKidInRangeAndRescuable(levelState.KidManager, player.Position);

			if (rescuableKid != null)
			{
				// This flag is what the HUD reads through IsPlayerInRageOfRescue to prompt a
				// rescue.
				IsPlayerInRageOfRescue = true;
				// if the player pressed the rescue button while in range of a kid
				// then put the kid in the box... and check for level completion
				if (InputKeys.ButtonPress(InputKeys.PlayerActions.RescueKid))
				{
					// rescue the kid!!!
					rescuableKid.Rescue(player);

					// increase the player's score for saving the kid
					Score += 100;
				}
			}
			else
			{
				IsPlayerInRageOfRescue = false;
			}
		}

		/// <summary>
		/// Updates the state of the powerups and uses the collision helper class
		/// to update the status of the powerup colection logic if the player
		/// ran into the powerup objects
		/// </summary>
		private void UpdatePowerupCollision()
		{
			bool collisionResult;
			GameObject collisionResultObj = CollisionHelper.whatGameObjectIsColiding(levelState.PowerupManager.PowerupObjects, player, out collisionResult);

			PowerupObject pupObj = collisionResultObj as PowerupObject;
			if (pupObj != null)
			{
				PowerupInventory.Add(new Powerup(pupObj.PupType));
				// Removing the picked-up object from the manager stops it being collected again
				// next frame.
				levelState.PowerupManager.PowerupObjects.Remove(pupObj);

				AudioHelper.PlaySoundEffect(AudioHelper.SoundEffectType.PickUpItem);
			}
		}

		#endregion

		#region UFO Updaters

		/// <summary>
		/// Updates any states having to do with the UFO to player interaction
		/// including things such as collision detections (acquiring the player)
		/// and determining when the player has been caught by the UFO checking
		/// the state of the ufos
		/// </summary>
		private void UpdateUfoToPlayerInteraction()
		{
			// An exact 1.0 is needed; CurrentlyAbductingUFO uses the same test, so both agree on
			// which UFO is abducting.
			if (UfoAbductionValue == 1.0f)
			{
				player.PlayerState = Player.PlayerStateType.InBoxAbduction;
				foreach (Kid kid in player.KidsInBox)
				{
					kid.KidState = Kid.KidStateType.BeingAbductedInsideBox;
				}

				// send the ufo after the player
				CurrentlyAbductingUFO().AbudctPlayerInBox(1000);

				GameplayState = GameplayStateType.SomeoneBeingAbducted;
			}
		}

		#endregion

		/// <summary>
		/// Displays a "game over" screen saying that the user failed to complete the game.
		/// </summary>
		public void GameOver(GameOverMenu.GameOverReasonType reason)
		{
			// A game over after the level is complete is ignored, so the level complete screen
			// always wins.
			if (gameplayState != Gameplay.GameplayStateType.LevelComplete)
			{
				// switch the game state to show the game is over
				GameplayState = GameplayStateType.GameOver;

				//If this is a high score, show the submit dialog (otherwise, just post the game over)
				if (score > this.core.HighScoresObject.GetLowestHighScore().Score)
				{
					SubmitScoreMenu submitScoreMenu = new SubmitScoreMenu(this.core, null, this, levelState, reason, score, Level);
					menus.Add(submitScoreMenu);
					submitScoreMenu.OnClose += Menu_OnClose;
				}
				else
				{
					GameOverMenu gameOverMenu = new GameOverMenu(core, null, this, levelState, reason, Score);
					menus.Add(gameOverMenu);
					gameOverMenu.OnClose += Menu_OnClose;
				}
			}
		}

		/// <summary>
		/// This event is called when a menu is closed and we can remove it from the
		/// active menu list.
		/// </summary>
		/// <param name="sender">The object that sent this event</param>
		/// <param name="e">A standard <code>EventArgs</code> event</param>
		private void Menu_OnClose(object sender, EventArgs e)
		{
			// remove the menu and hide this screen
			Menu levelCompleteMenu = sender as Menu;
			menus.Remove(levelCompleteMenu);

			// The handler is unhooked here so a menu closed this way is not removed twice when
			// Close runs later.
			levelCompleteMenu.OnClose -= this.Menu_OnClose;
		}

		/// <summary>
		/// Get the UFO that's abducting the player
		/// </summary>
		/// <returns></returns>
		private UFO CurrentlyAbductingUFO()
		{
			UFO abductingUFO = null;
			foreach (UFO ufo in levelState.UfoManager.Ufos)
			{
				// If several UFOs are at 1.0, the last one in the list is picked.
				if (ufo.PlayerDetectionValue == 1.0f)
					abductingUFO = ufo;
			}

			return abductingUFO;

		}

		/// <summary>
		/// Draws the gameplay state of the game to the current rendering device.  This method
		/// is virtual and can be overloaded by children
		/// </summary>
		/// <param name="gameTime">The current game time</param>
		public override void Draw(GameTime gameTime)
		{
			base.Draw(gameTime);
		}

		public void PauseGame()
		{
			GameplayState = GameplayStateType.Paused;
			pauseMenu = new PauseMenu(core, null, this);
			menus.Add(pauseMenu);
		}

		public void UnpauseGame()
		{
			GameplayState = GameplayStateType.Playing;
			// pauseMenu must have been set by PauseGame; reaching this first leaves it null.
			pauseMenu.Close();
			menus.Remove(pauseMenu);

			GUIManager.FocusOnDummie();
		}
		
		/// <summary>
		/// Release all the resources - should only be called one time... jump to Dispose()
		/// for more details
		/// </summary>
		public void Close()
		{
			foreach (Menu menu in menus)
			{
				// Handlers are detached before menus are closed so closing them does not call
				// Menu_OnClose, which would change the list while it is being looped.
				menu.OnClose -= this.Menu_OnClose;
			}

			for (int i = 0; i < menus.Count(); i++)
			{
				if (menus[i] != null && !menus[i].Closed)
				{
					menus[i].Close();
				}
			}

			menus.Clear();

			player.Close();
			playerDrawShell.Close();

			levelState.Close();

			hud.Close();

			// Removed from the core's components before disposal so the game stops calling Update
			// and Draw on it.
			this.core.Components.Remove(this);

			base.Dispose();
		}
	}
}
