// Stand-in for the XNA Framework 3.1: StorageDevice. The storage selector here never hands one out
// (see Guide), so nothing makes one; it only carries the member the game checks.
namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        internal StorageDevice() { }

        public bool IsConnected { get { return true; } }
    }
}
