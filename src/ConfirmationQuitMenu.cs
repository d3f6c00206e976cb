/*
 * Shows a quit prompt on top of a parent menu and acts on the answer. Initialize builds a centred
 * 280×170 window holding a label and Yes and No buttons. No closes only this menu. Yes closes the
 * Gameplay passed to the constructor and adds a new MainScreen to the core's components.
 * Initialize must run before Close or Dispose, because both dereference the buttons it creates.
 */
using System;
using TomShane.Neoforce.Controls;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Hideout
{
    public class ConfirmationQuitMenu : Menu
    {
        Gameplay gameplay;

        Button btnYes;
        Button btnNo;
        Label lblQuit;

        public ConfirmationQuitMenu(Core core, Menu parent, Gameplay gameplay)
            : base(core, parent)
        {
            this.gameplay = gameplay;
        }

        public override void Initialize()
        {
            base.Initialize();

            BackEnabled = false;

            window.Width = 280;
            window.Height = 170;
            CenterControl(window);

            lblQuit = new Label(guiManager);
            lblQuit.Text = "Are you sure \nyou want to \nquit?";
            lblQuit.Width = 190;
            lblQuit.Height = 100;
            lblQuit.Left = 40;
            lblQuit.Top = 10;
            lblQuit.TextColor = Color.Black;
            lblQuit.Init();
            lblQuit.Parent = window;
            window.Add(lblQuit);

            btnYes = new Button(guiManager);
            btnYes.Init();
            btnYes.Text = "Yes";
            btnYes.Top = 120;
            btnYes.Left = 35;
            btnYes.Parent = window;
            btnYes.Click += new TomShane.Neoforce.Controls.EventHandler(btnYes_Click);

            btnNo = new Button(guiManager);
            btnNo.Init();
            btnNo.Text = "No";
            // Places No to the right of Yes with an 8-pixel gap; for example, a 100-wide Yes at 35
            // puts No at 143.
            btnNo.Left = btnYes.Left + btnYes.Width + 8;
            btnNo.Top = btnYes.Top;
            btnNo.Parent = window;
            btnNo.Click += new TomShane.Neoforce.Controls.EventHandler(btnNo_Click);

            // No starts focused, so the default choice is the one that only closes this menu.
            btnNo.Focused = true;
        }

        void btnNo_Click(object sender, TomShane.Neoforce.Controls.EventArgs e)
        {
            Close();
        }

        void btnYes_Click(object sender, TomShane.Neoforce.Controls.EventArgs e)
        {
            // The reference is cleared after closing, so a second Yes click cannot close the
            // gameplay again.
            if (gameplay != null)
                gameplay.Close();
            gameplay = null;
            core.Components.Add(new MainScreen(core));
        }

        public override void Close()
        {
            // Removes both handlers added in Initialize. The new delegates compare equal to the
            // subscribed ones because they wrap the same method on the same instance.
            btnYes.Click -= new TomShane.Neoforce.Controls.EventHandler(btnYes_Click);
            btnNo.Click -= new TomShane.Neoforce.Controls.EventHandler(btnNo_Click);
            base.Close();
        }

        /// <summary>
        /// Disposes the three controls created in Initialize after the base disposal, and nulls
        /// their fields.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            gameplay = null;
            btnYes.Dispose();
            btnYes = null;
            btnNo.Dispose();
            btnNo = null;
            lblQuit.Dispose();
            lblQuit = null;
        }
    }
}
