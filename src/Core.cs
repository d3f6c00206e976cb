#region Using Statements
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Runtime.Serialization.Formatters.Soap;
using Hideout.Bloom;
using TomShane.Neoforce.Controls;

#endregion

namespace Hideout
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Core : Microsoft.Xna.Framework.Game
    {
        #region Fields

        bool isLoaded = false;

        string titleName = "Hideout!";
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
  
        CoreState state = CoreState.Normal;
        private string highScoresFileName = "HighScores.sav";
        Texture2D savingImage;
        private HighScoresObject highScoresObject;
        BloomComponent bloom = null;
        FPS fps;
  
        Manager guiManager;
        Window winDebugStart;
        Button btnModelViewer;
        Button btnStartGame;

        private SpriteFont debugFont;
        string debugText = "";

        enum CoreState
        {
            Normal,
            LoadingHighScores,
            SavingHighScores
        }

        public enum UpdateOrders
        {
            Cameras = 1000
        }

        public enum DrawOrder
        {
            GameObjectBatch = 6000,
            Player = 7000,
            UFOs = 8000,
            ThreeDOverlay = 8500,
            GUI = 9000,
            Keyboard = 9500,
            Debug = 10000
        }

        #endregion

        #region Properties

        public GraphicsDeviceManager Graphics
        {
            get { return graphics; }
        }
        public HighScoresObject HighScoresObject
        {
            get { return highScoresObject; }
        }
        public BloomComponent Bloom
        {
            get { return bloom; }
            set { bloom = value; }
        }
        public Manager GuiManager
        {
            get { return guiManager; }
            set { guiManager = value; }
        }
        public string DebugText
        {
            get { return debugText; }
            set { debugText = value; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor
        /// </summary>
        public Core()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.ApplyChanges();

            // Setting up ScreenHelper
            if (graphics.GraphicsDevice.DisplayMode.AspectRatio == 1.33333333f)
            {
                ScreenHelper.ScreenWidth = 960;
                ScreenHelper.SafeArea = new Rectangle(96, 72, 768, 576);
            }
            else
            {
                ScreenHelper.ScreenWidth = 1280;
                ScreenHelper.SafeArea = new Rectangle(128, 72, 1024, 576);
            }

            graphics.PreferredBackBufferWidth = ScreenHelper.ScreenWidth;
            graphics.PreferredBackBufferHeight = ScreenHelper.ScreenHeight;

            Content.RootDirectory = "Content";

            graphics.IsFullScreen = false;

            if (LocalSettings.UsesMultisample)
            {
                graphics.PreferMultiSampling = true;
            }

            graphics.PreparingDeviceSettings += new EventHandler<PreparingDeviceSettingsEventArgs>(PrepareGraphicsDevice);

            //Timing
            IsFixedTimeStep = false;
            graphics.SynchronizeWithVerticalRetrace = true;
            graphics.ApplyChanges();
        }

        #endregion

        #region Update and Draw

        protected override void Update(GameTime gameTime)
        {
            // Read the keyboard and gamepad.
            InputKeys.Update();

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            //Clear the buffer
            GraphicsDevice.Clear(Color.DarkSlateBlue);

            if (isLoaded)
            {
                ResetGraphicsDevice();
            }

            base.Draw(gameTime);

            switch (state)
            {
                case CoreState.SavingHighScores:
                    DisplaySavingOverlay(false);
                    break;
            }         

            if (!isLoaded)
            {
                DisplayLoadingScreen();
                LoadCustomContent();
                isLoaded = true;
            }

        }

        private void DisplayLoadingScreen()
        {
            LoadableComponent lc = new LoadableComponent(this);
            lc.ShowLoadingScreen();
        }

        private void LoadCustomContent()
        {
            Textures.LoadTextures(this);

            #region Bloom
            if (LocalSettings.UsesBloom)
            {
                bloom = new BloomComponent(this);
                Components.Add(bloom);
                bloom.DrawOrder = (int)DrawOrder.ThreeDOverlay;
                bloom.Settings = BloomSettings.PresetSettings[5];
                }
            #endregion

            LoadHighScores();

            #region GUI
            // Neoforce
            guiManager = new Manager(this, graphics);
            guiManager.DrawOrder = (int)DrawOrder.GUI;
            guiManager.SkinDirectory = @"Content\Skins\";
            GUIManager.Initialize(this);

            savingImage = Content.Load<Texture2D>(@"Various2D\SavingScreen");

            Menu.InitializeStatic(this);
            #endregion

            IsMouseVisible = true;

#if DEBUG
            SetupDebugWindow();
#else
            StartGame();
#endif
            spriteBatch = new SpriteBatch(GraphicsDevice);

            Models.LoadDrawableModels(this);
            AudioHelper.LoadAudio(this);

            debugFont = Content.Load<SpriteFont>(@"SpriteFonts\Debug");
            Fonts.Initialize(this);

        }

        public void LoadHighScores()
        {
            try
            {
                using (FileStream fileStream = new FileStream(highScoresFileName, FileMode.Open))
                {
                    SoapFormatter soapFormatter = new SoapFormatter();
                    highScoresObject = soapFormatter.Deserialize(fileStream) as HighScoresObject;
                }
            }
            catch
            {
                highScoresObject = new HighScoresObject();
            }
        }

        public void CreateHighScoresFile()
        {
            if (highScoresObject != null)
            {
                Stream writeStream = File.Create(highScoresFileName);
                SoapFormatter soapFormatter = new SoapFormatter();
                soapFormatter.Serialize(writeStream, highScoresObject);
                writeStream.Close();
            }
        }

        private void DisplaySavingOverlay(bool present)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);

            Vector2 position = new Vector2((ScreenHelper.ScreenWidth - savingImage.Width) / 2f, (ScreenHelper.ScreenHeight - savingImage.Height) / 2f);
            spriteBatch.Draw(savingImage, position, Color.White);

            spriteBatch.End();
            ResetGraphicsDevice();
            if (present)
            {
                GraphicsDevice.Present();
            }
        }

        private void SetupDebugWindow()
        {
            #region Start Game Window
            winDebugStart = new Window(guiManager);
            winDebugStart.Init();
            winDebugStart.Text = "Debug Menu";
            winDebugStart.Width = 480;
            winDebugStart.Height = 200;
            winDebugStart.Center();
            winDebugStart.Visible = true;

            btnStartGame = new Button(guiManager);
            btnStartGame.Init();
            btnStartGame.Text = "Start Game";
            btnStartGame.Width = 150;
            btnStartGame.Height = 24;
            btnStartGame.Left = 20;
            btnStartGame.Top = winDebugStart.ClientHeight - btnStartGame.Height - 8;
            btnStartGame.Anchor = Anchors.Bottom;
            btnStartGame.Parent = winDebugStart;
            btnStartGame.Click += new TomShane.Neoforce.Controls.EventHandler(btnStartGame_Click);

            btnModelViewer = new Button(guiManager);
            btnModelViewer.Init();
            btnModelViewer.Text = "Model Viewer";
            btnModelViewer.Width = 150;
            btnModelViewer.Height = 24;
            btnModelViewer.Left = 250;
            btnModelViewer.Top = winDebugStart.ClientHeight - btnModelViewer.Height - 8;
            btnModelViewer.Anchor = Anchors.Bottom;
            btnModelViewer.Parent = winDebugStart;
            btnModelViewer.Click += new TomShane.Neoforce.Controls.EventHandler(btnModelViewer_Click);

            guiManager.Add(winDebugStart);
            #endregion
        }

        private void StartGame()
        {
            SplashScreens splashScreens = new SplashScreens(this);
            splashScreens.DrawOrder = (int)DrawOrder.GUI;
            Components.Add(splashScreens);
        }

        private void btnStartGame_Click(object sender, TomShane.Neoforce.Controls.EventArgs e)
        {
            winDebugStart.Close();
            StartGame();
        }

        private void btnModelViewer_Click(object sender, TomShane.Neoforce.Controls.EventArgs e)
        {
            winDebugStart.Close();
            Components.Add(new ModelViewer(this));
        }

        /// <summary>
        /// Allows the default game to be sized correctly.
        /// </summary>
        protected virtual void PrepareGraphicsDevice(object sender,
            PreparingDeviceSettingsEventArgs e)
        {
            // If we're using multi-sampling, set it up on the device's
            // presentation parameters.
            if (LocalSettings.UsesMultisample)
            {
                PresentationParameters presentationParameters = e.GraphicsDeviceInformation.PresentationParameters;

                int levels;
                GraphicsAdapter adapter = e.GraphicsDeviceInformation.Adapter;
                SurfaceFormat format = adapter.CurrentDisplayMode.Format;

                // Set 4x multi-sampling if it's supported...
                if (adapter.CheckDeviceMultiSampleType(DeviceType.Hardware, format, false, MultiSampleType.FourSamples, out levels))
                {
                    presentationParameters.MultiSampleQuality = 0;
                    presentationParameters.MultiSampleType = MultiSampleType.FourSamples;
                }
                // ...if not, we'll try to turn on 2x multi-sampling
                else if (adapter.CheckDeviceMultiSampleType(DeviceType.Hardware, format, false, MultiSampleType.TwoSamples, out levels))
                {
                    presentationParameters.MultiSampleQuality = 0;
                    presentationParameters.MultiSampleType = MultiSampleType.TwoSamples;
                }
            }

            e.GraphicsDeviceInformation.PresentationParameters.RenderTargetUsage =
                RenderTargetUsage.PreserveContents;
        }

        public void ResetGraphicsDevice()
        {
            GraphicsDevice.RenderState.DepthBufferEnable = true;
            GraphicsDevice.RenderState.DepthBufferWriteEnable = true;
            GraphicsDevice.RenderState.AlphaBlendEnable = true;
            GraphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
            GraphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
        }

        #endregion

    }
}
