// Stand-in for the XNA Framework 3.1: GameComponentCollection (the game's components).
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework
{
    public sealed class GameComponentCollection : Collection<IGameComponent>
    {
        /// <summary>The owning game's hook: initializes or queues a newly added component.</summary>
        internal Action<IGameComponent> Added;

        protected override void InsertItem(int index, IGameComponent item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (IndexOf(item) != -1)
            {
                throw new ArgumentException("The component is already in the collection.");
            }
            base.InsertItem(index, item);
            if (Added != null)
            {
                Added(item);
            }
        }

        protected override void SetItem(int index, IGameComponent item)
        {
            throw new NotSupportedException();
        }
    }
}
