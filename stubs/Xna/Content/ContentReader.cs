// Stand-in for the XNA Framework 3.1: ContentReader. Here it reads the stand-in's readable form of a
// compiled asset: each Read call takes the next child element of an XML element and parses its text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

namespace Microsoft.Xna.Framework.Content
{
    /// <summary>
    /// Unlike XNA's ContentReader, this class does not derive from BinaryReader, so ReadByte,
    /// ReadBytes and the other BinaryReader methods are not available on it.
    /// </summary>
    public sealed class ContentReader
    {
        private static readonly Dictionary<string, Type> readerTypes = new Dictionary<string, Type>();

        private ContentManager contentManager;
        private string assetName;
        private List<XElement> elements;
        private int position;

        internal ContentReader(ContentManager contentManager, string assetName, XElement element)
        {
            this.contentManager = contentManager;
            this.assetName = assetName;
            this.elements = new List<XElement>(element.Elements());
            this.position = 0;
        }

        public ContentManager ContentManager
        {
            get { return contentManager; }
        }

        public string AssetName
        {
            get { return assetName; }
        }

        public float ReadSingle()
        {
            XElement element = NextElement();
            return ParseSingle(element, element.Value.Trim());
        }

        public int ReadInt32()
        {
            XElement element = NextElement();
            int value;
            if (!int.TryParse(element.Value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                throw Error(element, "is not an integer");
            }
            return value;
        }

        public bool ReadBoolean()
        {
            XElement element = NextElement();
            bool value;
            if (!bool.TryParse(element.Value.Trim(), out value))
            {
                throw Error(element, "is not true or false");
            }
            return value;
        }

        public string ReadString()
        {
            return NextElement().Value;
        }

        public Vector3 ReadVector3()
        {
            XElement element = NextElement();
            float[] f = ParseFloats(element, 3);
            return new Vector3(f[0], f[1], f[2]);
        }

        public Matrix ReadMatrix()
        {
            XElement element = NextElement();
            float[] f = ParseFloats(element, 16);
            return new Matrix(
                f[0], f[1], f[2], f[3],
                f[4], f[5], f[6], f[7],
                f[8], f[9], f[10], f[11],
                f[12], f[13], f[14], f[15]);
        }

        /// <summary>
        /// Reads the next element with the reader named by its Reader attribute.
        /// </summary>
        public T ReadObject<T>()
        {
            XElement element = NextElement();
            object value = ReadElement(contentManager, assetName, element);
            if (value != null && !(value is T))
            {
                throw Error(element, "holds a " + value.GetType().FullName + ", not a " + typeof(T).FullName);
            }
            return (T)value;
        }

        /// <summary>
        /// Reads an element (the root of an asset or a nested object) with the reader its Reader
        /// attribute names, over the element's own children.
        /// </summary>
        internal static object ReadElement(ContentManager contentManager, string assetName, XElement element)
        {
            XAttribute readerAttribute = element.Attribute("Reader");
            if (readerAttribute == null)
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\": element <" + element.Name.LocalName + "> has no Reader attribute.");
            }

            ContentTypeReader reader = CreateReader(readerAttribute.Value.Trim(), assetName);
            return reader.Read(new ContentReader(contentManager, assetName, element), null);
        }

        private static ContentTypeReader CreateReader(string typeName, string assetName)
        {
            Type type;
            lock (readerTypes)
            {
                if (!readerTypes.TryGetValue(typeName, out type))
                {
                    type = Type.GetType(typeName, false);
                    if (type == null)
                    {
                        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            type = assembly.GetType(typeName, false);
                            if (type != null)
                            {
                                break;
                            }
                        }
                    }
                    if (type != null)
                    {
                        readerTypes[typeName] = type;
                    }
                }
            }

            if (type == null || !typeof(ContentTypeReader).IsAssignableFrom(type))
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\": cannot find ContentTypeReader " + typeName + ".");
            }
            return (ContentTypeReader)Activator.CreateInstance(type, true);
        }

        private XElement NextElement()
        {
            if (position >= elements.Count)
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\": the asset has no more data to read.");
            }
            return elements[position++];
        }

        private float[] ParseFloats(XElement element, int count)
        {
            string[] parts = element.Value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != count)
            {
                throw Error(element, "needs " + count + " numbers, not " + parts.Length);
            }
            float[] values = new float[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = ParseSingle(element, parts[i]);
            }
            return values;
        }

        private float ParseSingle(XElement element, string text)
        {
            float value;
            if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw Error(element, "has \"" + text + "\", which is not a number");
            }
            return value;
        }

        private ContentLoadException Error(XElement element, string problem)
        {
            return new ContentLoadException("Error loading \"" + assetName + "\": element <" + element.Name.LocalName + "> " + problem + ".");
        }
    }
}
