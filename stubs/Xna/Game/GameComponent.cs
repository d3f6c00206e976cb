// Stand-in for the XNA Framework 3.1: game component interfaces, GameComponent and DrawableGameComponent.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public interface IGameComponent
    {
        void Initialize();
    }

    public interface IUpdateable
    {
        bool Enabled { get; }
        int UpdateOrder { get; }
        void Update(GameTime gameTime);
    }

    public interface IDrawable
    {
        bool Visible { get; }
        int DrawOrder { get; }
        void Draw(GameTime gameTime);
    }

    public class GameComponent : IGameComponent, IUpdateable, IDisposable
    {
        public GameComponent(Game game)
        {
            Game = game;
            Enabled = true;
        }

        public Game Game { get; private set; }
        /// <summary>
        /// Enabled and UpdateOrder are plain properties here, so setting them raises no
        /// EnabledChanged or UpdateOrderChanged event, as XNA does.
        /// </summary>
        public bool Enabled { get; set; }
        public int UpdateOrder { get; set; }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>As in XNA, a disposed component leaves the game's component list.</summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && Game != null)
            {
                Game.Components.Remove(this);
            }
        }
    }

    public class DrawableGameComponent : GameComponent, IDrawable
    {
        private bool initialized;

        public DrawableGameComponent(Game game)
            : base(game)
        {
            Visible = true;
        }

        /// <summary>
        /// Setting Visible or DrawOrder raises no VisibleChanged or DrawOrderChanged event here,
        /// unlike XNA.
        /// </summary>
        public bool Visible { get; set; }
        public int DrawOrder { get; set; }

        public GraphicsDevice GraphicsDevice
        {
            get { return Game.GraphicsDevice; }
        }

        /// <summary>Loads the content once, the first time the component is initialized.</summary>
        public override void Initialize()
        {
            base.Initialize();
            if (!initialized)
            {
                initialized = true;
                LoadContent();
            }
        }

        protected virtual void LoadContent()
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }
    }
}
