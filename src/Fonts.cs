/*
 * Loads three sprite fonts through the core's content manager into a static dictionary keyed by
 * name; a second Initialize call throws because Dictionary.Add rejects duplicate keys.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Hideout
{
    public static class Fonts
    {
        public static Dictionary<string, SpriteFont> FontsDictionary = new Dictionary<string, SpriteFont>();

        public static void Initialize(Core core)
        {
            FontsDictionary.Add("KidNumbers_Red", core.Content.Load<SpriteFont>(@"SpriteFonts\KidNumbers_Red"));
            FontsDictionary.Add("KidNumbersBig_Red", core.Content.Load<SpriteFont>(@"SpriteFonts\KidNumbersBig_Red"));
            FontsDictionary.Add("Default_Red", core.Content.Load<SpriteFont>(@"SpriteFonts\Default_Red"));
        }
    }
}
