/*
 * Places a model-backed scenery object in the world at a given position, turned only about its
 * vertical axis.
 */
using Microsoft.Xna.Framework;

namespace Hideout
{
    public class EnvironmentObject : GameObject
    {
        public EnvironmentObject(Core core, Models.ModelType modelType, Vector3 position,
            float rotation)
        {
            this.DrawableObject = new DrawableObject(core, modelType);
            Position = position;
            Rotation = new Vector3(0, rotation, 0);
        }
    }
}
