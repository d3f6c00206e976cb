// Stand-in for the XNA Framework 3.1: the reader of Effect assets. The stand-in's effect data is the
// list of its parameter names and the list of its technique names.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    internal class EffectReader : ContentTypeReader<Effect>
    {
        protected internal override Effect Read(ContentReader input, Effect existingInstance)
        {
            string[] parameterNames = SplitNames(input.ReadString());
            string[] techniqueNames = SplitNames(input.ReadString());

            GraphicsDevice device = null;
            IGraphicsDeviceService service = input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService;
            if (service != null)
            {
                device = service.GraphicsDevice;
            }
            return new Effect(device, parameterNames, techniqueNames);
        }

        private static string[] SplitNames(string text)
        {
            return text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
