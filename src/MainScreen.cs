/*
 * Builds the scene behind the main menu, a camera, a neighbourhood level and a demo UFO manager,
 * and registers each as a game component. Initialize creates the menu before the base call.
 * LoadContent creates the camera first because the level and the UFO manager both take it, and the
 * UFO manager also takes the level. It then starts the menu music and enables the GUI.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Hideout
{
    public class MainScreen : LoadableComponent
    {
        #region Fields

        NBHood nbHood;
        CinematicCamera camera;
        UFOManager ufoManager;

        MainMenu mainMenu;

        #endregion

        #region Constructor and Initialization

        public MainScreen(Core core)
            : base(core)
        {
        }

        public override void Initialize()
        {
            mainMenu = new MainMenu(core, this);

            base.Initialize();
        }

        protected override void LoadContent()
        {
            base.LoadContent();

            // LoadContent runs again after a device reset: the scene built the first time stays.
            if (camera != null)
                return;
            
            camera = new CinematicCamera(core,
            new Vector3(100, 50, 200),
            new Vector3(-100, 0, 0),
            new Vector3(100, 50, -100),
            Vector3.Zero, true, true, .000005f); 

            core.Components.Add(camera);            

            // Built after the camera because the level is given it at construction.
            nbHood = new NBHood(core, camera, NBHood.NBHoodType.Level1);
            core.Components.Add(nbHood);

            ufoManager = new UFOManager(core, camera, nbHood, 15,
                UFOManager.UfoManagerState.demo);
            core.Components.Add(ufoManager);            

            AudioHelper.PlayMusic(AudioHelper.MusicType.Menu);
            GUIManager.Enable();

        }

        #endregion

        #region Methods

        /// <summary>
        /// Removes each child from the game, disposes it and nulls its field. The null checks skip
        /// parts never built, but mainMenu is closed without a check, so Initialize must have run
        /// first.
        /// </summary>
        public void Close()
        {
            core.Components.Remove(camera);
            if (camera != null)
                camera.Dispose();
            camera = null;

            core.Components.Remove(nbHood);
            if (nbHood != null)
                nbHood.Dispose();
            nbHood = null;

            core.Components.Remove(ufoManager);
            if (ufoManager != null)
                ufoManager.Dispose();
            ufoManager = null;

            mainMenu.Close();
            mainMenu = null;

            // Goes last, after its children are gone, so this screen stops being updated and
            // drawn.
            core.Components.Remove(this);
            this.Dispose();
        }

        #endregion
    }
}
