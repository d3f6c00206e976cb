using System.Collections.Generic;
using System.Linq;

using TomShane.Neoforce.Controls;
using Microsoft.Xna.Framework;

namespace Hideout
{
    /// <summary>
    /// A class to manage our gui, beacuse we always seem to forget to enable gui when we go back to a menu, and some times esc destroys every control, leaving nothing to focus on
    /// - (Was causing crashes)
    /// </summary>
    public static class GUIManager
    {
        private static Core core;
        private static ImageBox imgDummie;


        /// <summary>
        /// Initialise the manager
        /// </summary>
        /// <param name="coreRef"></param>
        public static void Initialize(Core coreRef)
        {
            core = coreRef;
            AddDummieControl();
        }


        public static Manager GuiManager
        {
            get { return core.GuiManager; }
        }

        /// <summary>
        /// Add a dummie control to focus on (this stops game crashes when escape focuses on every control)
        /// </summary>
        private static void AddDummieControl()
        {
            imgDummie = new ImageBox(core.GuiManager);
            imgDummie.Init();
            core.GuiManager.Add(imgDummie);
            // Focus moves to the dummy as soon as it is added.
            FocusOnDummie();
        }

        /// <summary>
        /// Focus on the dummie control in case my code is wrong/escape key
        /// </summary>
        public static void FocusOnDummie()
        {
            if (imgDummie != null)
            {
                imgDummie.Focused = true;
            }
            else
            {
                AddDummieControl();
                imgDummie.Focused = true;
            }
        }

        /// <summary>
        /// Clear controls from gui
        /// </summary>
        public static void ClearAllControls()
        {
            // Controls are copied first because removing them while iterating the manager's own
            // collection would change it during the loop.
            List<Control> controls = new List<Control>();

            foreach (Control c in core.GuiManager.Controls)
            {
                controls.Add(c);
            }

            foreach (Control c in controls)
            {
                core.GuiManager.Remove(c);
                c.Dispose();
            }

            controls.Clear();
            controls = null;

            // Clearing removes the dummy too, so a new one is added straight away.
            AddDummieControl();
        }

        public static void Disable()
        {
            // Only input is switched off; controls still draw.
            core.GuiManager.InputEnabled = false;
        }

        public static void Enable()
        {
            core.GuiManager.InputEnabled = true;
        }
    }
}
