// Replacement for Neoforce Controls: Manager, the game component that holds, draws and feeds the controls
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TomShane.Neoforce.Controls
{
    public class Manager : DrawableGameComponent
    {
        private static readonly Color FocusColor = new Color(255, 160, 0, 255);
        private static readonly Color HoverColor = new Color(255, 255, 255, 255);

        private Skin skin;
        private Renderer renderer;
        private Keys[] oldKeys = new Keys[0];
        private bool oldLeft;
        private int mouseX, mouseY;

        internal readonly List<Control> Roots = new List<Control>();
        internal Control FocusedControl;
        internal Control HoveredControl;
        internal Control PressedControl;
        internal ComboBox OpenList;

        public string SkinDirectory = @"Content\Skins\";
        public bool InputEnabled = true;

        public Manager(Game game, GraphicsDeviceManager graphics) : base(game)
        {
            game.Components.Add(this);
        }

        /// <summary>The "Default" skin, read from SkinDirectory (relative to the program's folder) on first use.</summary>
        public Skin Skin
        {
            get
            {
                if (skin == null)
                {
                    string dir = SkinDirectory.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
                    // The path built here is Default/Skin.xml under SkinDirectory, a plain folder
                    // holding only the XML, while Neoforce Controls loads its skin from a .skin
                    // archive that also holds the images.
                    string file = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dir), Path.Combine("Default", "Skin.xml"));
                    skin = Skin.Load(file, Game.Content);
                }
                return skin;
            }
        }

        /// <summary>The root controls, drawn in this order (the last is on top).</summary>
        public IEnumerable<Control> Controls
        {
            get { return Roots; }
        }

        /// <summary>Makes the control a root (taking it from any parent); its Left and Top become screen positions.</summary>
        public void Add(Control control)
        {
            control.Parent = null;
            if (!Roots.Contains(control)) Roots.Add(control);
        }

        /// <summary>Takes a root out; focus, hover and an open list inside the control are dropped.</summary>
        public void Remove(Control control)
        {
            Roots.Remove(control);
            if (Within(FocusedControl, control)) SetFocus(null);
            if (Within(HoveredControl, control)) HoveredControl = null;
            if (Within(PressedControl, control)) PressedControl = null;
            if (Within(OpenList, control)) OpenList = null;
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardState keys = Keyboard.GetState();
            MouseState mouse = Mouse.GetState();
            Keys[] down = keys.GetPressedKeys();
            bool left = mouse.LeftButton == ButtonState.Pressed;
            mouseX = mouse.X;
            mouseY = mouse.Y;

            if (InputEnabled)
            {
                UpdateMouse(left && !oldLeft, !left && oldLeft);
                UpdateKeys(down);
            }
            else
            {
                PressedControl = null;
                OpenList = null;
            }

            oldKeys = down;
            oldLeft = left;
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (renderer == null) renderer = new Renderer(GraphicsDevice);
            renderer.Begin();
            foreach (Control control in Roots.ToArray())
            {
                DrawTree(control);
            }
            if (OpenList != null && OpenList.IsShown) OpenList.DrawList(renderer, mouseX, mouseY);
            renderer.End();
            base.Draw(gameTime);
        }

        internal void SetFocus(Control control)
        {
            if (FocusedControl == control) return;
            Control old = FocusedControl;
            FocusedControl = control;
            if (old != null) old.RaiseFocus(false);
            if (control != null) control.RaiseFocus(true);
        }

        private void DrawTree(Control c)
        {
            if (!c.Visible) return;
            Rectangle rect = c.AbsoluteRect;
            c.Draw(renderer, rect);
            if (c.CanFocus && !c.Passive)
            {
                if (c == FocusedControl) renderer.Frame(new Rectangle(rect.X - 2, rect.Y - 2, rect.Width + 4, rect.Height + 4), FocusColor, 2);
                else if (c == HoveredControl) renderer.Frame(rect, HoverColor, 2);
            }
            foreach (Control child in c.Children.ToArray())
            {
                DrawTree(child);
            }
        }

        #region Mouse

        private void UpdateMouse(bool pressed, bool released)
        {
            if (OpenList != null && !OpenList.IsShown) OpenList = null;

            Control hit = null;
            if (OpenList == null || !Renderer.Contains(OpenList.ListRect, mouseX, mouseY))
            {
                for (int i = Roots.Count - 1; i >= 0 && hit == null; i--)
                {
                    hit = HitTest(Roots[i]);
                }
            }

            if (hit != HoveredControl)
            {
                Control old = HoveredControl;
                HoveredControl = hit;
                if (old != null) old.RaiseMouse(false);
                if (hit != null) hit.RaiseMouse(true);
            }

            if (pressed)
            {
                if (OpenList != null)
                {
                    ComboBox box = OpenList;
                    int item = box.ItemAt(mouseX, mouseY);
                    if (item >= 0)
                    {
                        OpenList = null;
                        PressedControl = null;
                        box.ItemIndex = item;
                        return;
                    }
                    if (hit != box) OpenList = null;
                }
                PressedControl = hit;
                if (hit != null && hit.CanFocus) hit.Focused = true;
            }
            else if (released)
            {
                Control p = PressedControl;
                PressedControl = null;
                if (p != null && p == hit) p.DoClick();
            }
        }

        /// <summary>The top-most visible, enabled, non-passive control under the mouse in c's tree.</summary>
        private Control HitTest(Control c)
        {
            if (!c.Visible || !c.Enabled) return null;
            for (int i = c.Children.Count - 1; i >= 0; i--)
            {
                Control hit = HitTest(c.Children[i]);
                if (hit != null) return hit;
            }
            return !c.Passive && Renderer.Contains(c.AbsoluteRect, mouseX, mouseY) ? c : null;
        }

        #endregion

        #region Keyboard

        private void UpdateKeys(Keys[] down)
        {
            bool shift = Array.IndexOf(down, Keys.LeftShift) >= 0 || Array.IndexOf(down, Keys.RightShift) >= 0;
            foreach (Keys key in down)
            {
                if (Array.IndexOf(oldKeys, key) < 0) Press(key, shift);
            }
            foreach (Keys key in oldKeys)
            {
                Control f = FocusedControl;
                if (Array.IndexOf(down, key) < 0 && f != null && f.IsShown && f.IsEnabled) f.RaiseKeyUp(key);
            }
        }

        private void Press(Keys key, bool shift)
        {
            Control f = FocusedControl;
            bool live = f != null && f.IsShown && f.IsEnabled;
            if (key == Keys.Tab) MoveFocus(shift ? -1 : 1);
            else if (live && f is TextBox) ((TextBox)f).Type(key, shift);
            else if (key == Keys.Up || key == Keys.Left) MoveFocus(-1);
            else if (key == Keys.Down || key == Keys.Right) MoveFocus(1);
            else if ((key == Keys.Enter || key == Keys.Space) && live) f.DoClick();
        }

        /// <summary>Moves focus among the focusable controls of the top-most visible, non-passive root that has any.</summary>
        private void MoveFocus(int step)
        {
            List<Control> list = new List<Control>();
            for (int i = Roots.Count - 1; i >= 0 && list.Count == 0; i--)
            {
                Control root = Roots[i];
                if (root.Visible && root.Enabled && !root.Passive) CollectFocusable(root, list);
            }
            if (list.Count == 0) return;
            int index = list.IndexOf(FocusedControl);
            index = index < 0 ? (step > 0 ? 0 : list.Count - 1) : (index + step + list.Count) % list.Count;
            list[index].Focused = true;
        }

        private static void CollectFocusable(Control c, List<Control> list)
        {
            foreach (Control child in c.Children)
            {
                if (!child.Visible || !child.Enabled) continue;
                if (child.CanFocus && !child.Passive) list.Add(child);
                CollectFocusable(child, list);
            }
        }

        #endregion

        private static bool Within(Control c, Control ancestor)
        {
            for (; c != null; c = c.Parent)
            {
                if (c == ancestor) return true;
            }
            return false;
        }
    }
}
