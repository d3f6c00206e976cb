// Stand-in for the XNA Framework 3.1: GameServiceContainer (the game's services by type).
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    public class GameServiceContainer : IServiceProvider
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void AddService(Type type, object provider)
        {
            // A null provider is accepted here, where XNA throws ArgumentNullException.
            services.Add(type, provider);
        }

        public object GetService(Type type)
        {
            object provider;
            return services.TryGetValue(type, out provider) ? provider : null;
        }
    }
}
