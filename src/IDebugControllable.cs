/*
 * Contract for an object that is tuned at runtime from a debug controller. It reports a name,
 * display strings for the left stick, right stick and triggers and their modes, and it steps each
 * mode forward or back, adjusts values by an amount with the frame's GameTime and runs one extra
 * action.
 */
using System;
using Microsoft.Xna.Framework;

namespace Hideout
{
    public interface IDebugControllable
    {
        String ControllableName();


        String LeftXDisplay();
        String LeftYDisplay();

        String RightXDisplay();
        String RightYDisplay();

        String TriggersDisplay();

        String LeftModeDisplay();
        String RightModeDisplay();
        String TriggersModeDisplay();

        void SwitchLeftModeForward();
        void SwitchLeftModeBackward();

        void SwitchRightModeForward();
        void SwitchRightModeBackward();

        void SwitchTriggersModeForward();
        void SwitchTriggersModeBackward();

        void ModifyFloatLeftX(float amount, GameTime gameTime);
        void ModifyFloatLeftY(float amount, GameTime gameTime);

        void ModifyFloatRightX(float amount, GameTime gameTime);
        void ModifyFloatRightY(float amount, GameTime gameTime);

        void ModifyFloatTriggers(float amount, GameTime gameTime);

        void ExecuteDebugActionX();
    }
}
