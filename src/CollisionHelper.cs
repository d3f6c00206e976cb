using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Hideout
{
    /// <summary>
    /// Collision tests between game objects. Each object collides through either its bounding
    /// sphere or its bounding box (whichever its DrawableModel uses), so every pairing of the two
    /// is handled. Objects that are not collidable never collide.
    /// </summary>
    public static class CollisionHelper
    {
        #region Constants
        /// <summary>
        /// How far, centre to centre on the ground, a hiding kid may be from the box and still be
        /// rescued.
        /// </summary>
        private const float rescueRange = 20f;
        #endregion

        #region Game objects
        /// <summary>
        /// True when both objects are collidable and their bounding volumes touch or overlap.
        /// </summary>
        public static bool isGameObjectColliding(GameObject gameObject1, GameObject gameObject2)
        {
            if (!IsCollidable(gameObject1) || !IsCollidable(gameObject2))
            {
                return false;
            }

            if (gameObject1.UsesBoundingSphere)
            {
                if (gameObject2.UsesBoundingSphere)
                {
                    return gameObject1.BoundingSphere.Intersects(gameObject2.BoundingSphere);
                }
                return gameObject1.BoundingSphere.Intersects(gameObject2.BoundingBox);
            }
            else
            {
                if (gameObject2.UsesBoundingSphere)
                {
                    return gameObject1.BoundingBox.Intersects(gameObject2.BoundingSphere);
                }
                return gameObject1.BoundingBox.Intersects(gameObject2.BoundingBox);
            }
        }

        /// <summary>
        /// Returns the first object of the list that collides with the given object, or null.
        /// isColliding tells whether one was found.
        /// </summary>
        public static GameObject whatGameObjectIsColiding(List<GameObject> gameObjects, GameObject gameObject, out bool isColliding)
        {
            foreach (GameObject other in gameObjects)
            {
                if (other != gameObject && isGameObjectColliding(gameObject, other))
                {
                    isColliding = true;
                    return other;
                }
            }

            isColliding = false;
            return null;
        }

        /// <summary>
        /// An object is collidable when its own flag says so and its model is not one of
        /// Models.NonCollidableModels (such as the flower patches).
        /// </summary>
        private static bool IsCollidable(GameObject gameObject)
        {
            if (!gameObject.IsCollidable)
            {
                return false;
            }

            Models.ModelType modelType = gameObject.DrawableObject.DrawableModel.ModelType;
            foreach (Models.ModelType nonCollidable in Models.NonCollidableModels)
            {
                if (modelType == nonCollidable)
                {
                    return false;
                }
            }

            return true;
        }

        private static bool IsCollidingWithAny(GameObject gameObject, List<GameObject> gameObjects1, List<GameObject> gameObjects2)
        {
            bool isColliding;
            whatGameObjectIsColiding(gameObjects1, gameObject, out isColliding);
            if (!isColliding)
            {
                whatGameObjectIsColiding(gameObjects2, gameObject, out isColliding);
            }
            return isColliding;
        }
        #endregion

        #region UFOs
        /// <summary>
        /// True when a UFO placed at the position would overlap the sphere of another UFO of the
        /// list. exceptThis is the UFO asking, which is skipped; null checks against every UFO.
        /// </summary>
        public static bool isUFOColliding(List<UFO> ufos, Vector3 position, UFO exceptThis)
        {
            BoundingSphere ufoSphere = new BoundingSphere(position, UFO.AbductionRadius);

            foreach (UFO ufo in ufos)
            {
                if (ufo != exceptThis && ufoSphere.Intersects(ufo.BoundingSphere))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region Kids
        /// <summary>
        /// Finds the hiding kid that the box at the given position can rescue: within rescue range
        /// on the ground and in front of the box (less than a quarter turn off its heading). The
        /// nearest such kid is returned, or null when there is none.
        /// </summary>
        public static Kid FindKidInRangeAndRescuable(KidManager kidManager, Vector3 position)
        {
            Vector3 boxDirection = kidManager.Player.Direction;
            boxDirection.Y = 0;

            Kid closestKid = null;
            float closestDistance = rescueRange;

            foreach (Kid kid in kidManager.Kids)
            {
                if (kid.KidState != Kid.KidStateType.Hiding)
                {
                    continue;
                }

                Vector3 toKid = kid.Position - position;
                toKid.Y = 0;
                float distance = toKid.Length();

                // A kid right on the box's position counts as in front.
                if (distance <= closestDistance && (distance == 0 || Vector3.Dot(toKid, boxDirection) > 0))
                {
                    closestKid = kid;
                    closestDistance = distance;
                }
            }

            return closestKid;
        }
        #endregion

        #region Player movement
        /// <summary>
        /// Called after the player has moved from oldPosition. If the box now collides with a
        /// collidable object of either list, it is put back and moved along only the X or only
        /// the Z part of the step, whichever is free, so it slides along walls instead of
        /// sticking; if neither is free it stays at oldPosition. A box that already collided at
        /// oldPosition keeps its move, so it can never get stuck inside an object.
        /// </summary>
        public static void ColideNSlide(Player player, Vector3 oldPosition, List<GameObject> collidableObjects1, List<GameObject> collidableObjects2)
        {
            if (!IsCollidingWithAny(player, collidableObjects1, collidableObjects2))
            {
                return;
            }

            Vector3 newPosition = player.Position;

            player.Position = oldPosition;
            if (IsCollidingWithAny(player, collidableObjects1, collidableObjects2))
            {
                player.Position = newPosition;
                return;
            }

            // Slide along X
            player.Position = new Vector3(newPosition.X, newPosition.Y, oldPosition.Z);
            if (!IsCollidingWithAny(player, collidableObjects1, collidableObjects2))
            {
                return;
            }

            // Slide along Z
            player.Position = new Vector3(oldPosition.X, newPosition.Y, newPosition.Z);
            if (!IsCollidingWithAny(player, collidableObjects1, collidableObjects2))
            {
                return;
            }

            player.Position = new Vector3(oldPosition.X, newPosition.Y, oldPosition.Z);
        }
        #endregion
    }
}
