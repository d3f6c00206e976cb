using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TomShane.Neoforce.Controls;
using EventHandler = System.EventHandler;
using EventArgs = System.EventArgs;

namespace Hideout
{
    /// <summary>
    /// Abstract base class for all menu's in the game to derive from.
    /// Every menu will have its own sub-class of Menu its the corresponding class for it.
    /// Add new menu's by defining a class that derives from this class.
    /// </summary>
    public abstract class Menu : DrawableGameComponent
    {
        #region Statics
        /// <summary>
        /// Shared by every menu for the static CenterControl helper; InitializeStatic must run
        /// before any menu is built or centred.
        /// </summary>
        protected static Core coreRef;
        private static Texture2D image;

        /// <summary>
        /// Once true it stays true; a closed menu has been removed from the components and
        /// disposed.
        /// </summary>
        public bool Closed { get { return closed; } } // if true, this menu can never be called anymore, because it has served its purpose
        #endregion
        
        #region Variables
        // References
        protected Core core;
        protected Manager guiManager;

        protected ImageBox window;              // The root window of every menu

        // Logic
        private bool closed;                    // Set to true when Close() is called

        // Expose instance variables
        public event EventHandler OnClose;      // Eventhandler for when this menu closes

        private bool backEnabled = true;        // Controls whether or not the option for the 'back' key will be active for this menu
        public bool BackEnabled
        {
            get { return backEnabled; }
            set { backEnabled = value; }
        }
        
        private bool selectEnabled = false;     // Controls whether or not the option for the 'select' key will be active for this menu
        public bool SelectEnabled
        {
            get { return selectEnabled; }
            set { selectEnabled = value; }
        }

        protected Menu parent;                  // Expose

        public ImageBox Window                  // Expose
        {
            get { return window; }
            set { window = value; }
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Sets up the statics for all menu classes
        /// </summary>
        /// <param name="staticCore"></param>
        public static void InitializeStatic(Core staticCore)
        {
            coreRef = staticCore;
            // The window background texture is loaded once and shared by every menu instance.
            image = coreRef.Content.Load<Texture2D>("Skins\\Default\\Images\\Window");
        }
        public Menu(Core core, Menu parent)
            : base(core)
        {
            this.core = core;
            this.guiManager = core.GuiManager;
            // Registering as a component makes the game call Initialize, which creates the window,
            // and Update each frame.
            this.core.Components.Add(this); // Add to list of components
            this.parent = parent;
            // Hiding the parent here means only the newest menu in a chain is visible.
            InitializeObject();
        }
        public override void Initialize()
        {
            this.window = new ImageBox(guiManager);
            this.window.Init();
            this.window.Resizable = false;
            this.window.Movable = false;

            this.window.Image = image;
            this.window.SizeMode = SizeMode.Stretched;
            
            guiManager.Add(this.window);

            base.Initialize();
        }
        private void InitializeObject()
        {
            if (parent != null)
            {
                parent.window.Visible = false;
            }
        }
        #endregion

        #region Logic
        public override void Update(GameTime gameTime)
        {
            // Back closes a menu only while its window is visible and focused, so a hidden parent
            // beneath a child ignores the key.
            if (!closed && window != null && backEnabled && window.Visible && InFocus() && InputKeys.ButtonPress(InputKeys.PlayerActions.Back))
            {
                Close();
            }

            base.Update(gameTime);
        }
        /// <summary>
        /// The menu counts as focused if the window itself or any of its direct child controls has
        /// focus.
        /// </summary>
        private bool InFocus()
        {
            if (window.Focused) { return true; }
            foreach (Control c in window.Controls)
            {
                if (c.Focused) { return true; }
            }
            return false;
        }
        public virtual void Close()
        {
            // The guard keeps a second call from removing the window again, firing OnClose twice
            // or disposing twice.
            if (!closed) // Closing must only happen once for every menu instance
            {
                this.closed = true;
                window.Hide();
                guiManager.Remove(window);
                this.core.Components.Remove(this); // Remove from list of components
                if (parent != null)
                {
                    // The parent is shown again before OnClose fires, so handlers already see it
                    // visible; the reference is then dropped.
                    parent.window.Visible = true;
                    parent = null;
                }
                if (OnClose != null) { OnClose(this, new EventArgs()); }
                // Dispose runs last, because it nulls the window and clears OnClose.
                this.Dispose();
            }
        }
        #endregion

        #region Helpers
        public static void CenterControl(Control control)
        {
            // Places the control in the middle of the back buffer; for example, a 200-wide control
            // on a 1280-wide buffer gets Left = 640 - 100 = 540.
            control.Left = coreRef.GraphicsDevice.PresentationParameters.BackBufferWidth/2 - control.Width/2;
            control.Top = coreRef.GraphicsDevice.PresentationParameters.BackBufferHeight/2 - control.Height/2;
        }
        #endregion

        #region Destructor
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            window.Dispose();
            window = null;
            OnClose = null;
        }
        #endregion
    }
}
