// Stand-in for the XNA Framework 3.1: the WinForms window a Game runs in (shows the back buffer, feeds input).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Xna.Framework.Input;
using WinKeys = System.Windows.Forms.Keys;
using XnaKeys = Microsoft.Xna.Framework.Input.Keys;
using ButtonState = Microsoft.Xna.Framework.Input.ButtonState;

namespace Microsoft.Xna.Framework
{
    internal class GameForm : Form
    {
        private bool left, right, middle, cursorHidden;
        private MouseButtons buttonsPressedThisFrame, buttonsReleasedLater;
        private int wheel, mouseX, mouseY;
        private readonly HashSet<XnaKeys> pressedThisFrame = new HashSet<XnaKeys>();
        private readonly List<XnaKeys> releasedLater = new List<XnaKeys>();

        /// <summary>The back buffer shown in the window.</summary>
        internal Bitmap Picture;

        internal GameForm()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Opaque, true);
            KeyPreview = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = Color.Black;
            ClientSize = new Size(800, 600);
        }

        internal void ShowCursor(bool visible)
        {
            if (visible == !cursorHidden)
            {
                return;
            }
            cursorHidden = !visible;
            if (visible)
            {
                Cursor.Show();
            }
            else
            {
                Cursor.Hide();
            }
        }

        internal void ShowPicture()
        {
            if (Picture == null || IsDisposed || !IsHandleCreated)
            {
                return;
            }
            using (System.Drawing.Graphics g = CreateGraphics())
            {
                g.DrawImageUnscaled(Picture, 0, 0);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Picture != null)
            {
                e.Graphics.DrawImageUnscaled(Picture, 0, 0);
            }
        }

        // Every key reaches KeyDown/KeyUp: none is taken for dialog navigation (Tab, arrows, Enter, Escape).
        protected override bool IsInputKey(WinKeys keyData)
        {
            return true;
        }

        protected override bool ProcessDialogKey(WinKeys keyData)
        {
            return false;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            XnaKeys key = ToXna(e.KeyCode);
            Keyboard.SetKey(key, true);
            pressedThisFrame.Add(key);
            releasedLater.Remove(key);
            e.Handled = true;
            base.OnKeyDown(e);
        }

        /// <summary>A key let go in the same frame it went down stays down until that frame's Update has seen it.</summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            XnaKeys key = ToXna(e.KeyCode);
            if (pressedThisFrame.Contains(key))
            {
                releasedLater.Add(key);
            }
            else
            {
                Keyboard.SetKey(key, false);
            }
            e.Handled = true;
            base.OnKeyUp(e);
        }

        /// <summary>Called after each Update: releases the keys held back for it.</summary>
        internal void InputSeen()
        {
            foreach (XnaKeys key in releasedLater)
            {
                Keyboard.SetKey(key, false);
            }
            releasedLater.Clear();
            pressedThisFrame.Clear();
            if (buttonsReleasedLater != MouseButtons.None)
            {
                SetButton(buttonsReleasedLater, false);
                buttonsReleasedLater = MouseButtons.None;
                SetMouse();
            }
            buttonsPressedThisFrame = MouseButtons.None;
        }

        /// <summary>XNA's Keys are the Windows key codes, with the left-hand key for Shift, Ctrl and Alt.</summary>
        private static XnaKeys ToXna(WinKeys code)
        {
            switch (code)
            {
                case WinKeys.ShiftKey: return XnaKeys.LeftShift;
                case WinKeys.ControlKey: return XnaKeys.LeftControl;
                case WinKeys.Menu: return XnaKeys.LeftAlt;
                default: return (XnaKeys)(int)code;
            }
        }

        protected override void OnDeactivate(EventArgs e)
        {
            Keyboard.ReleaseAll();
            pressedThisFrame.Clear();
            releasedLater.Clear();
            left = right = middle = false;
            buttonsPressedThisFrame = buttonsReleasedLater = MouseButtons.None;
            SetMouse();
            base.OnDeactivate(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            SetMouse(e);
            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            SetButton(e.Button, true);
            buttonsPressedThisFrame |= e.Button;
            buttonsReleasedLater &= ~e.Button;
            SetMouse(e);
            base.OnMouseDown(e);
        }

        /// <summary>Like keys, a click inside one frame stays pressed until that frame's Update has seen it.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            MouseButtons later = e.Button & buttonsPressedThisFrame;
            buttonsReleasedLater |= later;
            SetButton(e.Button & ~later, false);
            SetMouse(e);
            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            wheel += e.Delta;
            SetMouse(e);
            base.OnMouseWheel(e);
        }

        /// <summary>
        /// Only the left, right and middle buttons are tracked, so XButton1 and XButton2, which
        /// XNA's mouse state also reports, never change here.
        /// </summary>
        private void SetButton(MouseButtons button, bool down)
        {
            if ((button & MouseButtons.Left) != 0) left = down;
            if ((button & MouseButtons.Right) != 0) right = down;
            if ((button & MouseButtons.Middle) != 0) middle = down;
        }

        private void SetMouse(MouseEventArgs e)
        {
            mouseX = e.X;
            mouseY = e.Y;
            SetMouse();
        }

        private void SetMouse()
        {
            Mouse.SetState(mouseX, mouseY, State(left), State(right), State(middle), wheel);
        }

        private static ButtonState State(bool down)
        {
            return down ? ButtonState.Pressed : ButtonState.Released;
        }
    }
}
