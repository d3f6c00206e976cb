/*
 * A game component that asks the player to choose a storage device through the Guide's selector
 * and tracks the answer as a small state machine. RequestStorageDeviceAccess moves the state, and
 * Update, run each frame, opens the selector and collects its asynchronous result. DeviceReady
 * becomes true once an answer is known, even when no device was chosen, so callers must still
 * check Device for null.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;

namespace Hideout
{
    public class StorageComponent : GameComponent
    {
        private enum StorageState
        {
            NoUserSelectionYet,
            MakingUserSelectionRequest,
            WaitingForUserSelection,
            UserSelectedNone,
            UserSelected
        }

        StorageState state;
        IAsyncResult result;

        StorageDevice device;
        StorageDevice unpluggedDevice;

        bool deviceReady = false;

        public StorageDevice Device
        {
            get { return device; }
        }

        public bool DeviceReady
        {
            get { return deviceReady; }
        }

        public StorageComponent(Game game)
            : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            switch (state)
            {
                case StorageState.MakingUserSelectionRequest:
                    // The selector is only opened while the Guide is hidden; otherwise the request
                    // stays pending and is retried next frame.
                    if (!Guide.IsVisible)
                    {
                        deviceReady = false;
                        // The state is set before the call so the catch can put it back, which
                        // makes Update retry on the next frame.
                        state = StorageState.WaitingForUserSelection;
                        try
                        {
                            result = Guide.BeginShowStorageDeviceSelector(null, null);
                        }
                        catch (Exception)
                        {
                            state = StorageState.MakingUserSelectionRequest;
                        }
                    }
                    break;
                case StorageState.WaitingForUserSelection:
                    // The result is polled each frame instead of using a callback.
                    if (result.IsCompleted)
                    {
                        device = Guide.EndShowStorageDeviceSelector(result);

                        if (device == null)
                        {
                            state = StorageState.UserSelectedNone;
                        }
                        else
                        {
                            state = StorageState.UserSelected;
                        }

                        deviceReady = true;
                    }
                    break;
            }

            base.Update(gameTime);
        }

        public void RequestStorageDeviceAccess()
        {
            // Requests made while a selection is pending or in progress match no case and are
            // ignored.
            switch (state)
            {
                case StorageState.NoUserSelectionYet:
                case StorageState.UserSelectedNone:
                    // A declined selection opens the selector again on the next request.
                    deviceReady = false;
                    state = StorageState.MakingUserSelectionRequest;
                    break;
                case StorageState.UserSelected:
                    // A device previously set aside as unplugged is restored here, then checked
                    // again for a connection below.
                    if (unpluggedDevice != null && device == null)
                    {
                        device = unpluggedDevice;
                        unpluggedDevice = null;
                    }
                    if (device == null)
                    {
                        deviceReady = true;
                        state = StorageState.UserSelectedNone;
                    }
                    else
                    {
                        if (device.IsConnected)
                        {
                            deviceReady = true;
                        }
                        else
                        {
                            // The disconnected device is kept aside, and Device reads null until a
                            // later request finds it connected.
                            unpluggedDevice = device;
                            device = null;
                            deviceReady = true;
                        }
                    }
                    break;
            }
        }
    }
}
