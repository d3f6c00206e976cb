// Replacement for Neoforce Controls: TextBox (typed into while focused) and ComboBox (a drop-down list)
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TomShane.Neoforce.Controls
{
    public class TextBox : Control
    {
        public TextBox(Manager manager) : base(manager)
        {
        }

        /// <summary>Applies one pressed key to the text.</summary>
        internal void Type(Keys key, bool shift)
        {
            string c = null;
            if (key >= Keys.A && key <= Keys.Z) c = ((char)('a' + (key - Keys.A))).ToString();
            else if (key >= Keys.D0 && key <= Keys.D9) c = ((char)('0' + (key - Keys.D0))).ToString();
            else if (key >= Keys.NumPad0 && key <= Keys.NumPad9) c = ((char)('0' + (key - Keys.NumPad0))).ToString();
            else if (key == Keys.Space) c = " ";
            else if (key == Keys.OemMinus || key == Keys.Subtract) c = shift && key == Keys.OemMinus ? "_" : "-";
            else if (key == Keys.OemPeriod || key == Keys.Decimal) c = ".";
            else if (key == Keys.Back && Text.Length > 0) Text = Text.Substring(0, Text.Length - 1);

            if (c != null) Text += shift ? c.ToUpperInvariant() : c;
        }

        internal override void Draw(Renderer r, Rectangle rect)
        {
            r.Fill(rect, Faded(BackColor));
            r.Frame(rect, Faded(Skin.Layers[0].BorderColor), 1);
            string shown = Focused ? Text + "|" : Text;
            r.Text(Font, shown, new Rectangle(rect.X + 4, rect.Y, rect.Width - 8, rect.Height), Alignment.MiddleLeft, Faded(TextColor));
        }
    }

    public class ComboBox : Control
    {
        private int itemIndex = -1;

        public List<object> Items = new List<object>();
        /// <summary>
        /// ReadOnly and MaxItems are never read in this stub, while in Neoforce Controls they stop
        /// typing into the box and cap the rows the open list shows.
        /// </summary>
        public bool ReadOnly;
        public int MaxItems;

        public event EventHandler ItemIndexChanged;

        public ComboBox(Manager manager) : base(manager)
        {
        }

        public int ItemIndex
        {
            get { return itemIndex; }
            set
            {
                if (itemIndex == value) return;
                itemIndex = value;
                if (ItemIndexChanged != null) ItemIndexChanged(this, new EventArgs());
            }
        }

        internal override void DoClick()
        {
            Manager.OpenList = Manager.OpenList == this ? null : this;
            base.DoClick();
        }

        /// <summary>The open list: below the box, or above it when there is no room below.</summary>
        internal Rectangle ListRect
        {
            get
            {
                Rectangle rect = AbsoluteRect;
                int h = Items.Count * rect.Height;
                int y = rect.Bottom + h > Manager.GraphicsDevice.PresentationParameters.BackBufferHeight ? rect.Y - h : rect.Bottom;
                return new Rectangle(rect.X, y, rect.Width, h);
            }
        }

        internal int ItemAt(int x, int y)
        {
            Rectangle list = ListRect;
            if (!Renderer.Contains(list, x, y)) return -1;
            return (y - list.Y) / AbsoluteRect.Height;
        }

        internal override void Draw(Renderer r, Rectangle rect)
        {
            r.Fill(rect, Faded(BackColor));
            r.Frame(rect, Faded(Skin.Layers[0].BorderColor), 1);
            Rectangle arrow = new Rectangle(rect.Right - rect.Height, rect.Y, rect.Height, rect.Height);
            Color arrowFill = Manager.HoveredControl == this ? Renderer.Mix(Skin.Layers[0].BorderColor, Color.White, 0.35f) : Skin.Layers[0].BorderColor;
            r.Fill(arrow, Faded(arrowFill));
            r.Text(Font, "v", arrow, Alignment.MiddleCenter, Faded(BackColor));
            string shown = itemIndex >= 0 && itemIndex < Items.Count ? Items[itemIndex].ToString() : "";
            r.Text(Font, shown, new Rectangle(rect.X + 4, rect.Y, rect.Width - rect.Height - 8, rect.Height), Alignment.MiddleLeft, Faded(TextColor));
        }

        internal void DrawList(Renderer r, int mouseX, int mouseY)
        {
            Rectangle list = ListRect;
            int rowHeight = AbsoluteRect.Height;
            r.Fill(list, BackColor);
            int hot = ItemAt(mouseX, mouseY);
            for (int i = 0; i < Items.Count; i++)
            {
                Rectangle row = new Rectangle(list.X, list.Y + i * rowHeight, list.Width, rowHeight);
                if (i == hot || (hot < 0 && i == itemIndex)) r.Fill(row, Renderer.Mix(BackColor, Skin.Layers[0].BorderColor, 0.4f));
                r.Text(Font, Items[i].ToString(), new Rectangle(row.X + 4, row.Y, row.Width - 8, row.Height), Alignment.MiddleLeft, TextColor);
            }
            r.Frame(list, Skin.Layers[0].BorderColor, 1);
        }
    }
}
