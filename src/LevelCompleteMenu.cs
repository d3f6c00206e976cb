using System.Linq;
using TomShane.Neoforce.Controls;
using Hideout;

namespace Hideout
{
	/// <summary>
	/// This class handles the Level Complete menu the player sees after they have finished
	/// a level.
	/// </summary>
	public class LevelCompleteMenu : Menu
	{
		//Variables
		private Gameplay gameplay;
		private LevelState levelState;
		private ImageBox imgTitle;
		private Label lblTimeBonus;
		private Label lblScore;
		private Button btnContinue;
		private int timeBonus;
		private TrialEndedMenu trialEndedMenu;

		/// <summary>
		/// Public Constructor
		/// </summary>
		public LevelCompleteMenu(Core core, Menu parent, Gameplay gameplay, LevelState levelState, int timeBonus)
			: base(core, parent)
		{
			this.gameplay = gameplay;
			this.levelState = levelState;

			//Get the GUI manager
			guiManager = core.GuiManager;
			this.timeBonus = timeBonus;
			// The label is created by Initialize, which the base constructor is expected to have
			// run before this line; otherwise this assignment has nothing to write to.
			lblTimeBonus.Text = "Time Bonus: " + timeBonus;

			// Runs after Initialize so the button exists before its text is set.
			InitializeObject();
		}

		/// <summary>
		/// The GUI for the menu
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			//Don't let the player go back from this menu as doing so would break
			//the gameplay
			BackEnabled = false;

			//Set the window's size
			window.Width = 600;
			window.Height = 400;

			//Move the window to the center of the screen
			Menu.CenterControl(window);

			#region Image Title

			//The title for the menu
			imgTitle = new ImageBox(guiManager);
			imgTitle.Init();
			imgTitle.Width = 600;
			imgTitle.Height = 90;
			imgTitle.Parent = window;
			imgTitle.Top = 40;
			imgTitle.Left = window.Width / 2 - imgTitle.Width/ 2;
			imgTitle.Image = Textures.MenusGoodJob;
			imgTitle.SizeMode = SizeMode.Stretched;
			#endregion

			#region Time Bonus
			//Display time bonus
			lblTimeBonus = new Label(guiManager);
			lblTimeBonus.Init();
			lblTimeBonus.Width = window.Width;
			lblTimeBonus.Height = 90;
			lblTimeBonus.Top = 190;
			lblTimeBonus.Left = window.Width / 2 - lblTimeBonus.Width / 2;
			lblTimeBonus.Alignment = Alignment.TopCenter;
			lblTimeBonus.Skin = new SkinControl(lblTimeBonus.Skin);
			lblTimeBonus.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
			lblTimeBonus.TextColor = Microsoft.Xna.Framework.Graphics.Color.Black;
			lblTimeBonus.Parent = window;

			window.Add(lblTimeBonus);
			#endregion

			#region Label Score
			//Display the player's current score
			lblScore = new Label(guiManager);
			lblScore.Init();
			lblScore.Width = 600;
			lblScore.Height = 90;
			lblScore.Top = 240;
			lblScore.Left = window.Width / 2 - lblScore.Width/ 2;
			lblScore.Alignment = Alignment.TopCenter;
			lblScore.Skin = new SkinControl(lblScore.Skin);
			lblScore.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
			lblScore.TextColor = Microsoft.Xna.Framework.Graphics.Color.Black;
			lblScore.Parent = window;
			lblScore.Text = " ";

			window.Add(lblScore);
			#endregion

			#region Continue Button

			//Button that will allow the player to move onto the next level
			btnContinue = new Button(guiManager);
			btnContinue.Init();
			btnContinue.Width = 250;
			btnContinue.Height = 50;
			btnContinue.Top = 300;
			btnContinue.Left = Window.Width / 2 - btnContinue.Width / 2;
			btnContinue.Parent = window;
			// Close removes this handler again, so the menu stops reacting after it is closed.
			btnContinue.Click += new EventHandler(btnContinue_Click);
			btnContinue.Focused = true;
			#endregion
		}

		/// <summary>
		/// For variables that need initialization outside of the Initialize method
		/// </summary>
		private void InitializeObject()
		{
			btnContinue.Text = "Go to Next Level!";
		}

		private void btnContinue_Click(object sender, EventArgs e)
		{
			// Input is disabled before the next level is set up, so a second click cannot start
			// SetupNextLevel twice.
			GUIManager.Disable();

			//Moves the player to the next level when clicked
			gameplay.SetupNextLevel();

			// Close is called only after SetupNextLevel returns, so the next level is already
			// prepared when this menu goes away.
			Close();
		}

		/// <summary>
		/// Allow the Menu Class to process the update method
		/// </summary>
		/// <param name="gameTime"></param>
		public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
		{
			//Prevent a crash when closing the menu and when the rest of the gameplay isn't loaded
			if (!Closed)
			{
				//Update the score being displayed to the player
				if (lblScore != null && gameplay != null && btnContinue != null)
				{
                    lblScore.Text = "Current Score: " + gameplay.Score;
				}
				lblScore.Alignment = Alignment.TopCenter;
				
				// When the window has been hidden while a trial-ended menu exists, that menu is
				// closed and this window is shown again with focus back on the continue button.
				if (trialEndedMenu != null && !window.Visible)
				{
					trialEndedMenu.Close();
					window.Visible = true;
					btnContinue.Focused = true;
				}
			}

			base.Update(gameTime);
		}

		/// <summary>
		/// Make sure the action is resolved
		/// </summary>
		public override void Close()
		{
			// A new delegate for the same method compares equal, so this removes the handler added
			// in Initialize.
			btnContinue.Click -= new EventHandler(btnContinue_Click);

			// A trial-ended menu that is still open is closed too, so it does not outlive this
			// menu.
			if (trialEndedMenu != null && !trialEndedMenu.Closed)
			{
				trialEndedMenu.Close();
			}

			base.Close();
		}

		protected override void Dispose(bool disposing)
		{
			this.gameplay = null;
			this.levelState = null;
			this.trialEndedMenu = null;

			// Dispose assumes Initialize has run; each control field must be non-null here.
			imgTitle.Dispose();
			imgTitle = null;
			lblTimeBonus.Dispose();
			lblTimeBonus = null;
			lblScore.Dispose();
			lblScore = null;
			btnContinue.Dispose();
			btnContinue = null;

			base.Dispose(disposing);
		}

	}
}
