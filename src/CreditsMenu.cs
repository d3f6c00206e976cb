/*
 * Builds a fixed-size credits window that shows one image and a Close button, and closes the menu
 * when that button is clicked. Initialize must run before Close or Dispose, because both use the
 * controls it creates.
 */
using System;
using TomShane.Neoforce.Controls;
using EventArgs = TomShane.Neoforce.Controls.EventArgs;
using EventHandler = TomShane.Neoforce.Controls.EventHandler;
using Point = Microsoft.Xna.Framework.Point;

namespace Hideout
{
    public class CreditsMenu : Menu
    {
        private Button btnClose;
        private ImageBox imgCredits;

        public CreditsMenu(Core core, Menu parent) : base(core, parent)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
         
            // The size is set before CenterControl so that centering uses the final 550 by 400
            // dimensions.
            window.Width = 550;
            window.Height = 400;
            
            CenterControl(window);
            window.Init();

            imgCredits = new ImageBox(guiManager);
            imgCredits.Init();
            imgCredits.Width = 543;
            imgCredits.Height = 372;
            imgCredits.Top = 0;
            imgCredits.Left = 0;
            imgCredits.Image = Textures.MenusCredits;
            imgCredits.Parent = window;
            
            btnClose = new Button(guiManager);
            btnClose.Init();
            btnClose.Text = "Close";
            btnClose.Parent = window;
            btnClose.Top = 350;
            // Right-aligns the button with a 20-pixel margin: for a button 75 wide, Left = 550 -
            // 75 - 20 = 455.
            btnClose.Left = window.Width - btnClose.Width - 20;
            btnClose.Click += new EventHandler(btnClose_Click);
            btnClose.Focused = true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        public override void Close()
        {
            // A new delegate instance still removes the handler, because delegates compare equal
            // by target and method.
            btnClose.Click -= new EventHandler(btnClose_Click);
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Both controls are dereferenced here, so this relies on Initialize having created
            // them.
            btnClose.Dispose();
            btnClose = null;
            
            imgCredits.Dispose();
            imgCredits = null;
            
            base.Dispose(disposing);
        }
    }
}
