/*
 * Models a hidden kid as a game object with a separate Legs object that follows it, and drives
 * both from a state machine. Setting KidState picks an animation, and setting AnimationState shows
 * either the kid body or the legs and starts the matching clip only when the animation changes.
 * The position, rotation and local position setters are forwarded to the legs so the two stay
 * together. Rescue stores the player and switches to BeingRescued. Update then walks the kid
 * toward the player and, on contact, puts it under the box and adds it to the player's KidsInBox.
 */
using System;
using Microsoft.Xna.Framework;
using HModelShared;

namespace Hideout
{
    public class Kid : GameObject
    {
        /// <summary>
        /// Units per 0.1 ms of game time; at 60 frames per second about 166 such units move the kid
        /// 1.66 per frame.
        /// </summary>
        private const float movementSpeed = .01f;
        /// <summary>
        /// Update dereferences this in the BeingRescued state, so that state must be entered
        /// through Rescue.
        /// </summary>
        private Player player;

        // Animation
        public enum KidStateType { Hiding, BeingRescued, Rescued, BeingAbductedOutsideBox,
                                     AboutToBeAbductedOutsideOfBox, Captured,
                                     RunningUnderBox, StandingUnderBox, BeingAbductedInsideBox }
        /// <summary>
        /// Never assigned in the constructor, so a new kid starts as Hiding, the first enum member,
        /// and is collidable.
        /// </summary>
        private KidStateType kidState;

        private Legs legs;

        public Legs Legs
        {
            get { return legs; }
        }

        private bool isRescued;

        public bool IsRescued
        {
            get { return isRescued; }
            set { isRescued = value; }
        }

