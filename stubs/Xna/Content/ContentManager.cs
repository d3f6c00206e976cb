// Stand-in for the XNA Framework 3.1: ContentManager. Maps an asset name to a file under RootDirectory
// (.png textures, .spritefont fonts, .wav sounds and songs, .xml for everything else), reads it and
// caches it by name.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        private IServiceProvider serviceProvider;
        private string rootDirectory = string.Empty;
        private Dictionary<string, object> loadedAssets = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public ContentManager(IServiceProvider serviceProvider)
            : this(serviceProvider, string.Empty)
        {
        }

        public ContentManager(IServiceProvider serviceProvider, string rootDirectory)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }
            this.serviceProvider = serviceProvider;
            RootDirectory = rootDirectory;
        }

        public IServiceProvider ServiceProvider
        {
            get { return serviceProvider; }
        }

        public string RootDirectory
        {
            get { return rootDirectory; }
            set { rootDirectory = value ?? string.Empty; }
        }

        public virtual T Load<T>(string assetName)
        {
            if (string.IsNullOrEmpty(assetName))
            {
                throw new ArgumentNullException("assetName");
            }

            string key = NormalizeName(assetName);
            object asset;
            if (!loadedAssets.TryGetValue(key, out asset))
            {
                asset = ReadAsset(key, typeof(T));
                loadedAssets[key] = asset;
            }

            if (!(asset is T))
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\": the asset is a " + asset.GetType().FullName + ", not a " + typeof(T).FullName + ".");
            }
            return (T)asset;
        }

        private object ReadAsset(string assetName, Type type)
        {
            string extension;
            if (type == typeof(Texture2D))
            {
                extension = ".png";
            }
            else if (type == typeof(SpriteFont))
            {
                extension = ".spritefont";
            }
            else if (type == typeof(SoundEffect) || type == typeof(Song))
            {
                extension = ".wav";
            }
            else
            {
                extension = ".xml";
            }

            string path = FindFile(assetName + extension);
            if (path == null)
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\". File not found: " + Path.Combine(RootDirectory, assetName.Replace('\\', Path.DirectorySeparatorChar)) + extension);
            }

            if (type == typeof(Texture2D))
            {
                return ReadTexture(assetName, path);
            }
            if (type == typeof(SpriteFont))
            {
                return ReadSpriteFont(assetName, path);
            }
            if (type == typeof(SoundEffect))
            {
                // Only the .wav file's presence is checked and its sound data is never read,
                // unlike XNA, which loads the audio from the asset.
                return new SoundEffect(assetName);
            }
            if (type == typeof(Song))
            {
                return new Song(assetName);
            }

            // Every other type is read from an XML file whose root names its reader, where XNA
            // reads a binary .xnb asset.
            XElement root = LoadXml(assetName, path);
            object result = ContentReader.ReadElement(this, assetName, root);
            if (result == null)
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\": the reader gave no object.");
            }
            return result;
        }

        private Texture2D ReadTexture(string assetName, string path)
        {
            Bitmap bitmap;
            try
            {
                // The file's bitmap is copied, so the file is not kept locked.
                using (Bitmap fromFile = new Bitmap(path))
                {
                    bitmap = new Bitmap(fromFile);
                }
            }
            catch (Exception e)
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\": " + e.Message, e);
            }
            // If no IGraphicsDeviceService is registered, this stub makes the texture with a null
            // device, where XNA fails the load.
            return new Texture2D(GetGraphicsDevice(), bitmap);
        }

        private SpriteFont ReadSpriteFont(string assetName, string path)
        {
            XElement asset = null;
            foreach (XElement element in LoadXml(assetName, path).Descendants())
            {
                if (element.Name.LocalName == "Asset")
                {
                    asset = element;
                    break;
                }
            }
            if (asset == null)
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\": no <Asset> element.");
            }

            // A missing FontName, Style, Size or Spacing element takes these fallback values here,
            // whereas XNA loads a font that its content pipeline has already compiled.
            string fontName = ChildText(asset, "FontName", "DejaVu Sans");
            string style = ChildText(asset, "Style", "Regular");
            float size;
            float spacing;
            if (!float.TryParse(ChildText(asset, "Size", "12"), NumberStyles.Float, CultureInfo.InvariantCulture, out size)
                || !float.TryParse(ChildText(asset, "Spacing", "0"), NumberStyles.Float, CultureInfo.InvariantCulture, out spacing))
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\": Size or Spacing is not a number.");
            }
            return new SpriteFont(fontName, size, spacing, style);
        }

        private static string ChildText(XElement parent, string name, string defaultValue)
        {
            foreach (XElement element in parent.Elements())
            {
                if (element.Name.LocalName == name)
                {
                    return element.Value.Trim();
                }
            }
            return defaultValue;
        }

        private static XElement LoadXml(string assetName, string path)
        {
            try
            {
                return XDocument.Load(path).Root;
            }
            catch (XmlException e)
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\": " + e.Message, e);
            }
        }

        private GraphicsDevice GetGraphicsDevice()
        {
            IGraphicsDeviceService service = serviceProvider.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService;
            return service == null ? null : service.GraphicsDevice;
        }

        private static string NormalizeName(string assetName)
        {
            return assetName.Trim().Replace('/', '\\');
        }

        /// <summary>
        /// Finds the file of an asset under RootDirectory (relative to the program's folder). When the
        /// exact path is not there, each folder is searched ignoring case, as names are written on
        /// Windows.
        /// </summary>
        private string FindFile(string relativePath)
        {
            string root = RootDirectory;
            if (!Path.IsPathRooted(root))
            {
                root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, root);
            }

            string[] parts = relativePath.Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            string exact = Path.Combine(root, string.Join(Path.DirectorySeparatorChar.ToString(), parts));
            if (File.Exists(exact))
            {
                return exact;
            }

            string current = root;
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(current))
                {
                    return null;
                }
                bool last = i == parts.Length - 1;
                string found = null;
                string[] candidates = last ? Directory.GetFiles(current) : Directory.GetDirectories(current);
                foreach (string candidate in candidates)
                {
                    if (string.Equals(Path.GetFileName(candidate), parts[i], StringComparison.OrdinalIgnoreCase))
                    {
                        found = candidate;
                        break;
                    }
                }
                if (found == null)
                {
                    return null;
                }
                current = found;
            }
            return current;
        }
    }
}
