using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Input;

namespace Hideout
{
    /// <summary>
    /// Overlay that drives one IDebugControllable at a time from the first gamepad that shows any
    /// input. Y hides or shows the text, A and B cycle through the objects, and the other controls
    /// go to the selected object.
    /// </summary>
    public class DebugController : DrawableGameComponent
    {
        #region Members
        Game game;
        SpriteBatch spriteBatch;
        SpriteFont debugFont;
        Texture2D background;

        private List<IDebugControllable> controllableObjects;
        private int currentObjectIndex;

        //Gamepad variables
        bool gamePadInitialized;
        PlayerIndex playerIndex;
        GamePadState previousGamePadState;
        GamePadState currentGamePadState;
        #endregion

        #region Properties
        public List<IDebugControllable> ControllableObjects
        {
            get { return controllableObjects; }
        }
        #endregion

        #region Constructor
        //Constructor for making it without some objects
        public DebugController(Game game)
            : this(game, new List<IDebugControllable>())
        {
        }

        //Constructor for making it with some objects
        public DebugController(Game game, List<IDebugControllable> controllableObjects)
            : base(game)
        {
            this.game = game;
            this.controllableObjects = controllableObjects;
        }
        #endregion

        #region Inherited Methods
        //Initialize
        public override void Initialize()
        {
            spriteBatch = new SpriteBatch(game.GraphicsDevice);
            base.Initialize();
        }

        //Load Content
        protected override void LoadContent()
        {
            debugFont = game.Content.Load<SpriteFont>(@"SpriteFonts\Debug");

            // Create a 1x1 texture, which we can stretch to any size to draw the
            // backgrounds of the on-screen labels.
            Color[] textureData = new Color[] { new Color(0, 0, 0, 128) };

            // The alpha of 128 makes the label background about half transparent.
            background = new Texture2D(GraphicsDevice, 1, 1);
            background.SetData<Color>(textureData);

            base.LoadContent();
        }

