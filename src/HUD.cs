/*
 * Builds and runs the in-game heads-up display. It is a DrawableGameComponent that adds itself to
 * the game's component list, creates a set of Neoforce image boxes and labels in Initialize, and
 * copies the current Gameplay state into them on each Update. Update turns the level, score, kid
 * counts, countdown, box condition, powerup counts and the UFO, invisibility and juice fractions
 * into text, bar sizes, alpha values and visibility flags. ShowStartLevel and HideStartLevel
 * toggle the level intro panel, and hiding it restarts the one-second GO animation that UpdateGo
 * advances from Update. Close removes and disposes each control, drops the gameplay and GUI
 * manager references so Update stops reading them, and takes the component back out of the game.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TomShane.Neoforce.Controls;

using Label = TomShane.Neoforce.Controls.Label;
using TextBox = TomShane.Neoforce.Controls.TextBox;
using Window = TomShane.Neoforce.Controls.Window;
#endregion

namespace Hideout
{
    /// <summary>
    /// Holds the GUI controls it creates, and has no model state of its own beyond the GO animation
    /// clock and the glow phase. Every value it shows is read from the Gameplay instance on each
    /// frame.
    /// </summary>
    public class HUD : Microsoft.Xna.Framework.DrawableGameComponent
    {
        #region Fields and Properties
        
        private Core core;
        private Gameplay gameplay;
        /// <summary>
        /// Taken from core in the constructor and set to null by Close, so nothing may use it after
        /// Close.
        /// </summary>
        private TomShane.Neoforce.Controls.Manager guiManager;

        private SpriteBatch spriteBatch;
        private SpriteFont debugFont;

        private ImageBox background;

        private Label lblScore;
        private Label lblTimeLeft;
        private Label lblKidsInfo;

        /// <summary>
        /// One second, since the TimeSpan arguments are days, hours, minutes, seconds and
        /// milliseconds. The GO graphic grows and fades over this span.
        /// </summary>
        private static TimeSpan timeForGo = new TimeSpan(0, 0, 0, 1, 0000);
        /// <summary>
        /// Time into the GO animation. UpdateGo animates only while this is at most timeForGo, Go
        /// resets it to zero, and Initialize starts it just past the end so the graphic begins
        /// hidden.
        /// </summary>
        TimeSpan goTimeElapsed;

        /// <summary>
        /// Phase in radians of the sine that pulses the health marker's glow while the player
        /// moves. Update resets it to zero whenever the player stops or play is not running, so
        /// each pulse starts from a fully transparent glow.
        /// </summary>
        private double fadepoint = 0;

        private Label lblHideFromAliens;
        private Label lblDontMove;
        private Label lblPressSpace;

        private Label lblJuice;
        private Label lblCandy;
        private Label lblTape;

        private ImageBox imgKid;
        private ImageBox imgItemTapeButton;
        private ImageBox imgItemJuiceButton;
        private ImageBox imgItemCandyButton;
        private ImageBox imgRescueButton;
        private ImageBox imgItemJuice;
        private ImageBox imgItemTape;
        private ImageBox imgItemCandy;
        private ImageBox imgHealthBar;
        private ImageBox imgBarOutline;
        private ImageBox imgHealthPoint;
        private ImageBox imgHealthPointGlow;
        private ImageBox imgEnemyBar;
        private ImageBox imgEnemyPoint;
        private ImageBox imgJBar;
        private ImageBox imgJPoint;
        private ImageBox imgCBar;
        private ImageBox imgCPoint;
        private ImageBox imgHintTape;
        private ImageBox imgGO;
        private ImageBox imgInfo;

        private Label lblKidsRemaining;
        private Label lblLevelNumber;

        public bool DisplayLevelStart;

        string hudText;

        #endregion

        #region Construction and Initialization

        /// <summary>
        /// Keeps the core, the gameplay and the core's GUI manager, then registers the component.
        /// Controls are not built here; they wait for Initialize, which needs the graphics device
        /// and the loaded textures.
        /// </summary>
        public HUD(Core core, Gameplay gameplay)
            : base(core)
        {
            this.core = core;
            this.gameplay = gameplay;
            this.guiManager = core.GuiManager;

            // Once registered, the game calls Initialize, LoadContent and Update on this component
            // without further work from the caller. Close removes it again.
            core.Components.Add(this);

            // A high draw order, so this component draws after components with a lower DrawOrder.
            DrawOrder = 9000;

            hudText = "";
        }

        public override void Initialize()
        {
            spriteBatch = new SpriteBatch(core.GraphicsDevice);

            // Corner-anchored controls are placed relative to this rectangle, and centred ones
            // relative to the back buffer size.
            Microsoft.Xna.Framework.Rectangle safeArea = ScreenHelper.SafeArea;

            // Negative offset added to the Top of the top-row controls, which lifts them 10 pixels
            // above the safe area's top edge.
            int gap = -10;

            // Full back-buffer backdrop, stretched to fit and disabled. It is added before the
            // other controls.
            background = new ImageBox(guiManager);
            background.Init();
            background.Width = core.GraphicsDevice.PresentationParameters.BackBufferWidth;
            background.Height = core.GraphicsDevice.PresentationParameters.BackBufferHeight;
            background.Top = 0;
            background.Left = 0;
            background.Enabled = false;
            background.Image = Textures.HUDbackground;
            background.SizeMode = SizeMode.Stretched;
            guiManager.Add(background);

            // Starting one thousand ticks past the animation's end makes UpdateGo's test fail, so
            // the GO graphic stays hidden until HideStartLevel calls Go.
            goTimeElapsed = timeForGo + TimeSpan.FromTicks(1000);
            imgGO = new ImageBox(guiManager);
            imgGO.Width = 350;
            imgGO.Height = 250;
            // Centres the 350x250 box on screen. For a 1280x720 back buffer, Top is 360 - 125 =
            // 235 and Left is 640 - 175 = 465.
            imgGO.Top = core.GraphicsDevice.PresentationParameters.BackBufferHeight / 2 - imgGO.Height / 2;
            imgGO.Left = core.GraphicsDevice.PresentationParameters.BackBufferWidth / 2 - imgGO.Width / 2;
            imgGO.Image = Textures.HUDGO;
            imgGO.Color = Color.White;
            imgGO.SizeMode = SizeMode.Stretched;
            imgGO.Visible = false;
            guiManager.Add(imgGO);

            imgHintTape = new ImageBox(guiManager);
            imgHintTape.Width = 280;
            imgHintTape.Height = 170;
            imgHintTape.Top = safeArea.Top + 60 + gap;
            // Sits 60 pixels below the health bar, and its right edge is 10 pixels past the safe
            // area's right edge (280 wide, minus 30 plus 20).
            imgHintTape.Left = safeArea.Right - imgHintTape.Width + 30 - 20;
            imgHintTape.Image = Textures.HUDhintTape;
            imgHintTape.Color = Color.White;
            imgHintTape.SizeMode = SizeMode.Stretched;
            imgHintTape.Visible = false;
            guiManager.Add(imgHintTape);

            imgHealthBar = new ImageBox(guiManager);
            imgHealthBar.Width = 300;
            imgHealthBar.Height = 64;
            imgHealthBar.Top = safeArea.Top + gap;
            // The bar is 300 wide, and adding 30 lets its right end extend 30 pixels past the safe
            // area.
            imgHealthBar.Left = safeArea.Right - imgHealthBar.Width + 30;
            imgHealthBar.Image = Textures.HUDprogressBar;
            imgHealthBar.Color = Color.White;
            imgHealthBar.SizeMode = SizeMode.Normal;
            guiManager.Add(imgHealthBar);

            imgBarOutline = new ImageBox(guiManager);
            imgBarOutline.Width = 300;
            imgBarOutline.Height = 64;
            // Shares the bar's rectangle but keeps its 300-pixel width, because Update rewrites
            // imgHealthBar.Width every frame and uses this width as the fixed length of the track.
            imgBarOutline.Top = imgHealthBar.Top;
            imgBarOutline.Left = imgHealthBar.Left;
            imgBarOutline.Image = Textures.HUDbaroutline;
            imgBarOutline.Color = Color.White;
            imgBarOutline.SizeMode = SizeMode.Normal;
            guiManager.Add(imgBarOutline);

            imgHealthPoint = new ImageBox(guiManager);
            imgHealthPoint.Width = 24;
            imgHealthPoint.Height = 64;
            imgHealthPoint.Top = imgHealthBar.Top;
            imgHealthPoint.Image = Textures.HUDindicator;
            imgHealthPoint.Color = Color.White;
            imgHealthPoint.SizeMode = SizeMode.Stretched;
            // Parented to the bar and sized 24x64. Its Left is set further down, once the glow
            // exists.
            imgHealthPoint.Parent = imgHealthBar;

            imgHealthPointGlow = new ImageBox(guiManager);
            imgHealthPointGlow.Width = 48;
            imgHealthPointGlow.Height = 88;
            // Centres the 48x88 glow on the 24x64 marker, leaving a 12-pixel margin on every side.
            imgHealthPointGlow.Top = imgHealthPoint.Top +
                (imgHealthPoint.Height / 2) -
                (imgHealthPointGlow.Height / 2);
            imgHealthPointGlow.Left = imgHealthPoint.Left +
                (imgHealthPoint.Width / 2) -
                (imgHealthPointGlow.Width / 2);
            imgHealthPointGlow.Image = Textures.HUDindicatorglow;
            imgHealthPointGlow.Color = Color.White;
            imgHealthPointGlow.SizeMode = SizeMode.Stretched;
            imgHealthPointGlow.Parent = imgHealthPoint;
            imgHealthPointGlow.Visible = false;

            guiManager.Add(imgHealthPointGlow);
            guiManager.Add(imgHealthPoint);

            // Places the marker as if the box condition were 1, the factor at the end. The track
            // length is 300 - 24 * 2.5 = 240, so the marker starts 240 pixels right of the bar
            // until the first Update moves it. The glow is then re-centred on the new position.
            imgHealthPoint.Left = (int)(imgHealthBar.Left + ((imgBarOutline.Width - (imgHealthPoint.Width * 2.5)) * 1));
            imgHealthPointGlow.Left = imgHealthPoint.Left +
                (imgHealthPoint.Width / 2) -
                (imgHealthPointGlow.Width / 2);

            imgKid = new ImageBox(guiManager);
            imgKid.Width = 60;
            imgKid.Height = 60;
            // Kid icon fills the 60x60 square in the safe area's bottom-right corner.
            imgKid.Top = safeArea.Bottom - imgKid.Height;
            imgKid.Left = safeArea.Right - imgKid.Width;
            imgKid.Image = Textures.HUDkid;
            imgKid.Color = Color.White;
            guiManager.Add(imgKid);

            imgItemTapeButton = new ImageBox(guiManager);
            imgItemTapeButton.Init();
            imgItemTapeButton.Width = 48;
            imgItemTapeButton.Height = 48;
            // Controller-button hints sit 106 pixels above the safe area's bottom edge, above the
            // item icons. Update shows each one only while its item count is above zero.
            imgItemTapeButton.Top = safeArea.Bottom - 106;
            imgItemTapeButton.Left = safeArea.Left + 28;
            imgItemTapeButton.Image = Textures.HUDxboxControllerButtonX;
            imgItemTapeButton.Visible = false;
            guiManager.Add(imgItemTapeButton);
           
            
            imgItemJuiceButton = new ImageBox(guiManager);
            imgItemJuiceButton.Init();
            imgItemJuiceButton.Width = 48;
            imgItemJuiceButton.Height = 48;
            imgItemJuiceButton.Top = imgItemTapeButton.Top;
            // Each button is placed 48 + 76 = 124 pixels right of the previous one, at offsets 28,
            // 152 and 276 from the safe area's left edge.
            imgItemJuiceButton.Left = imgItemTapeButton.Left + imgItemTapeButton.Width + 76;
            imgItemJuiceButton.Image = Textures.HUDxboxControllerButtonY;
            imgItemJuiceButton.Visible = false;
            guiManager.Add(imgItemJuiceButton);
           
            imgItemCandyButton = new ImageBox(guiManager);
            imgItemCandyButton.Init();
            imgItemCandyButton.Width = 48;
            imgItemCandyButton.Height = 48;
            imgItemCandyButton.Top = imgItemTapeButton.Top;
            imgItemCandyButton.Left = imgItemJuiceButton.Left + imgItemJuiceButton.Width + 76;
            imgItemCandyButton.Image = Textures.HUDxboxControllerButtonB;
            imgItemCandyButton.Visible = false;
            guiManager.Add(imgItemCandyButton);
            
            
            imgItemTape = new ImageBox(guiManager);
            imgItemTape.Width = 60;
            imgItemTape.Height = 60;
            imgItemTape.Top = safeArea.Bottom - imgItemTape.Height;
            imgItemTape.Left = safeArea.Left + 0;
            imgItemTape.Image = Textures.HUDtape;
            imgItemTape.Color = Color.White;
            imgItemTape.SizeMode = SizeMode.Stretched;
            // Alpha 50 draws the icon dimmed. Update raises it to 255 while the player holds at
            // least one of this item.
            imgItemTape.Alpha = 50;
            guiManager.Add(imgItemTape);

            imgItemJuice = new ImageBox(guiManager);
            imgItemJuice.Width = 60;
            imgItemJuice.Height = 60;
            imgItemJuice.Top = safeArea.Bottom - imgItemJuice.Height;
            // Item icons are 120 pixels apart along the bottom edge, with tape at 0, juice at 120
            // and candy at 240.
            imgItemJuice.Left = safeArea.Left + 120;
            imgItemJuice.Image = Textures.HUDjuice;
            imgItemJuice.Color = Color.White;
            imgItemJuice.SizeMode = SizeMode.Stretched;
            imgItemJuice.Alpha = 50;
            guiManager.Add(imgItemJuice);

            imgItemCandy = new ImageBox(guiManager);
            imgItemCandy.Width = 60;
            imgItemCandy.Height = 60;
            imgItemCandy.Top = safeArea.Bottom - imgItemCandy.Height;
            imgItemCandy.Left = safeArea.Left + 240;
            imgItemCandy.Image = Textures.HUDchocolate;
            imgItemCandy.Color = Color.White;
            imgItemCandy.SizeMode = SizeMode.Stretched;
            imgItemCandy.Alpha = 50;
            guiManager.Add(imgItemCandy);

            #region level 1 start
            // Level intro panel. Its visibility is left at the default here and only
            // ShowStartLevel and HideStartLevel change it.
            imgInfo = new ImageBox(guiManager);
            imgInfo.Width = 960;
            imgInfo.Height = 163;
            // Centred horizontally and set 35 pixels above the vertical centre.
            imgInfo.Top = core.GraphicsDevice.PresentationParameters.BackBufferHeight / 2 - imgInfo.Height / 2 - 35;
            imgInfo.Left = core.GraphicsDevice.PresentationParameters.BackBufferWidth / 2 - imgInfo.Width / 2;
            imgInfo.Image = Textures.HUDintro;
            imgInfo.Color = Color.White;
            imgInfo.SizeMode = SizeMode.Stretched;
            guiManager.Add(imgInfo);


            lblKidsRemaining = new Label(guiManager);
            lblKidsRemaining.Init();
            lblKidsRemaining.Parent = imgInfo;
            lblKidsRemaining.Width = 100;
            lblKidsRemaining.Height = 100;
            lblKidsRemaining.Top = imgInfo.Top + 105+8;
            lblKidsRemaining.Left = imgInfo.Left + 67+285;
            // Placeholder. Update replaces it every frame with the required kid count.
            lblKidsRemaining.Text = "2";
            lblKidsRemaining.Alignment = Alignment.TopCenter;
            lblKidsRemaining.Skin = new SkinControl(lblKidsRemaining.Skin);
            lblKidsRemaining.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
            lblKidsRemaining.TextColor = Color.White;
            guiManager.Add(lblKidsRemaining);

            lblLevelNumber = new Label(guiManager);
            lblLevelNumber.Init();
            lblLevelNumber.Parent = imgInfo;
            lblLevelNumber.Width = 200;
            lblLevelNumber.Height = 100;
            lblLevelNumber.Top = imgInfo.Top + 35+8;
            lblLevelNumber.Left = imgInfo.Left + 200+285;
            // Placeholder. Update replaces it every frame with the current level.
            lblLevelNumber.Text = "1";
            lblLevelNumber.Alignment = Alignment.TopLeft;
            lblLevelNumber.Skin = new SkinControl(lblLevelNumber.Skin);
            lblLevelNumber.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbersBig"];
            lblLevelNumber.TextColor = Color.White;
            guiManager.Add(lblLevelNumber);
            #endregion

            lblCandy = new Label(guiManager);
            lblCandy.Init();
            lblCandy.Parent = imgItemCandy;
            lblCandy.Width = 200;
            lblCandy.Height = 100;
            lblCandy.Top = imgItemCandy.Top + 10;
            lblCandy.Left = imgItemCandy.Left + 55;
            // Placeholder count. Update rewrites it from NumPowerups, and the label starts at the
            // icon's dimmed alpha of 50.
            lblCandy.Text = "x0";
            lblCandy.Alignment = Alignment.TopLeft;
            lblCandy.Skin = new SkinControl(lblCandy.Skin);
            lblCandy.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
            lblCandy.TextColor = Color.Black;
            lblCandy.Alpha = 50;
            guiManager.Add(lblCandy);

            lblJuice = new Label(guiManager);
            lblJuice.Init();
            lblJuice.Parent = imgItemJuice;
            lblJuice.Width = 200;
            lblJuice.Height = 100;
            lblJuice.Top = imgItemJuice.Top + 10;
            lblJuice.Left = imgItemJuice.Left + 50;
            lblJuice.Text = "x0";
            lblJuice.Alignment = Alignment.TopLeft;
            lblJuice.Skin = new SkinControl(lblJuice.Skin);
            lblJuice.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
            lblJuice.TextColor = Color.Black;
            lblJuice.Alpha = 50;
            guiManager.Add(lblJuice);

            lblTape = new Label(guiManager);
            lblTape.Init();
            lblTape.Parent = imgItemTape;
            lblTape.Width = 200;
            lblTape.Height = 100;
            lblTape.Top = imgItemTape.Top + 10;
            lblTape.Left = imgItemTape.Left + 65;
            lblTape.Text = "x0";
            lblTape.Alignment = Alignment.TopLeft;
            lblTape.Skin = new SkinControl(lblTape.Skin);
            lblTape.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
            lblTape.TextColor = Color.Black;
            lblTape.Alpha = 50;
            guiManager.Add(lblTape);

            lblScore = new Label(guiManager);
            lblScore.Init();
            lblScore.Width = 600;
            lblScore.Height = 90;
            lblScore.Top = safeArea.Top + gap;
            lblScore.Left = safeArea.Left;
            lblScore.Alignment = Alignment.TopLeft;
            lblScore.Skin = new SkinControl(lblScore.Skin);
            lblScore.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
            lblScore.TextColor = Color.Black;
            // Placeholder. Update rebuilds both lines from Level and Score every frame.
            lblScore.Text = "Level: 1\nScore: 0";
            guiManager.Add(lblScore);

            lblTimeLeft = new Label(guiManager);
            lblTimeLeft.Init();
            lblTimeLeft.Width = 600;
            lblTimeLeft.Height = 90;
            lblTimeLeft.Top = safeArea.Top + gap;
            // Centres the 600-wide label on the back buffer's width.
            lblTimeLeft.Left = core.GraphicsDevice.PresentationParameters.BackBufferWidth / 2 - lblTimeLeft.Width / 2; 
            lblTimeLeft.Alignment = Alignment.TopCenter;
            lblTimeLeft.TextColor = Color.Black;
            lblTimeLeft.Skin = new SkinControl(lblTimeLeft.Skin);
            // A font of its own, since Update swaps its resource for the red one.
            lblTimeLeft.Skin.Layers[0].Text.Font = new SkinFont(guiManager.Skin.Fonts["KidNumbersBig"]);
            // Update overwrites this with the countdown on its first pass.
            lblTimeLeft.Text = " ";
            guiManager.Add(lblTimeLeft);

            lblKidsInfo = new Label(guiManager);
            lblKidsInfo.Init();
            lblKidsInfo.Width = 600;
            lblKidsInfo.Height = 90;
            // Anchored bottom-right. Its right edge is 60 pixels inside the safe area, the width
            // of imgKid, so the text ends where the kid icon begins.
            lblKidsInfo.Top = safeArea.Bottom - lblKidsInfo.Height - 5;
            lblKidsInfo.Left = safeArea.Right - lblKidsInfo.Width - 60;
            lblKidsInfo.Alignment = Alignment.BottomRight;
            lblKidsInfo.TextColor = Color.Black;
            lblKidsInfo.Skin = new SkinControl(lblKidsInfo.Skin);
            lblKidsInfo.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
            // Placeholder in rescued/required form, which Update rebuilds every frame.
            lblKidsInfo.Text = "0/2";
            guiManager.Add(lblKidsInfo);

            lblDontMove = new Label(guiManager);
            lblDontMove.Init();
            lblDontMove.Width = 800;
            lblDontMove.Height = 100;
            // The warning rows stack at these offsets below the top edge (plus the gap): 85 for
            // this label, 100 for the rescue prompt, 110 for the alien warning and 150 for the UFO
            // meter.
            lblDontMove.Top = 85 + safeArea.Top + gap;
            lblDontMove.Left = core.GraphicsDevice.PresentationParameters.BackBufferWidth / 2 - lblDontMove.Width / 2;
            lblDontMove.Text = "DON'T MOVE!";
            lblDontMove.Alignment = Alignment.TopCenter;
            lblDontMove.Skin = new SkinControl(lblCandy.Skin);
            // Switches the font to the red resource. The label stays hidden until Update sees a
            // UFO abduction value strictly between 0 and 1.
            lblDontMove.Skin.Layers[0].Text.Font.Resource = Fonts.FontsDictionary["KidNumbers_Red"];
            lblDontMove.Visible = false;
            guiManager.Add(lblDontMove);

            lblHideFromAliens = new Label(guiManager);
            lblHideFromAliens.Init();
            lblHideFromAliens.Width = 800;
            lblHideFromAliens.Height = 100;
            lblHideFromAliens.Top = 110 + safeArea.Top + gap;
            lblHideFromAliens.Left = core.GraphicsDevice.PresentationParameters.BackBufferWidth / 2 - lblHideFromAliens.Width / 2;
            lblHideFromAliens.Text = "THE ALIENS CAN SEE YOU!!!";
            lblHideFromAliens.Alignment = Alignment.TopCenter;
            // Shown and hidden together with lblDontMove, under the same UFO condition in Update.
            lblHideFromAliens.Skin = new SkinControl(lblCandy.Skin);
            lblHideFromAliens.Skin.Layers[0].Text.Font.Resource = Fonts.FontsDictionary["KidNumbers_Red"];
            lblHideFromAliens.Visible = false;
            guiManager.Add(lblHideFromAliens);

            // Black 300x20 track for the UFO meter. The coloured point inside is inset by 2 pixels
            // on each side, so its widest fill is 296 pixels.
            imgEnemyBar = new ImageBox(guiManager);
            imgEnemyBar.Width = 300;
            imgEnemyBar.Height = 20;
            imgEnemyBar.Top = 150 + safeArea.Top + gap;
            imgEnemyBar.Left = core.GraphicsDevice.PresentationParameters.BackBufferWidth / 2 - imgEnemyBar.Width / 2;
            imgEnemyBar.Image = Textures.HUDwhiteblock;
            imgEnemyBar.Color = Color.Black;
            imgEnemyBar.SizeMode = SizeMode.Stretched;
            imgEnemyBar.Visible = false;
            guiManager.Add(imgEnemyBar);

            imgEnemyPoint = new ImageBox(guiManager);
            imgEnemyPoint.Width = 2;
            // The 2-pixel inset at the top and bottom gives a 16-pixel-tall fill inside the
            // 20-pixel track.
            imgEnemyPoint.Height = imgEnemyBar.Height - 4;
            imgEnemyPoint.Top = imgEnemyBar.Top + 2;
            imgEnemyPoint.Left = imgEnemyBar.Left + 2;
            imgEnemyPoint.Image = Textures.HUDwhiteblock;
            imgEnemyPoint.Color = Color.White;
            imgEnemyPoint.SizeMode = SizeMode.Stretched;
            imgEnemyPoint.Parent = imgEnemyBar;
            imgEnemyPoint.Visible = false;
            guiManager.Add(imgEnemyPoint);

            // Vertical 20x150 track centred above the juice icon, with its bottom 10 pixels above
            // the icon's top (160 up, 150 tall).
            imgJBar = new ImageBox(guiManager);
            imgJBar.Width = 20;
            imgJBar.Height = 150;
            imgJBar.Top = imgItemJuice.Top-160;
            imgJBar.Left = imgItemJuice.Left+imgItemJuice.Width/2-imgJBar.Width/2;
            imgJBar.Image = Textures.HUDwhiteblock;
            imgJBar.Color = Color.Black;
            imgJBar.SizeMode = SizeMode.Stretched;
            imgJBar.Visible = false;
            guiManager.Add(imgJBar);

            imgJPoint = new ImageBox(guiManager);
            imgJPoint.Width = imgJBar.Width-4;
            imgJPoint.Height = 20;
            // Anchors the fill to the bottom of the track inside a 2-pixel border, so when Update
            // changes its height it grows upward.
            imgJPoint.Top = imgJBar.Top+imgJBar.Height-2-imgJPoint.Height;
            imgJPoint.Left = imgJBar.Left + 2;
            imgJPoint.Image = Textures.HUDwhiteblock;
            imgJPoint.Color = Color.Orange;
            imgJPoint.SizeMode = SizeMode.Stretched;
            imgJPoint.Parent = imgJBar;
            imgJPoint.Visible = false;
            guiManager.Add(imgJPoint);

            // Candy-side track, sharing the juice track's top. Update fills it from
            // InvisibilityRemaining.
            imgCBar = new ImageBox(guiManager);
            imgCBar.Width = 20;
            imgCBar.Height = 150;
            imgCBar.Top = imgJBar.Top;
            imgCBar.Left = imgItemCandy.Left + imgItemCandy.Width / 2 - imgCBar.Width / 2;
            imgCBar.Image = Textures.HUDwhiteblock;
            imgCBar.Color = Color.Black;
            imgCBar.SizeMode = SizeMode.Stretched;
            imgCBar.Visible = false;
            guiManager.Add(imgCBar);

            imgCPoint = new ImageBox(guiManager);
            imgCPoint.Width = imgCBar.Width - 4;
            imgCPoint.Height = 2;
            // Same bottom anchoring as the juice fill. The 2-pixel starting height is replaced as
            // soon as Update shows this fill.
            imgCPoint.Top = imgCBar.Top + imgCBar.Height - 2 - imgCPoint.Height;
            imgCPoint.Left = imgCBar.Left + 2;
            imgCPoint.Image = Textures.HUDwhiteblock;
            imgCPoint.Color = Color.Purple;
            imgCPoint.SizeMode = SizeMode.Stretched;
            imgCPoint.Parent = imgCBar;
            imgCPoint.Visible = false;
            guiManager.Add(imgCPoint);

            lblPressSpace = new Label(guiManager);
            lblPressSpace.Init();
            lblPressSpace.Width = 800;
            lblPressSpace.Height = 100;
            lblPressSpace.Top = 100 + safeArea.Top + gap;
            lblPressSpace.Left = core.GraphicsDevice.PresentationParameters.BackBufferWidth / 2 - lblHideFromAliens.Width / 2;
            // The run of spaces leaves room in the prompt. imgRescueButton is placed on this row,
            // left of centre, and Update shows and hides both together.
            lblPressSpace.Text = "PRESS     TO RESCUE YOUR FRIEND"; // xbox gamepad button A!!!
            lblPressSpace.Alignment = Alignment.TopCenter;
            lblPressSpace.Skin = new SkinControl(lblCandy.Skin);
            lblPressSpace.Skin.Layers[0].Text.Font = guiManager.Skin.Fonts["KidNumbers"];
            lblPressSpace.TextColor = new Color(0, 150, 230, 255);
            lblPressSpace.Visible = false;
            guiManager.Add(lblPressSpace);

            imgRescueButton = new ImageBox(guiManager);
            imgRescueButton.Init();
            imgRescueButton.Width = 48;
            imgRescueButton.Height = 48;
            imgRescueButton.Top = 94 + safeArea.Top + gap;
            // Placed relative to ScreenHelper.ScreenWidth rather than the back buffer width used
            // by the other centred controls.
            imgRescueButton.Left = ScreenHelper.ScreenWidth / 2 - 188;
            imgRescueButton.Image = Textures.HUDxboxControllerButtonA;
            imgRescueButton.Visible = false;
            guiManager.Add(imgRescueButton);

            // In XNA, DrawableGameComponent.Initialize calls LoadContent, so the content below is
            // loaded after every control exists.
            base.Initialize();
        }
        protected override void LoadContent()
        {
            debugFont = core.Content.Load<SpriteFont>("SpriteFonts\\Debug");

            base.LoadContent();
        }

        #endregion
        #region Level 1 start

        /// <summary>
        /// Shows the intro panel and its two labels. Their text is already kept current by Update.
        /// </summary>
        public void ShowStartLevel()
        {
            imgInfo.Visible = true;
            lblKidsRemaining.Visible = true;
            lblLevelNumber.Visible = true;
        }
        /// <summary>
        /// Hides the intro panel and starts the GO animation, which the next Updates then play out
        /// over one second.
        /// </summary>
        public void HideStartLevel()
        {
            imgInfo.Visible = false;
            lblKidsRemaining.Visible = false;
            lblLevelNumber.Visible = false;
            Go();
        }
        #endregion
        #region Update and Draw

       

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            // only do things if the gameplay screen is real
            if (gameplay != null)
            {
                // ElapsedGameTime ticks are 100 nanoseconds, so dividing by 1000 gives tenths of a
                // millisecond. At 60 frames per second a frame is about 166666 ticks, so ft is
                // 166.
                long ft = gameTime.ElapsedGameTime.Ticks / 1000;
                // All the text is rebuilt every frame from gameplay, whether or not the values
                // changed.
                lblLevelNumber.Text = gameplay.Level.ToString();
                lblKidsRemaining.Text = gameplay.NumKidsRequired.ToString();
                lblScore.Text = "Level: " + gameplay.Level.ToString() + "\nScore: " + gameplay.Score.ToString();
                lblKidsInfo.Text = gameplay.NumKidsRescued.ToString() + "/" + gameplay.NumKidsRequired.ToString();

                // The glow pulses only while play is running and the player is moving. Any other
                // state hides it and resets the phase.
                if (gameplay.GameplayState == Gameplay.GameplayStateType.Playing && gameplay.Player.IsMoving)
                {
                    imgHealthPointGlow.Visible = true;
                    // The absolute sine keeps the alpha within 0 to 255. At about 60 frames per
                    // second the phase rises by 0.00035 * 166, roughly 0.058 radians per frame, so
                    // a full pulse takes about 54 frames.
                    imgHealthPointGlow.Alpha = (byte)(255*Math.Abs(Math.Sin(fadepoint)));
                    fadepoint += .00035 * ft;
                }
                else
                {
                    fadepoint = 0;
                    imgHealthPointGlow.Visible = false;
                }
                

                // Moves the marker along the 240-pixel track (300 - 24 * 2.5). The track length
                // comes from imgBarOutline because imgHealthBar's own width is rewritten on the
                // next line. With a BoxCondition of 0.5, the marker sits 120 pixels right of the
                // bar's left edge.
                imgHealthPoint.Left = (int)(imgHealthBar.Left + ((imgBarOutline.Width - (imgHealthPoint.Width * 2.5)) * gameplay.BoxCondition));
                // Cuts the bar off at the marker's centre, so for a BoxCondition of 0.5 the width
                // is 120 + 12 = 132 pixels.
                imgHealthBar.Width = imgHealthPoint.Left - imgHealthBar.Left + imgHealthPoint.Width / 2;
                imgHealthPointGlow.Left = imgHealthPoint.Left +
                (imgHealthPoint.Width / 2) -
                (imgHealthPointGlow.Width / 2);

                // The tape hint appears once BoxCondition drops below a quarter.
                if (gameplay.BoxCondition < .25f)
                {
                    imgHintTape.Visible = true;
                }
                else
                {
                    imgHintTape.Visible = false;
                }

                // Called on every frame. It does nothing visible until Go has reset the clock.
                UpdateGo(gameTime);

                // Formats the countdown as minutes, a colon and seconds. The seconds part is
                // zero-padded to two digits.
                lblTimeLeft.Text = gameplay.TimeUntilNbHoodAbduction.Minutes + ":";

                // The test reads only the Seconds component, so 2:07 also takes this branch: it
                // prints "2:07" in the red font with white text. A reading of 2:15 takes the other
                // branch and prints in black.
                if (gameplay.TimeUntilNbHoodAbduction.Seconds < 10)
                {
                    lblTimeLeft.Text += "0" + gameplay.TimeUntilNbHoodAbduction.Seconds;
                    lblTimeLeft.Skin.Layers[0].Text.Font.Resource = Fonts.FontsDictionary["KidNumbersBig_Red"];
                    lblTimeLeft.TextColor = Color.White;
                }
                else
                {
                    lblTimeLeft.Text += gameplay.TimeUntilNbHoodAbduction.Seconds;
                    // Restore the big font's resource, because the branch above replaced it with
                    // the red one.
                    lblTimeLeft.Skin.Layers[0].Text.Font.Resource = guiManager.Skin.Fonts["KidNumbersBig"].Resource;
                    lblTimeLeft.TextColor = Color.Black;
                }

                #region Inventory HUD
                // The count suffix is always written. The checks below set the button visibility
                // and switch the alpha between 255 when the player holds the item and 50 when the
                // count is zero.
                lblCandy.Text = "x" + gameplay.NumPowerups(Powerup.PowerupType.Candy);
                lblJuice.Text = "x" + gameplay.NumPowerups(Powerup.PowerupType.Juice);
                lblTape.Text = "x" + gameplay.NumPowerups(Powerup.PowerupType.Tape);

                if (gameplay.NumPowerups(Powerup.PowerupType.Candy) > 0)
                {
                    lblCandy.Text = "x" + gameplay.NumPowerups(Powerup.PowerupType.Candy);
                    imgItemCandyButton.Visible = true;
                    imgItemCandy.Alpha = 255;
                    lblCandy.Alpha = 255;
                }
                else
                {
                    imgItemCandyButton.Visible = false;
                    imgItemCandy.Alpha = 50;
                    lblCandy.Alpha = 50;
                }
                if (gameplay.NumPowerups(Powerup.PowerupType.Juice) > 0)
                {
                    lblJuice.Text = "x" + gameplay.NumPowerups(Powerup.PowerupType.Juice);
                    imgItemJuiceButton.Visible = true;
                    imgItemJuice.Alpha = 255;
                    lblJuice.Alpha = 255;
                }
                else
                {
                    imgItemJuiceButton.Visible = false;
                    imgItemJuice.Alpha = 50;
                    lblJuice.Alpha = 50;
                }
                if (gameplay.NumPowerups(Powerup.PowerupType.Tape) > 0)
                {
                    lblTape.Text = "x" + gameplay.NumPowerups(Powerup.PowerupType.Tape);
                    imgItemTapeButton.Visible = true;
                    imgItemTape.Alpha = 255;
                    lblTape.Alpha = 255;
                }
                else
                {
                    imgItemTapeButton.Visible = false;
                    imgItemTape.Alpha = 50;
                    lblTape.Alpha = 50;
                }
                #endregion
                #region Rescue and Power Up HUD

                // The rescue prompt appears only when the player is in range and the UFO value is
                // zero or less, so it never shows at the same time as the UFO warning, which needs
                // a value above 0.
                if (gameplay.IsPlayerInRageOfRescue && gameplay.UfoAbductionValue <= 0)
                {
                    lblPressSpace.Visible = true;
                    imgRescueButton.Visible = true;
                }
                else
                {
                    lblPressSpace.Visible = false;
                    imgRescueButton.Visible = false;
                }

                // The fraction scales the 146-pixel inner height. A value of 0.5 gives a height of
                // 73 and a Top 75 pixels below the track's top, so the fill rises from the bottom.
                if (gameplay.InvisibilityRemaining > 0)
                {
                    imgCPoint.Height = (int)((imgCBar.Height - 4) * gameplay.InvisibilityRemaining);
                    imgCPoint.Top = imgCBar.Top + imgCBar.Height - 2 - imgCPoint.Height;
                    imgCPoint.Visible = true;
                    imgCBar.Visible = true;
                }
                else
                {
                    imgCPoint.Visible = false;
                    imgCBar.Visible = false;
                }
                // Same bottom-up fill as the invisibility bar, driven by JuiceRemaining. A value
                // of zero or less hides both the track and the fill.
                if (gameplay.JuiceRemaining > 0)
                {
                    imgJPoint.Height = (int)((imgJBar.Height - 4) * gameplay.JuiceRemaining);
                    imgJPoint.Top = imgJBar.Top + imgJBar.Height - 2 - imgJPoint.Height;
                    imgJPoint.Visible = true;
                    imgJBar.Visible = true;
                }
                else
                {
                    imgJPoint.Visible = false;
                    imgJBar.Visible = false;
                }

                #endregion
                #region Dont Move UFO
                // The warning shows only for values strictly between 0 and 1, so it is hidden at
                // exactly 0 and again once the value reaches 1.
                if (gameplay.UfoAbductionValue > 0 && gameplay.UfoAbductionValue < 1)
                {
                    lblDontMove.Visible = true;
                    lblHideFromAliens.Visible = true;
                    imgEnemyBar.Visible = true;
                    imgEnemyPoint.Visible = true;
                    // The meter width is 296 * UfoAbductionValue, so a value of 0.5 gives 148
                    // pixels.
                    imgEnemyPoint.Width = (int)((imgEnemyBar.Width - 4) * gameplay.UfoAbductionValue);
                    // Red stays at 255 while green falls from 240 as the value grows. A value of
                    // 0.5 gives (255, 120, 0), and values near 1 approach pure red.
                    imgEnemyPoint.Color = new Color(255, (byte)(240 - (gameplay.UfoAbductionValue * 240)), 0, 255);
                }
                else
                {
                    lblHideFromAliens.Visible = false;
                    lblDontMove.Visible = false;
                    imgEnemyBar.Visible = false;
                    imgEnemyPoint.Visible = false;
                }
                #endregion
            }
            // Runs even when gameplay is null, which is the case after Close.
            base.Update(gameTime);

        }

        /// <summary>
        /// Restarting the clock at zero makes UpdateGo's test pass again on the next Update.
        /// </summary>
        private void Go()
        {
            goTimeElapsed = TimeSpan.Zero;
        }

        /// <summary>
        /// Advances the GO animation by one frame while the clock is within timeForGo, and hides
        /// the graphic once it has passed.
        /// </summary>
        private void UpdateGo(GameTime gameTime)
        {
            if (goTimeElapsed <= timeForGo)
            {
                imgGO.Visible = true;

                // Lerp from 0 to 1 returns the fraction itself, so t is the elapsed share of the
                // one second. At 500 ms t is 0.5, which gives a 525x375 box re-centred on the
                // screen.
                float t = MathHelper.Lerp(0, 1, (float)goTimeElapsed.TotalMilliseconds / (float)timeForGo.TotalMilliseconds);
                imgGO.Width = (int)(350 + (t * 350d));
                imgGO.Height = (int)(250 + (t * 250d));
                imgGO.Top = core.GraphicsDevice.PresentationParameters.BackBufferHeight / 2 - imgGO.Height / 2;
                imgGO.Left = core.GraphicsDevice.PresentationParameters.BackBufferWidth / 2 - imgGO.Width / 2;
                // Alpha falls from 255 to 1 rather than 0. At t = 0.5 it is 255 - 127, which is
                // 128 after the cast.
                imgGO.Alpha = (byte)(255 - (t * 254));

                // The clock advances after the layout, so the first frame after Go draws at t = 0,
                // full size 350x250 and fully opaque.
                goTimeElapsed += gameTime.ElapsedGameTime;
            }
            else
            {
                imgGO.Visible = false;
            }
        }
        /// <summary>
        /// Allows the game component to draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Takes each control out of the GUI manager before disposing it, then drops the shared
        /// references. After this, Update skips its whole body because gameplay is null, and no
        /// method that uses guiManager may run.
        /// </summary>
        public void Close()
        {
            guiManager.Remove(background);
            background.Dispose();

            guiManager.Remove(imgKid);
            imgKid.Dispose();

            guiManager.Remove(imgItemTapeButton);
            imgItemTapeButton.Dispose();

            guiManager.Remove(imgItemJuiceButton);
            imgItemJuiceButton.Dispose();

            guiManager.Remove(imgItemCandyButton);
            imgItemCandyButton.Dispose();

            guiManager.Remove(imgRescueButton);
            imgRescueButton.Dispose();

            guiManager.Remove(imgItemCandy);
            imgItemCandy.Dispose();

            guiManager.Remove(imgItemJuice);
            imgItemJuice.Dispose();

            guiManager.Remove(imgHealthBar);
            imgHealthBar.Dispose();

            guiManager.Remove(imgHealthPoint);
            imgHealthPoint.Dispose();

            guiManager.Remove(imgHealthPointGlow);
            imgHealthPointGlow.Dispose();

            guiManager.Remove(imgBarOutline);
            imgBarOutline.Dispose();
            
            guiManager.Remove(imgHintTape);
            imgHintTape.Dispose();

            guiManager.Remove(imgItemTape);
            imgItemTape.Dispose();

            guiManager.Remove(lblCandy);
            lblCandy.Dispose();

            guiManager.Remove(lblJuice);
            lblJuice.Dispose();

            guiManager.Remove(lblTape);
            lblTape.Dispose();

            guiManager.Remove(lblScore);
            lblScore.Dispose();

            guiManager.Remove(lblTimeLeft);
            lblTimeLeft.Dispose();

            guiManager.Remove(lblKidsInfo);
            lblKidsInfo.Dispose();

            guiManager.Remove(lblDontMove);
            lblDontMove.Dispose();

            guiManager.Remove(lblHideFromAliens);
            lblHideFromAliens.Dispose();

            guiManager.Remove(lblKidsRemaining);
            lblKidsRemaining.Dispose();
            guiManager.Remove(lblLevelNumber);
            lblLevelNumber.Dispose();
            guiManager.Remove(imgInfo);
            imgInfo.Dispose();
            
            guiManager.Remove(imgEnemyBar);
            imgEnemyBar.Dispose();

            guiManager.Remove(imgEnemyPoint);
            imgEnemyPoint.Dispose();

            guiManager.Remove(imgCBar);
            imgCBar.Dispose();

            guiManager.Remove(imgCPoint);
            imgCPoint.Dispose();

            guiManager.Remove(imgJBar);
            imgJBar.Dispose();

            guiManager.Remove(imgJPoint);
            imgJPoint.Dispose();

            guiManager.Remove(lblPressSpace);
            lblPressSpace.Dispose();

            guiManager.Remove(imgGO);
            imgGO.Dispose();

            spriteBatch.Dispose();

            // Clearing gameplay makes any later Update leave every control alone.
            gameplay = null;
            guiManager = null;

            // Unregistering stops the game from calling Update and Draw, undoing the registration
            // made in the constructor.
            core.Components.Remove(this);

            base.Dispose();
        }
        #endregion
    }
}
