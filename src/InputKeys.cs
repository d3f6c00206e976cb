using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Hideout
{
    /// <summary>
    /// Keyboard and gamepad input for the whole game. Core calls Update once a frame, before any
    /// component updates, so every caller sees the same current and previous states for that
    /// frame, and a press is reported on exactly one frame.
    /// </summary>
    public static class InputKeys
    {
        #region Actions and key bindings
        /// <summary>
        /// Everything the player can do. NoKey stands for "no movement key held" in the player's
        /// movement input and has no key or button of its own.
        /// </summary>
        public enum PlayerActions
        {
            NoKey = 0,
            MoveForward,
            MoveBackwards,
            MoveLeft,
            MoveRight,
            RotateCamLeft,
            RotateCamRight,
            MoveCamIn,
            MoveCamOut,
            RescueKid,
            UseTape,
            UseJuice,
            UseCandy,
            Pause,
            Back
        }

        /// <summary>
        /// The keyboard key of each action. The player and the third person camera read the held
        /// keys straight from this table; the other actions go through ButtonPress.
        /// </summary>
        public static Dictionary<PlayerActions, Keys> keysDictionary = new Dictionary<PlayerActions, Keys>()
        {
            { PlayerActions.MoveForward, Keys.W },
            { PlayerActions.MoveBackwards, Keys.S },
            { PlayerActions.MoveLeft, Keys.A },
            { PlayerActions.MoveRight, Keys.D },
            { PlayerActions.RotateCamLeft, Keys.Left },
            { PlayerActions.RotateCamRight, Keys.Right },
            { PlayerActions.MoveCamIn, Keys.Up },
            { PlayerActions.MoveCamOut, Keys.Down },
            { PlayerActions.RescueKid, Keys.Space },
            { PlayerActions.UseTape, Keys.D1 },
            { PlayerActions.UseJuice, Keys.D2 },
            { PlayerActions.UseCandy, Keys.D3 },
            // Escape pauses during play and goes back in the menus.
            { PlayerActions.Pause, Keys.Escape },
            { PlayerActions.Back, Keys.Escape }
        };

        /// <summary>
        /// The gamepad buttons of the actions that are pressed rather than held. Moving and the
        /// camera use the thumbsticks, which the player and the camera read themselves.
        /// </summary>
        private static Dictionary<PlayerActions, Buttons[]> buttonsDictionary = new Dictionary<PlayerActions, Buttons[]>()
        {
            { PlayerActions.RescueKid, new Buttons[] { Buttons.A } },
            { PlayerActions.UseTape, new Buttons[] { Buttons.X } },
            { PlayerActions.UseJuice, new Buttons[] { Buttons.Y } },
            { PlayerActions.UseCandy, new Buttons[] { Buttons.B } },
            { PlayerActions.Pause, new Buttons[] { Buttons.Start } },
            { PlayerActions.Back, new Buttons[] { Buttons.B, Buttons.Back } }
        };
        #endregion

        #region Variables
        private static KeyboardState currentKeyboardState = new KeyboardState();
        private static KeyboardState previousKeyboardState = new KeyboardState();

        /// <summary>
        /// The states of all four pads, indexed by PlayerIndex, so a pad can be picked by a press
        /// while DetectPlayerIndex is on.
        /// </summary>
        private static GamePadState[] currentGamePadStates = new GamePadState[4];
        private static GamePadState[] previousGamePadStates = new GamePadState[4];

        private static PlayerIndex playerIndex = PlayerIndex.One;
        private static bool detectPlayerIndex = false;
        private static bool gamePadInitialized = false;
        #endregion

        #region Properties
        /// <summary>
        /// The pad that plays the game. It stays PlayerIndex.One until a pad is picked.
        /// </summary>
        public static PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

        /// <summary>
        /// While true, the first pad whose Start or A button goes down becomes the player's pad.
        /// The splash screen turns it on while it waits for a controller.
        /// </summary>
        public static bool DetectPlayerIndex
        {
            get { return detectPlayerIndex; }
            set { detectPlayerIndex = value; }
        }

        /// <summary>
        /// True once a pad has been picked. It stays true, so a pad that is unplugged later is
        /// reported by IsDisconnected.
        /// </summary>
        public static bool GamePadInitialized
        {
            get { return gamePadInitialized; }
        }
        #endregion

        #region Logic
        /// <summary>
        /// Reads the keyboard and every pad. Called once a frame by Core.
        /// </summary>
        public static void Update()
        {
            previousKeyboardState = currentKeyboardState;
            currentKeyboardState = Keyboard.GetState();

            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
            {
                previousGamePadStates[(int)index] = currentGamePadStates[(int)index];
                currentGamePadStates[(int)index] = GamePad.GetState(index);
            }

            if (detectPlayerIndex)
            {
                // Pads are searched One to Four, so if two pads press on the same frame the lower
                // index wins.
                for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
                {
                    if (currentGamePadStates[(int)index].IsConnected &&
                        (IsNewPress(index, Buttons.Start) || IsNewPress(index, Buttons.A)))
                    {
                        playerIndex = index;
                        gamePadInitialized = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// True only when a pad was picked and is no longer connected. With no pad ever picked
        /// (keyboard play) this is always false.
        /// </summary>
        public static bool IsDisconnected()
        {
            return gamePadInitialized && !currentGamePadStates[(int)playerIndex].IsConnected;
        }

        /// <summary>
        /// True on the frame the action's key or one of its pad buttons goes down.
        /// </summary>
        public static bool ButtonPress(PlayerActions action)
        {
            Keys key;
            if (keysDictionary.TryGetValue(action, out key) && ButtonPress(key))
            {
                return true;
            }

            Buttons[] buttons;
            if (buttonsDictionary.TryGetValue(action, out buttons))
            {
                foreach (Buttons button in buttons)
                {
                    if (ButtonPress(button))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True on the frame the button of the player's pad goes down.
        /// </summary>
        public static bool ButtonPress(Buttons button)
        {
            return IsNewPress(playerIndex, button);
        }

        /// <summary>
        /// True on the frame the key goes down; holding it down does not repeat.
        /// </summary>
        public static bool ButtonPress(Keys key)
        {
            return currentKeyboardState.IsKeyDown(key) && previousKeyboardState.IsKeyUp(key);
        }

        private static bool IsNewPress(PlayerIndex index, Buttons button)
        {
            return currentGamePadStates[(int)index].IsButtonDown(button) &&
                previousGamePadStates[(int)index].IsButtonUp(button);
        }
        #endregion
    }
}
