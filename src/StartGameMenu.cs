/*
 * Lets the player pick a boy or girl box before a game starts. Two clickable image boxes turn
 * white while focused or hovered and go transparent when focus or the mouse leaves. Clicking one
 * stores the choice in PlayerInfo.BoxArt, which Gameplay.SetupBoxDecoration later reads to pick
 * the box texture, then closes the main screen and adds the intro component. The back button only
 * closes this menu. Close unhooks every handler that Initialize wires up, and Dispose then
 * releases the controls, so both depend on Initialize having run.
 */
using System;

namespace Hideout
{
    public class StartGameMenu : Menu
    {
        #region Fields

        private MainScreen mainScreen;

        private TomShane.Neoforce.Controls.Button btnClose;
        private TomShane.Neoforce.Controls.ImageBox imgBoy;
        private TomShane.Neoforce.Controls.ImageBox imgGirl;
        private TomShane.Neoforce.Controls.Label lblChoose;

        #endregion

        public StartGameMenu(Core core, Menu parent, MainScreen mainScreen)
            : base(core, parent)
        {
            this.mainScreen = mainScreen;

            // Initialize creates every control with this manager, so it is set here in the
            // constructor.
            this.guiManager = core.GuiManager;
        }

        public override void Initialize()
        {
            base.Initialize();

            window.Width = 400;
            window.Height = 400;
            // Centring comes after the size is set, so the 400x400 size is used to place the
            // window.
            CenterControl(window);

            imgBoy = new TomShane.Neoforce.Controls.ImageBox(guiManager);
            imgBoy.Init();
            imgBoy.CanFocus = true;
            imgBoy.Width = 198;
            imgBoy.Height = 105;
            imgBoy.Parent = this.window;
            imgBoy.Top = 75;
            // Horizontal centring uses integer division: 400 / 2 - 198 / 2 = 200 - 99 = 101.
            imgBoy.Left = this.window.Width / 2 - imgBoy.Width / 2;
            imgBoy.Image = Textures.MenusBoyBox;
            imgBoy.SizeMode = TomShane.Neoforce.Controls.SizeMode.Stretched;
            imgBoy.Click += new TomShane.Neoforce.Controls.EventHandler(btnBoy_Click);
            imgBoy.FocusGained += new TomShane.Neoforce.Controls.EventHandler(img_FocusGained);
            imgBoy.FocusLost += new TomShane.Neoforce.Controls.EventHandler(img_FocusLost);
            imgBoy.MouseOver += new TomShane.Neoforce.Controls.MouseEventHandler(img_MouseOver);
            imgBoy.MouseOut += new TomShane.Neoforce.Controls.MouseEventHandler(img_MouseOut);

            imgGirl = new TomShane.Neoforce.Controls.ImageBox(guiManager);
            imgGirl.Init();
            imgGirl.CanFocus = true;
            imgGirl.Width = 198;
            imgGirl.Height = 105;
            imgGirl.Parent = this.window;
            // The boy image spans 75 to 180, so starting at 210 leaves a 30-pixel gap between the
            // two choices.
            imgGirl.Top = 210;
            imgGirl.Left = this.window.Width / 2 - imgGirl.Width / 2;
            imgGirl.Image = Textures.MenusGirlBox;
            imgGirl.SizeMode = TomShane.Neoforce.Controls.SizeMode.Stretched;
            imgGirl.Click += new TomShane.Neoforce.Controls.EventHandler(btnGirl_Click);
            imgGirl.FocusGained += new TomShane.Neoforce.Controls.EventHandler(img_FocusGained);
            imgGirl.FocusLost += new TomShane.Neoforce.Controls.EventHandler(img_FocusLost);
            imgGirl.MouseOver += new TomShane.Neoforce.Controls.MouseEventHandler(img_MouseOver);
            imgGirl.MouseOut += new TomShane.Neoforce.Controls.MouseEventHandler(img_MouseOut);

            lblChoose = new TomShane.Neoforce.Controls.Label(guiManager);
            lblChoose.Init();
            lblChoose.Width = 350;
            lblChoose.Height = 90;
            lblChoose.Top = 10;
            lblChoose.Left = 10;
            lblChoose.Alignment = TomShane.Neoforce.Controls.Alignment.TopCenter;

            // The label's skin is replaced by a new SkinControl built from its current skin before
            // the font on its first layer is changed.
            lblChoose.Skin = new TomShane.Neoforce.Controls.SkinControl(lblChoose.Skin);
            lblChoose.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
            lblChoose.TextColor = Microsoft.Xna.Framework.Graphics.Color.Black;

            lblChoose.Parent = window;
            lblChoose.Text = "Choose Your Box:";

            window.Add(lblChoose);

            btnClose = new TomShane.Neoforce.Controls.Button(guiManager);
            btnClose.Init();
            btnClose.Parent = window;
            btnClose.Text = "Back To Main Menu";
            btnClose.Width = 260;
            btnClose.Height = 30;
            btnClose.Top = 360;
            // Centred the same way as the images: 200 - 260 / 2 = 70.
            btnClose.Left = this.window.Width / 2 - btnClose.Width / 2;
            btnClose.Click += new TomShane.Neoforce.Controls.EventHandler(btnClose_Click);

            // Focusing the boy image first makes it the default choice and highlights it through
            // img_FocusGained.
            this.imgBoy.Focused = true;
        }

