// Replacement for Neoforce Controls: Control, the base of every control (position, tree, state, events)
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TomShane.Neoforce.Controls
{
    public class Control : IDisposable
    {
        internal readonly Manager Manager;
        internal readonly List<Control> Children = new List<Control>();
        private Control parent;
        private SkinControl skin;
        private int width, height;
        private Color? textColor, backColor;
        internal bool IsDisposed;

        public int Left;
        public int Top;
        public string Text = "";
        public Color Color = Color.White;
        public byte Alpha = 255;
        public bool Visible = true;
        public bool Enabled = true;
        public bool Passive;
        public bool CanFocus = true;
        public bool Resizable;
        public bool Movable;
        public Anchors Anchor = Anchors.Left | Anchors.Top;

        public event EventHandler Click;
        public event EventHandler FocusGained;
        public event EventHandler FocusLost;
        public event MouseEventHandler MouseOver;
        public event MouseEventHandler MouseOut;
        public event KeyEventHandler KeyUp;

        public Control(Manager manager)
        {
            Manager = manager;
            // Every control of a type starts with that type's one shared skin; a control that
            // changes its skin copies it first.
            skin = manager.Skin.ControlFor(GetType());
            width = skin.DefaultWidth;
            height = skin.DefaultHeight;
        }

        /// <summary>
        /// Does nothing in this stub, while in Neoforce Controls a control's Init sets it up after
        /// it is constructed.
        /// </summary>
        public virtual void Init()
        {
        }

        public virtual int Width
        {
            get { return width; }
            set { width = value; }
        }

        public int Height
        {
            get { return height; }
            set { height = value; }
        }

        public int ClientHeight
        {
            get { return height - MarginTop - MarginBottom; }
        }

        public SkinControl Skin
        {
            get { return skin; }
            set { skin = value; }
        }

        public Color TextColor
        {
            get { return textColor ?? skin.Layers[0].Text.Color; }
            set { textColor = value; }
        }

        public Color BackColor
        {
            get { return backColor ?? skin.Layers[0].Color; }
            set { backColor = value; }
        }

        /// <summary>A child's Left and Top are relative to the parent's client area.</summary>
        public Control Parent
        {
            get { return parent; }
            set
            {
                if (parent == value) return;
                if (parent != null) parent.Children.Remove(this);
                else Manager.Roots.Remove(this);
                parent = value;
                if (parent != null) parent.Children.Add(this);
            }
        }

        public IEnumerable<Control> Controls
        {
            get { return Children; }
        }

        public void Add(Control control)
        {
            control.Parent = this;
        }

        public bool Focused
        {
            get { return Manager.FocusedControl == this; }
            set
            {
                if (value) Manager.SetFocus(this);
                else if (Focused) Manager.SetFocus(null);
            }
        }

        public void Hide()
        {
            Visible = false;
        }

        public virtual void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            foreach (Control child in Children.ToArray())
            {
                child.Dispose();
            }
            Manager.Remove(this);
            Parent = null;
            Click = null;
            FocusGained = null;
            FocusLost = null;
            MouseOver = null;
            MouseOut = null;
            KeyUp = null;
        }

        protected virtual void OnMouseOver(MouseEventArgs e)
        {
            if (MouseOver != null) MouseOver(this, e);
        }

        protected virtual void OnMouseOut(MouseEventArgs e)
        {
            if (MouseOut != null) MouseOut(this, e);
        }

        #region Used by the manager

        // Client-area margins (a window's caption and border).
        internal virtual int MarginLeft { get { return 0; } }
        internal virtual int MarginTop { get { return 0; } }
        internal virtual int MarginBottom { get { return 0; } }

        internal Rectangle AbsoluteRect
        {
            get
            {
                if (parent == null) return new Rectangle(Left, Top, width, height);
                Rectangle p = parent.AbsoluteRect;
                return new Rectangle(p.X + parent.MarginLeft + Left, p.Y + parent.MarginTop + Top, width, height);
            }
        }

        /// <summary>Visible itself, under visible parents, in the manager's tree.</summary>
        internal bool IsShown
        {
            get
            {
                if (!Visible || IsDisposed) return false;
                return parent == null ? Manager.Roots.Contains(this) : parent.IsShown;
            }
        }

        internal bool IsEnabled
        {
            get { return Enabled && (parent == null || parent.IsEnabled); }
        }

        internal SpriteFont Font
        {
            get
            {
                SkinFont f = skin.Layers[0].Text.Font;
                return f != null && f.Resource != null ? f.Resource : Manager.Skin.Fonts["Default"].Resource;
            }
        }

        internal Color Faded(Color c)
        {
            return new Color(c.R, c.G, c.B, (byte)(c.A * Alpha / 255));
        }

        internal virtual void DoClick()
        {
            if (Click != null) Click(this, new EventArgs());
        }

        internal void RaiseFocus(bool gained)
        {
            EventHandler handler = gained ? FocusGained : FocusLost;
            if (handler != null) handler(this, new EventArgs());
        }

        internal void RaiseMouse(bool over)
        {
            if (over) OnMouseOver(new MouseEventArgs());
            else OnMouseOut(new MouseEventArgs());
        }

        internal void RaiseKeyUp(Keys key)
        {
            if (KeyUp != null) KeyUp(this, new KeyEventArgs(key));
        }

        /// <summary>Plain control: the skin's fill and border (a group panel, a container).</summary>
        internal virtual void Draw(Renderer r, Rectangle rect)
        {
            r.Fill(rect, Faded(BackColor));
            r.Frame(rect, Faded(skin.Layers[0].BorderColor), 1);
        }

        #endregion
    }
}
