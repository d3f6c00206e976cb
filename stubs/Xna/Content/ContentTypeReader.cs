// Stand-in for the XNA Framework 3.1: ContentTypeReader and ContentTypeReader<T>, the readers that
// turn an asset's data into an object.
using System;

namespace Microsoft.Xna.Framework.Content
{
    public abstract class ContentTypeReader
    {
        private Type targetType;

        protected ContentTypeReader(Type targetType)
        {
            this.targetType = targetType;
        }

        protected internal abstract object Read(ContentReader input, object existingInstance);
    }

    public abstract class ContentTypeReader<T> : ContentTypeReader
    {
        protected ContentTypeReader()
            : base(typeof(T))
        {
        }

        protected internal override object Read(ContentReader input, object existingInstance)
        {
            T existing = existingInstance == null ? default(T) : (T)existingInstance;
            return Read(input, existing);
        }

        protected internal abstract T Read(ContentReader input, T existingInstance);
    }
}
