/*
 * Draws one Player each frame as a drawable game component that adds itself to the core's
 * component list when constructed, with a DrawOrder of 7000 that places it among the other
 * drawables. Close takes it out of that list, drops the player reference and disposes the
 * component.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Hideout
{
    public class PlayerDrawShell : DrawableGameComponent
    {
        private Core core;

        private Player player;

        public PlayerDrawShell(Core core, Player player)
            : base(core)
        {
            this.core = core;
            this.player = player;
            // The component registers itself, so callers must not add it to Components again.
            core.Components.Add(this);
            DrawOrder = 7000;
        }
        

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // After Close the player is null, so any later Draw call draws nothing.
            if (player != null)
            {
                player.Draw();
            }
            base.Draw(gameTime);
        }

        public void Close()
        {
            // It is removed from the component list before being disposed, so the game no longer
            // calls it.
            core.Components.Remove(this);            
            this.player = null;
            this.Dispose();
        }

    }
}
