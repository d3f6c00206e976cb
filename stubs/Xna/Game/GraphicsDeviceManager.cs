// Stand-in for the XNA Framework 3.1: GraphicsDeviceManager and the device settings it hands to PreparingDeviceSettings.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public class GraphicsDeviceManager : IGraphicsDeviceService, IDisposable
    {
        private const int DefaultBackBufferWidth = 800;
        private const int DefaultBackBufferHeight = 600;

        private readonly Game game;
        private GraphicsDevice device;

        /// <summary>Registers itself with the game's services as the IGraphicsDeviceService.</summary>
        public GraphicsDeviceManager(Game game)
        {
            this.game = game;
            PreferredBackBufferWidth = DefaultBackBufferWidth;
            PreferredBackBufferHeight = DefaultBackBufferHeight;
            SynchronizeWithVerticalRetrace = true;
            game.graphicsManager = this;
            // Only IGraphicsDeviceService is added to the services here, whereas XNA's constructor
            // also registers the manager as IGraphicsDeviceManager.
            game.Services.AddService(typeof(IGraphicsDeviceService), this);
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return device; }
        }

        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        public bool IsFullScreen { get; set; }
        public bool PreferMultiSampling { get; set; }
        public bool SynchronizeWithVerticalRetrace { get; set; }

        public event EventHandler<PreparingDeviceSettingsEventArgs> PreparingDeviceSettings;

        /// <summary>Creates the device, or resets it to the preferred back-buffer size, and sizes the window.</summary>
        public void ApplyChanges()
        {
            // Only the preferred back-buffer size goes into the parameters here. IsFullScreen,
            // PreferMultiSampling and SynchronizeWithVerticalRetrace are never read, unlike XNA,
            // which applies them to the device it creates or resets.
            PresentationParameters parameters = new PresentationParameters();
            parameters.BackBufferWidth = PreferredBackBufferWidth;
            parameters.BackBufferHeight = PreferredBackBufferHeight;

            GraphicsDeviceInformation information = new GraphicsDeviceInformation();
            information.Adapter = GraphicsAdapter.DefaultAdapter;
            information.DeviceType = DeviceType.Hardware;
            information.PresentationParameters = parameters;
            if (PreparingDeviceSettings != null)
            {
                PreparingDeviceSettings(this, new PreparingDeviceSettingsEventArgs(information));
            }

            if (device == null)
            {
                device = new GraphicsDevice(information.PresentationParameters, game.form);
            }
            else
            {
                device.Reset(information.PresentationParameters);
            }
        }

        public void Dispose()
        {
            if (device != null)
            {
                device.Dispose();
            }
        }
    }

    public class GraphicsDeviceInformation
    {
        public GraphicsAdapter Adapter { get; set; }
        public DeviceType DeviceType { get; set; }
        public PresentationParameters PresentationParameters { get; set; }
    }

    public class PreparingDeviceSettingsEventArgs : EventArgs
    {
        public PreparingDeviceSettingsEventArgs(GraphicsDeviceInformation graphicsDeviceInformation)
        {
            GraphicsDeviceInformation = graphicsDeviceInformation;
        }

        public GraphicsDeviceInformation GraphicsDeviceInformation { get; private set; }
    }
}
