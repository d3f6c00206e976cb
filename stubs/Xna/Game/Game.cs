// Stand-in for the XNA Framework 3.1: Game (the game loop in one WinForms window).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

// The tests may reach the internal seams (the back buffer, Keyboard.SetKey, Mouse.SetState).
[assembly: InternalsVisibleTo("Hideout.Tests")]

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Run() shows the window, initializes the game and loops Update/Draw until Exit() or the
    /// window is closed. Tick() runs one frame; called without Run() it first does the same
    /// start-up (window, device, Initialize), so a game can be driven a frame at a time.
    /// With IsFixedTimeStep each Tick advances game time by exactly TargetElapsedTime.
    /// </summary>
    public class Game : IDisposable
    {
        private static readonly TimeSpan maximumElapsedTime = TimeSpan.FromMilliseconds(500);
        private static readonly TimeSpan displayRefresh = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

        private readonly GameServiceContainer services = new GameServiceContainer();
        private readonly GameComponentCollection components = new GameComponentCollection();
        private readonly List<IGameComponent> notYetInitialized = new List<IGameComponent>();
        private readonly ContentManager content;
        private readonly GameWindow window;
        internal GraphicsDeviceManager graphicsManager;
        internal GameForm form;

        private bool started, initialized, running, exitRequested, active = true, mouseVisible;
        private readonly Stopwatch clock = new Stopwatch();
        private TimeSpan lastRealTime, totalRealTime, totalGameTime;
        private bool firstFrame = true;

        public Game()
        {
            components.Added = ComponentAdded;
            content = new ContentManager(services);
            IsFixedTimeStep = true;
            TargetElapsedTime = TimeSpan.FromTicks(166667);
            form = new GameForm();
            form.Activated += delegate { active = true; };
            form.Deactivate += delegate { active = false; };
            form.FormClosed += delegate { exitRequested = true; };
            window = new GameWindow(form);
        }

        public GameServiceContainer Services
        {
            get { return services; }
        }

        public GameComponentCollection Components
        {
            get { return components; }
        }

        public ContentManager Content
        {
            get { return content; }
        }

        public GraphicsDevice GraphicsDevice
        {
            get
            {
                IGraphicsDeviceService service = (IGraphicsDeviceService)services.GetService(typeof(IGraphicsDeviceService));
                return service == null ? null : service.GraphicsDevice;
            }
        }

        /// <summary>Whether the window has the focus.</summary>
        public bool IsActive
        {
            get { return active; }
        }

        public bool IsMouseVisible
        {
            get { return mouseVisible; }
            set
            {
                if (mouseVisible == value)
                {
                    return;
                }
                mouseVisible = value;
                if (started)
                {
                    form.ShowCursor(value);
                }
            }
        }

        public bool IsFixedTimeStep { get; set; }
        public TimeSpan TargetElapsedTime { get; set; }

        public void Run()
        {
            Start();
            running = true;
            TimeSpan nextFrame = clock.Elapsed;
            while (!exitRequested)
            {
                Application.DoEvents();
                if (exitRequested || form.IsDisposed)
                {
                    break;
                }

                // Paced like a 60 Hz display (or TargetElapsedTime with a fixed time step).
                TimeSpan wait = nextFrame - clock.Elapsed;
                if (wait > TimeSpan.Zero)
                {
                    Thread.Sleep(wait);
                }
                nextFrame += IsFixedTimeStep ? TargetElapsedTime : displayRefresh;
                if (nextFrame < clock.Elapsed)
                {
                    nextFrame = clock.Elapsed;
                }

                Tick();
            }
            running = false;
            CloseWindow();
        }

        /// <summary>Runs one frame: Update, then Draw and Present (starting the game first if needed).</summary>
        public void Tick()
        {
            Start();
            if (exitRequested)
            {
                return;
            }

            TimeSpan now = clock.Elapsed;
            TimeSpan elapsedReal = firstFrame ? TimeSpan.Zero : now - lastRealTime;
            lastRealTime = now;
            // With IsFixedTimeStep each Tick runs exactly one Update and at most one Draw,
            // advancing game time by one TargetElapsedTime whatever real time has passed. XNA
            // instead runs Update as many times as needed to catch up when real time falls behind,
            // skipping Draw meanwhile. This stub never catches up, so on a slow machine its game
            // time falls behind real time.
            TimeSpan elapsedGame = IsFixedTimeStep ? TargetElapsedTime : elapsedReal;
            if (elapsedGame > maximumElapsedTime)
            {
                elapsedGame = maximumElapsedTime;
            }
            if (firstFrame && !IsFixedTimeStep)
            {
                elapsedGame = TimeSpan.Zero;
            }
            firstFrame = false;
            totalRealTime += elapsedReal;
            totalGameTime += elapsedGame;
            // The last argument, IsRunningSlowly, is always false in this stub, unlike XNA, which
            // sets it to true when fixed-step updates cannot keep up with real time.
            GameTime gameTime = new GameTime(totalRealTime, elapsedReal, totalGameTime, elapsedGame, false);

            Update(gameTime);
            form.InputSeen();
            if (exitRequested)
            {
                if (!running)
                {
                    CloseWindow();
                }
                return;
            }
            if (BeginDraw())
            {
                Draw(gameTime);
                EndDraw();
            }
        }

        /// <summary>Ends the game: Run returns after the current frame; a Tick-driven game closes its window.</summary>
        public void Exit()
        {
            exitRequested = true;
        }

        /// <summary>Once: shows the window, creates the device and calls Initialize.</summary>
        private void Start()
        {
            if (started)
            {
                return;
            }
            started = true;
            if (graphicsManager != null && graphicsManager.GraphicsDevice == null)
            {
                graphicsManager.ApplyChanges();
            }
            form.Show();
            form.ShowCursor(mouseVisible);
            Application.DoEvents();
            clock.Start();

            Initialize();
            initialized = true;
            InitializePending();
        }

        private void ComponentAdded(IGameComponent component)
        {
            if (initialized)
            {
                component.Initialize();
            }
            else
            {
                notYetInitialized.Add(component);
            }
        }

        private void InitializePending()
        {
            while (notYetInitialized.Count > 0)
            {
                IGameComponent component = notYetInitialized[0];
                notYetInitialized.RemoveAt(0);
                component.Initialize();
            }
        }

        /// <summary>Initializes the components added so far, then loads the content.</summary>
        protected virtual void Initialize()
        {
            InitializePending();
            if (GraphicsDevice != null)
            {
                LoadContent();
            }
        }

        protected virtual void LoadContent()
        {
        }

        /// <summary>Updates the enabled components by UpdateOrder, over a copy of the list.</summary>
        protected virtual void Update(GameTime gameTime)
        {
            IUpdateable[] updateables = components.OfType<IUpdateable>().OrderBy(c => c.UpdateOrder).ToArray();
            foreach (IUpdateable updateable in updateables)
            {
                if (updateable.Enabled)
                {
                    updateable.Update(gameTime);
                }
            }
        }

        /// <summary>Draws the visible components by DrawOrder, over a copy of the list.</summary>
        protected virtual void Draw(GameTime gameTime)
        {
            IDrawable[] drawables = components.OfType<IDrawable>().OrderBy(c => c.DrawOrder).ToArray();
            foreach (IDrawable drawable in drawables)
            {
                if (drawable.Visible)
                {
                    drawable.Draw(gameTime);
                }
            }
        }

        protected virtual bool BeginDraw()
        {
            return GraphicsDevice != null;
        }

        protected virtual void EndDraw()
        {
            GraphicsDevice.Present();
        }

        private void CloseWindow()
        {
            if (!form.IsDisposed)
            {
                form.ShowCursor(true);
                form.Close();
                form.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }
            foreach (IDisposable disposable in components.OfType<IDisposable>().ToArray())
            {
                disposable.Dispose();
            }
            if (graphicsManager != null)
            {
                graphicsManager.Dispose();
            }
            CloseWindow();
        }
    }
}
