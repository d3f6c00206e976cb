// Stand-in for the XNA Framework 3.1: Guide. There is no system guide here: it is never visible, and the
// storage-device selector completes at once with no device chosen.
using System;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static bool IsVisible { get { return false; } }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            IAsyncResult result = new CompletedResult(state);
            if (callback != null) callback(result);
            return result;
        }

        /// <summary>Always null: no device was chosen.</summary>
        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            if (!(result is CompletedResult)) throw new ArgumentException("Not a storage selector result.", "result");
            return null;
        }

        private sealed class CompletedResult : IAsyncResult
        {
            private readonly object state;
            private ManualResetEvent waitHandle;

            public CompletedResult(object state) { this.state = state; }

            public object AsyncState { get { return state; } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
            public WaitHandle AsyncWaitHandle { get { return waitHandle ?? (waitHandle = new ManualResetEvent(true)); } }
        }
    }
}