        public override bool IsCollidable
        {
            get
            {
                // Only a hiding kid or one walking to the player can be collided with; once under
                // the box or captured it is skipped.
                switch (KidState)
                {
                    case KidStateType.Hiding:
                    case KidStateType.BeingRescued:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public KidStateType KidState
        {
            get
            {
                return kidState;
            }
            set
            {
                // Rescued has no case, so it keeps whatever animation is running; Captured hides
                // both models without changing the animation.
                switch (value)
                {
                    case KidStateType.BeingRescued:
                        AnimationState = Models.AnimationType.KidRescued;
                        break;
                    case KidStateType.Captured:
                        this.DrawableObject.Visible = false;
                        legs.DrawableObject.Visible = false;
                        break;
                    case KidStateType.AboutToBeAbductedOutsideOfBox:
                        AnimationState = Models.AnimationType.KidHiding;
                        break;
                    case KidStateType.BeingAbductedOutsideBox:
                        AnimationState = Models.AnimationType.KidAbduction;
                        break;
                    case KidStateType.Hiding:
                        AnimationState = Models.AnimationType.KidHiding;
                        break;
                    case KidStateType.RunningUnderBox:
                        AnimationState = Models.AnimationType.LegsRunning;
                        break;
                    case KidStateType.StandingUnderBox:
                        AnimationState = Models.AnimationType.LegsStading;
                        break;
                    case KidStateType.BeingAbductedInsideBox:
                        AnimationState = Models.AnimationType.LegsAbduction;
                        break;
                }
                kidState = value;
            }
        }

        private Models.AnimationType animationState;

        public Models.AnimationType AnimationState
        {
            get
            {
                return animationState;
            }
            set
            {
                if (animationState != value)
                {
                    this.DrawableObject.AnimationPlayer.BolIsLooping = true;
                }

                // Body animations show the kid model and hide the legs; Legs animations do the
                // opposite and start the clip on the legs' own animation player.
                switch (value)
                {
                    case Models.AnimationType.KidRescued:
                        this.DrawableObject.Visible = true;
                        legs.DrawableObject.Visible = false;
                        this.DrawableObject.AnimationPlayer.BolIsLooping = true;
                        // Clips start only on a change, so setting the same animation every frame
                        // doesn't restart it from the beginning.
                        if (animationState != value)
                        {
                            this.DrawableObject.AnimationPlayer.StartClip(
                                this.DrawableObject.DrawableModel.HModel.SkinningData.AnimationClips[Models.animationList[Models.AnimationType.KidRescued]],
                                false);
                        }
                        break;
                    case Models.AnimationType.KidAbduction:
                        this.DrawableObject.Visible = true;
                        legs.DrawableObject.Visible = false;
                        if (animationState != value)
                        {
                            this.DrawableObject.AnimationPlayer.StartClip(
                                this.DrawableObject.DrawableModel.HModel.SkinningData.AnimationClips[Models.animationList[Models.AnimationType.KidAbduction]],
                                true);
                        }
                        break;
                    case Models.AnimationType.KidHiding:
                        this.DrawableObject.Visible = true;
                        legs.DrawableObject.Visible = false;
                        if (animationState != value)
                        {
                            this.DrawableObject.AnimationPlayer.StartClip(
                                this.DrawableObject.DrawableModel.HModel.SkinningData.AnimationClips[Models.animationList[Models.AnimationType.KidHiding]],
                                true);
                        }
                        break;
                    case Models.AnimationType.LegsStading:
                        this.DrawableObject.Visible = false;
                        legs.DrawableObject.Visible = true;
                        if (animationState != value)
                        {
                            legs.DrawableObject.AnimationPlayer.StartClip(
                                legs.DrawableObject.DrawableModel.HModel.SkinningData.AnimationClips[Models.animationList[Models.AnimationType.LegsStading]],
                                false);
                        }
                        break;
                    case Models.AnimationType.LegsAbduction:
                        this.DrawableObject.Visible = false;
                        legs.DrawableObject.Visible = true;
                        if (animationState != value)
                        {
                            legs.DrawableObject.AnimationPlayer.StartClip(
                                legs.DrawableObject.DrawableModel.HModel.SkinningData.AnimationClips[Models.animationList[Models.AnimationType.LegsAbduction]],
                                true);
                        }
                        break;
                    case Models.AnimationType.LegsRunning:
                        this.DrawableObject.Visible = false;
                        legs.DrawableObject.Visible = true;
                        if (animationState != value)
                        {
                            legs.DrawableObject.AnimationPlayer.StartClip(
                                legs.DrawableObject.DrawableModel.HModel.SkinningData.AnimationClips[Models.animationList[Models.AnimationType.LegsRunning]],
                                true);
                        }
                        break;
                }

                // Assigned last because every case compares the new value with the old one to
                // decide whether to start a clip.
                animationState = value;
            }
        }

        /// <summary>
        /// Only the setters are overridden, so reads come from the base; each write is copied to
        /// the legs, so legs must exist before the first assignment.
        /// </summary>
        public override Vector3 Position
        {
            set
            {
                base.Position = value;
                legs.Position = value;
            }
        }
        public override Vector3 Rotation
        {
            set
            {
                base.Rotation = value;
                legs.Rotation = value;
            }
        }
        public override Vector3 LocalPosition
        {
            set
            {
                base.LocalPosition = value;
                legs.LocalPosition = value;
            }
        }

        public Kid(Core core, Models.ModelType modelType, Vector3 position, float orientation)
        {
            this.DrawableObject = new DrawableObject(core, modelType);
            this.DrawableObject.DrawableModel.Model = HModelHelper.ApplyDaylightShader(this.DrawableObject.DrawableModel.Model, 0.5f);
            // Created before Position is set, since the overridden setters write to legs.
            legs = new Legs(core, Vector3.Zero);
            Position = position;
            Rotation = new Vector3(0, orientation, 0);
            // Kid doesn't forward LocalRotation or Scale to the legs, so these two apply to the
            // body only.
            LocalRotation = new Vector3(0, (float)(Math.PI / 2), 0);
            Scale = new Vector3(.4f);

            if (this.DrawableObject.DrawableModel.BolIsAnimated)
            {
                // Animation starts at a random spot
                long skipTime = RandomHelper.rand.Next(0, (int)this.DrawableObject.DrawableModel.HModel.SkinningData.AnimationClips[Models.animationList[Models.AnimationType.KidHiding]].Duration.Ticks - 1);
                TimeSpan random = new TimeSpan(skipTime);
                this.DrawableObject.AnimationPlayer.StartClip(
                                    this.DrawableObject.DrawableModel.HModel.SkinningData.AnimationClips[Models.animationList[Models.AnimationType.KidHiding]],
                                    true);
                this.DrawableObject.AnimationPlayer.Update(random, true, Matrix.Identity);
            }
            else
            {
                // The branch above needs skinning data for the hiding clip, so a model without
                // animation is rejected.
                throw new ArgumentException("The model type given for this kid is not an animated model.");
            }
        }

        public static Models.ModelType GetPlayerKidType(PlayerInfo.BoxArtType boxArtType)
        {
            Models.ModelType modelType;

            // Boy maps to kid_kid3; Girl and any other value fall back to kid_kid1.
            switch (boxArtType)
            {
                case PlayerInfo.BoxArtType.Boy:
                    modelType = Models.ModelType.kid_kid3;
                    break;
                case PlayerInfo.BoxArtType.Girl:
                default:
                    modelType = Models.ModelType.kid_kid1;
                    break;
            }

            return modelType;
        }


        public override void Update(GameTime gameTime)
        {
            // Ticks divided by 1000 give units of 0.1 ms, e.g. 166666 ticks at 60 frames per
            // second become 166.
            long elapsedGameTime = gameTime.ElapsedGameTime.Ticks / 1000;

            switch (KidState)
            {
                case KidStateType.BeingRescued:
                    // Points from the player to the kid, so subtracting it moves the kid toward
                    // the player; it is then negated so the kid faces the player.
                    Direction = Vector3.Normalize(Position - player.Position);
                    Position -= (Direction * movementSpeed * elapsedGameTime);
                    Direction = Vector3.Negate(Direction);

                    // On contact the state leaves BeingRescued, so the add to KidsInBox and the
                    // sound happen once per rescue.
                    if (CollisionHelper.isGameObjectColliding(this, player))
                    {
                        KidState = KidStateType.RunningUnderBox;
                        // Random.Next excludes its upper bound, so each offset is a whole number
                        // from -4 to 4, which scatters kids under the box.
                        LocalPosition = new Vector3(RandomHelper.rand.Next(-4, 5),
                                                    0,
                                                    RandomHelper.rand.Next(-4, 5));
                        IsRescued = true;
                        player.KidsInBox.Add(this);
                        AudioHelper.PlaySoundEffect(AudioHelper.SoundEffectType.SaveKids);
                    }
                    break;
                default:
                    break;
            }

            // The legs are updated here, before the body, as part of the kid.
            legs.Update(gameTime);

            base.Update(gameTime);
        }

        public override void Draw(Camera camera)
        {
            // Both are drawn every frame, and the Visible flags set by AnimationState decide which
            // one shows.
            legs.Draw(camera);
            base.Draw(camera);
        }

        public void Rescue(Player player)
        {
            // The player is stored before the state change because Update uses it as soon as the
            // state is BeingRescued.
            this.player = player;
            KidState = KidStateType.BeingRescued;
        }
    }
}