        //Update! Yeah!
        public override void Update(GameTime gameTime)
        {
            // With an empty list there is no object to drive, so all input handling is skipped
            // until an object exists.
            if (controllableObjects.Count() > 0)       //Just to avoid an "out of range" exception until I think of a neater way to handle it
            {
                CapIndex();
                // This must run before any ButtonPress check, because ButtonPress compares the
                // states that this call updates.
                UpdateControlState();

                #region Gamepad
                //Button Input Section
                if (ButtonPress(Buttons.Y))         //Y button toggles debug texts
                {
                    ToggleDisplay();
                }

                if (ButtonPress(Buttons.A))    //A switches to the next controllable object
                {
                    SwitchCurrentIndexForward();
                }

                if (ButtonPress(Buttons.B))   //B switches to the previous controllable object
                {
                    SwitchCurrentIndexBackward();
                }

                if (ButtonPress(Buttons.X))
                {
                    // The index is valid here because CapIndex ran above and the list is not
                    // empty.
                    controllableObjects[currentObjectIndex].ExecuteDebugActionX();
                }

                //Analog input section
                if (currentGamePadState.ThumbSticks.Left.X != 0)
                {
                    controllableObjects[currentObjectIndex].ModifyFloatLeftX(currentGamePadState.ThumbSticks.Left.X, gameTime);
                }

                if (currentGamePadState.ThumbSticks.Left.Y != 0)
                {
                    controllableObjects[currentObjectIndex].ModifyFloatLeftY(currentGamePadState.ThumbSticks.Left.Y, gameTime);
                }

                if (currentGamePadState.ThumbSticks.Right.X != 0)
                {
                    controllableObjects[currentObjectIndex].ModifyFloatRightX(currentGamePadState.ThumbSticks.Right.X, gameTime);
                }

                if (currentGamePadState.ThumbSticks.Right.Y != 0)
                {
                    controllableObjects[currentObjectIndex].ModifyFloatRightY(currentGamePadState.ThumbSticks.Right.Y, gameTime);
                }

                if (currentGamePadState.Triggers.Left != 0 || currentGamePadState.Triggers.Right != 0)
                {
                    // Right trigger minus left trigger gives one signed value in -1..1. Both fully
                    // pressed gives 0, and the call is still made.
                    float amountToModify = currentGamePadState.Triggers.Right - currentGamePadState.Triggers.Left;
                    controllableObjects[currentObjectIndex].ModifyFloatTriggers(amountToModify, gameTime);
                }

                //Switching modes
                if (ButtonPress(Buttons.DPadLeft))
                {
                    controllableObjects[currentObjectIndex].SwitchLeftModeBackward();
                }

                if (ButtonPress(Buttons.DPadRight))
                {
                    controllableObjects[currentObjectIndex].SwitchLeftModeForward();
                }

                if (ButtonPress(Buttons.DPadDown))
                {
                    controllableObjects[currentObjectIndex].SwitchRightModeBackward();
                }

                if (ButtonPress(Buttons.DPadUp))
                {
                    controllableObjects[currentObjectIndex].SwitchRightModeForward();
                }

                if (ButtonPress(Buttons.LeftShoulder))
                {
                    controllableObjects[currentObjectIndex].SwitchTriggersModeBackward();
                }

                if (ButtonPress(Buttons.RightShoulder))
                {
                    controllableObjects[currentObjectIndex].SwitchTriggersModeForward();
                }
                #endregion
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            string output = CreateText();

            // SaveStateMode.SaveState restores the device render states after End, so this 2D
            // overlay does not change the settings used by the 3D drawing.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);

            Vector2 textTopLeft, textDimensions;

            // The text is anchored at the display's title-safe corner so it stays visible on TVs
            // that crop the edges.
            textTopLeft = new Vector2(GraphicsDevice.DisplayMode.TitleSafeArea.Left, GraphicsDevice.DisplayMode.TitleSafeArea.Top);
            textDimensions = debugFont.MeasureString(output);

            // The 1x1 half-transparent black texel is stretched to the measured text size to give
            // a dim backing box.
            spriteBatch.Draw(background, new Rectangle((int)textTopLeft.X, (int)textTopLeft.Y, (int)textDimensions.X, (int)textDimensions.Y), Color.White);
            spriteBatch.DrawString(debugFont, output, textTopLeft, Color.White);

            spriteBatch.End();

            base.Draw(gameTime);
        }
        #endregion
        #region Methods
        //Adds/removes debug controllable objects
        public void Add(IDebugControllable controllableObject)
        {
            controllableObjects.Add(controllableObject);
        }

        public void Remove(IDebugControllable controllableObject)
        {
            controllableObjects.Remove(controllableObject);
            CapIndex();
        }

        //The index has to always be within the range of the list (index >= 0, index < Count), so whenever a controllable object is removed,
        //this has to make sure the index remains within that range.
        private void CapIndex()
        {
            // An empty list leaves the index at 0, so an object added later is at a valid index;
            // the Count checks in Update and CreateText guard the empty case.
            if (controllableObjects.Count() < currentObjectIndex + 1)
            {
                currentObjectIndex = controllableObjects.Count() - 1;
            }
            if (currentObjectIndex < 0)
            {
                currentObjectIndex = 0;
            }
        }

        //Switching between debug controllable objects
        private void SwitchCurrentIndexForward()
        {
            // Forward wraps to 0 past the last object, so with 3 objects the order is 0, 1, 2, 0.
            currentObjectIndex++;
            if (currentObjectIndex > controllableObjects.Count() - 1)
            {
                currentObjectIndex = 0;
            }
        }

        private void SwitchCurrentIndexBackward()
        {
            // Backward wraps to the last object. With 3 objects, from 0 it goes to 2.
            currentObjectIndex--;
            if (currentObjectIndex < 0)
            {
                currentObjectIndex = controllableObjects.Count() - 1;
            }
        }

        //Text Display
        private string CreateText()
        {
            // CreateText is also called from Draw, which has no Count guard of its own, so the
            // empty case is handled here with a fixed message.
            if (controllableObjects.Count() > 0)
            {
                CapIndex();
                string text = string.Empty;
                //Name of the current DebugControllable object
                text += "Object: " + controllableObjects[currentObjectIndex].ControllableName() + "\n";

                text += "---------------\n";
                //Controls- LeftStick

                //Left mode
                text += "Left Mode: " + controllableObjects[currentObjectIndex].LeftModeDisplay() + "\n";

                //LeftStick X component
                text += "LeftX: " + controllableObjects[currentObjectIndex].LeftXDisplay() + "\n";

                //LeftStick Y component
                text += "LeftY: " + controllableObjects[currentObjectIndex].LeftYDisplay() + "\n";

                text += "\n";

                //RightStick

                //Right mode
                text += "Right Mode: " + controllableObjects[currentObjectIndex].RightModeDisplay() + "\n";

                //RightStick X component
                text += "RightX: " + controllableObjects[currentObjectIndex].RightXDisplay() + "\n";

                //RightStick Y component
                text += "RightY: " + controllableObjects[currentObjectIndex].RightYDisplay() + "\n";

                text += "\n";

                //Both Triggers together

                //Triggers mode
                text += "Triggers Mode: " + controllableObjects[currentObjectIndex].TriggersModeDisplay() + "\n";
                text += "Triggers: " + controllableObjects[currentObjectIndex].TriggersDisplay();

                return text;
            }
            else
            {
                return "No controllable object available.";
            }
        }
        #endregion
        #region Gamepad
        //For initializing the gamepad
        private void UpdateControlState()
        {
            // look for any controller if not already found
            if (!gamePadInitialized)
            {
                // Picks the first connected pad, searching One to Four, that has any button, stick
                // or trigger active. Once a pad is chosen it is kept, even if it is later
                // disconnected.
                for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
                {
                    GamePadState state = GamePad.GetState(index);
                    if (state.IsConnected &&
                       (state.Buttons.Start == ButtonState.Pressed ||
                        state.Buttons.A == ButtonState.Pressed ||
                        state.Buttons.B == ButtonState.Pressed ||
                        state.Buttons.Back == ButtonState.Pressed ||
                        state.Buttons.LeftShoulder == ButtonState.Pressed ||
                        state.Buttons.LeftStick == ButtonState.Pressed ||
                        state.Buttons.RightShoulder == ButtonState.Pressed ||
                        state.Buttons.RightStick == ButtonState.Pressed ||
                        state.Buttons.Start == ButtonState.Pressed ||
                        state.Buttons.X == ButtonState.Pressed ||
                        state.Buttons.Y == ButtonState.Pressed ||
                        state.DPad.Down == ButtonState.Pressed ||
                        state.DPad.Left == ButtonState.Pressed ||
                        state.DPad.Right == ButtonState.Pressed ||
                        state.DPad.Up == ButtonState.Pressed ||
                        state.ThumbSticks.Left.X != 0 ||
                        state.ThumbSticks.Left.Y != 0 ||
                        state.ThumbSticks.Right.X != 0 ||
                        state.ThumbSticks.Right.Y != 0 ||
                        state.Triggers.Left != 0 ||
                        state.Triggers.Right != 0))
                    {
                        playerIndex = index;
                        gamePadInitialized = true;
                        break;
                    }
                }
            }

            // Until a pad is found, both states stay at their defaults, so ButtonPress is always
            // false and the sticks read zero.
            if (gamePadInitialized)
            {
                previousGamePadState = currentGamePadState;
                currentGamePadState = GamePad.GetState(playerIndex);
            }
        }

        //Look for a button press
        public bool ButtonPress(Buttons button)
        {
            // Edge detection fires only on the frame a button goes from up to down, so holding a
            // button acts once. On the first frame after a pad is chosen, the previous state is
            // the all-up default, so the button that selected the pad counts as a press.
            return currentGamePadState.IsButtonDown(button) &&
               previousGamePadState.IsButtonUp(button);
        }

        //For toggling display mode off and on
        private void ToggleDisplay()
        {
            // Hiding the component stops Draw only. Update still runs, so Y can show the overlay
            // again.
            this.Visible = !this.Visible;
        }
        #endregion
    }
}