        private void img_FocusGained(object sender, TomShane.Neoforce.Controls.EventArgs e)
        {
            // The four highlight handlers are wired only to the two ImageBoxes, so this cast holds
            // for every sender they receive.
            TomShane.Neoforce.Controls.ImageBox p = (TomShane.Neoforce.Controls.ImageBox)sender;
            p.BackColor = Microsoft.Xna.Framework.Graphics.Color.White;
        }

        private void img_MouseOver(object sender, TomShane.Neoforce.Controls.MouseEventArgs e)
        {
            TomShane.Neoforce.Controls.ImageBox p = (TomShane.Neoforce.Controls.ImageBox)sender;
            p.BackColor = Microsoft.Xna.Framework.Graphics.Color.White;
        }

        private void img_FocusLost(object sender, TomShane.Neoforce.Controls.EventArgs e)
        {
            TomShane.Neoforce.Controls.ImageBox p = (TomShane.Neoforce.Controls.ImageBox)sender;
            // Focus and mouse events share the same colour toggles, so moving the mouse off a
            // focused image clears its highlight even though it keeps focus.
            p.BackColor = Microsoft.Xna.Framework.Graphics.Color.TransparentBlack;
        }

        private void img_MouseOut(object sender, TomShane.Neoforce.Controls.MouseEventArgs e)
        {
            TomShane.Neoforce.Controls.ImageBox p = (TomShane.Neoforce.Controls.ImageBox)sender;
            p.BackColor = Microsoft.Xna.Framework.Graphics.Color.TransparentBlack;
        }

        private void btnBoy_Click(object sender, TomShane.Neoforce.Controls.EventArgs e)
        {
            // switch on the gameplay screen
            if (mainScreen != null)
            {
                PlayerInfo.BoxArt = PlayerInfo.BoxArtType.Boy;

                // The main screen is closed before the intro component is added, so the two are
                // not both active in the game's components.
                mainScreen.Close();
                core.Components.Add(new Intro.Intro(core));
            }
        }

        private void btnGirl_Click(object sender, TomShane.Neoforce.Controls.EventArgs e)
        {
            // switch on the gameplay screen
            if (mainScreen != null)
            {
                PlayerInfo.BoxArt = PlayerInfo.BoxArtType.Girl;

                mainScreen.Close();
                core.Components.Add(new Intro.Intro(core));
            }
        }

        private void btnClose_Click(object sender, TomShane.Neoforce.Controls.EventArgs e)
        {
            Close();
        }

        public override void Close()
        {
            // The guard unhooks handlers only on the first close, but base.Close still runs on
            // every call. Removing a freshly built delegate works because delegates compare equal
            // by target and method.
            if (!Closed)
            {
                imgBoy.Click -= new TomShane.Neoforce.Controls.EventHandler(btnBoy_Click);
                imgBoy.FocusGained -= new TomShane.Neoforce.Controls.EventHandler(img_FocusGained);
                imgBoy.FocusLost -= new TomShane.Neoforce.Controls.EventHandler(img_FocusLost);
                imgBoy.MouseOver -= new TomShane.Neoforce.Controls.MouseEventHandler(img_MouseOver);
                imgBoy.MouseOut -= new TomShane.Neoforce.Controls.MouseEventHandler(img_MouseOut);

                imgGirl.Click -= new TomShane.Neoforce.Controls.EventHandler(btnGirl_Click);
                imgGirl.FocusGained -= new TomShane.Neoforce.Controls.EventHandler(img_FocusGained);
                imgGirl.FocusLost -= new TomShane.Neoforce.Controls.EventHandler(img_FocusLost);
                imgGirl.MouseOver -= new TomShane.Neoforce.Controls.MouseEventHandler(img_MouseOver);
                imgGirl.MouseOut -= new TomShane.Neoforce.Controls.MouseEventHandler(img_MouseOut);

                btnClose.Click -= new TomShane.Neoforce.Controls.EventHandler(btnClose_Click);

            }

            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            this.mainScreen = null;
            // Each control is disposed and its reference dropped; these calls assume Initialize
            // created the controls.
            btnClose.Dispose();
            btnClose = null;
            imgBoy.Dispose();
            imgBoy = null;
            imgGirl.Dispose();
            imgGirl = null;
            lblChoose.Dispose();
            lblChoose = null;

            base.Dispose(disposing);
        }
    }
}
