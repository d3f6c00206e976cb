// Replacement for Neoforce Controls: the skin (fonts and per-control looks) read from Skin.xml
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TomShane.Neoforce.Controls
{
    public class SkinFont
    {
        public SpriteFont Resource;
        internal string Name;

        internal SkinFont(string name, SpriteFont resource)
        {
            Name = name;
            Resource = resource;
        }

        public SkinFont(SkinFont source) : this(source.Name, source.Resource)
        {
        }
    }

    public class SkinText
    {
        // Assigning a skin font shares it: changing its Resource changes every text that uses it.
        public SkinFont Font;
        internal Color Color;

        internal SkinText(SkinFont font, Color color)
        {
            Font = font;
            Color = color;
        }

        // A copied text gets its own copy of the font.
        internal SkinText(SkinText source) : this(source.Font == null ? null : new SkinFont(source.Font), source.Color)
        {
        }
    }

    /// <summary>
    /// A layer in this stub holds only flat colours and text, with no image, whereas a Neoforce
    /// Controls skin layer is drawn from an image in the skin.
    /// </summary>
    public class SkinLayer
    {
        public SkinText Text;
        internal Color Color;
        internal Color BorderColor;

        internal SkinLayer(Color color, Color borderColor, SkinText text)
        {
            Color = color;
            BorderColor = borderColor;
            Text = text;
        }

        internal SkinLayer(SkinLayer source) : this(source.Color, source.BorderColor, new SkinText(source.Text))
        {
        }
    }

    public class SkinControl
    {
        public List<SkinLayer> Layers = new List<SkinLayer>();
        internal string Name;
        internal int DefaultWidth;
        internal int DefaultHeight;

        internal SkinControl(string name, int width, int height)
        {
            Name = name;
            DefaultWidth = width;
            DefaultHeight = height;
        }

        public SkinControl(SkinControl source) : this(source.Name, source.DefaultWidth, source.DefaultHeight)
        {
            foreach (SkinLayer layer in source.Layers)
            {
                Layers.Add(new SkinLayer(layer));
            }
        }
    }

    public class Skin
    {
        public Dictionary<string, SkinFont> Fonts = new Dictionary<string, SkinFont>();
        public Dictionary<string, SkinControl> Controls = new Dictionary<string, SkinControl>();

        /// <summary>
        /// Reads Skin.xml: Font elements (Name, Asset = SpriteFont asset name) and Control elements
        /// (Name, Width, Height, Font, Color, BorderColor, TextColor; colours as "r g b a").
        /// </summary>
        internal static Skin Load(string file, ContentManager content)
        {
            Skin skin = new Skin();
            // Reads one unpacked XML file from the given path, while Neoforce Controls reads its
            // skin from a .skin archive.
            XElement root = XDocument.Load(file).Root;
            foreach (XElement e in root.Elements("Font"))
            {
                string name = (string)e.Attribute("Name");
                skin.Fonts[name] = new SkinFont(name, content.Load<SpriteFont>((string)e.Attribute("Asset")));
            }
            foreach (XElement e in root.Elements("Control"))
            {
                string name = (string)e.Attribute("Name");
                SkinControl control = new SkinControl(name, (int?)e.Attribute("Width") ?? 64, (int?)e.Attribute("Height") ?? 24);
                SkinFont font = skin.Fonts[(string)e.Attribute("Font") ?? "Default"];
                SkinText text = new SkinText(font, ParseColor(e, "TextColor"));
                control.Layers.Add(new SkinLayer(ParseColor(e, "Color"), ParseColor(e, "BorderColor"), text));
                skin.Controls[name] = control;
            }
            return skin;
        }

        // The skin of a control type: its own name, else the nearest base type's name.
        internal SkinControl ControlFor(System.Type type)
        {
            for (System.Type t = type; t != null; t = t.BaseType)
            {
                SkinControl control;
                if (Controls.TryGetValue(t.Name, out control))
                {
                    return control;
                }
            }
            throw new KeyNotFoundException("Skin has no control named " + type.Name);
        }

        private static Color ParseColor(XElement e, string attribute)
        {
            string value = (string)e.Attribute(attribute);
            if (value == null)
            {
                return Color.TransparentBlack;
            }
            string[] p = value.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            byte[] b = new byte[] { 0, 0, 0, 255 };
            for (int i = 0; i < p.Length && i < 4; i++)
            {
                b[i] = byte.Parse(p[i], CultureInfo.InvariantCulture);
            }
            return new Color(b[0], b[1], b[2], b[3]);
        }
    }
}
