/*
 * Shows a how-to-play window: Initialize sizes and centers the inherited window, adds an image
 * chosen by whether a gamepad is initialized, and adds a Close button that closes the menu. Close
 * unhooks the button's handler before the base close, and Dispose releases both controls before
 * the base.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TomShane.Neoforce.Controls;

using EventArgs = TomShane.Neoforce.Controls.EventArgs;
using EventHandler = TomShane.Neoforce.Controls.EventHandler;

namespace Hideout
{
    public class HowToPlayMenu : Menu
    {
        Button btnClose;

        ImageBox imgHowToPlay;

        public HowToPlayMenu(Core core, Menu parent)
            : base(core, parent)
        {
                
        }

        public override void Initialize()
        {
            base.Initialize();

            window.Width = 700;
            window.Height = 600;
            CenterControl(window);
            window.Init();


            imgHowToPlay = new ImageBox(guiManager);
            imgHowToPlay.Init();
            imgHowToPlay.Width = 600;
            imgHowToPlay.Height = 530;
            imgHowToPlay.Top = 0;
            imgHowToPlay.Left = 50;
            // The gamepad picture is used when a gamepad is initialized, the Windows picture
            // otherwise.
            if (InputKeys.GamePadInitialized)
            {
                imgHowToPlay.Image = Textures.MenusHowtoPlay;
            }
            else
            {
                imgHowToPlay.Image = Textures.MenusHowtoPlayMenu_windows;
            }
            imgHowToPlay.Parent = window;

            btnClose = new Button(guiManager);
            btnClose.Init();
            btnClose.Text = "Close";
            btnClose.Parent = window;
            // 550 puts the button below the image, which spans 0 to 530.
            btnClose.Top = 550;
            // Centers the button horizontally: 700 / 2 = 350, minus half the button's width.
            btnClose.Left = window.Width / 2 - btnClose.Width / 2;
            btnClose.Click += new EventHandler(btnClose_Click);
            btnClose.Focused = true;
        }


        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        public override void Close()
        {
            // A new delegate for the same method and target compares equal, so this removes the
            // handler added in Initialize.
            btnClose.Click -= new EventHandler(btnClose_Click);

            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // This needs Initialize to have run first, or both fields are still null.
            btnClose.Dispose();
            btnClose = null;
            imgHowToPlay.Dispose();
            imgHowToPlay = null;

            base.Dispose(disposing);
        }
    }
}
