using System;
using System.Linq;
using HModelShared;
using Microsoft.Xna.Framework;
using Xunit;

namespace Hideout.Tests
{
    public partial class RuleTests
    {
        // LevelState on the real map (28 hiding places): UFOs 5+level up to 15, kids required level+1 then
        // one more every two levels (1..28), kids placed 28/level+1 kept between required and 28, 61 s, level < 1 refused.
        [Fact]
        public void LevelStateFormulasAndClamps()
        {
            GameDriver.Run(game =>
            {
                Gameplay gameplay = EndJobTests.ToGameplay(game);
                LevelState state = GameDriver.Field<LevelState>(gameplay, "levelState");
                Assert.Equal(28, state.NbHood.MaxNumKids);
                // level, UFOs, kids required, kids placed
                int[][] cases = { new[] { 1, 6, 2, 28 }, new[] { 3, 8, 4, 10 }, new[] { 10, 15, 11, 11 },
                    new[] { 11, 15, 12, 12 }, new[] { 12, 15, 12, 12 }, new[] { 13, 15, 13, 13 }, new[] { 45, 15, 28, 28 } };
                float moveSpeed = 0, detectSpeed = 0, recoverSpeed = 1;
                foreach (int[] c in cases)
                {
                    state.Level = c[0];
                    state.SetLevelState(gameplay);
                    Assert.Equal(c[1], state.NumUFOs);
                    Assert.Equal(c[1], state.UfoManager.Ufos.Count);
                    Assert.Equal(c[2], state.NumKidsRequired);
                    Assert.Equal(c[3], state.TotalNumKids);
                    Assert.Equal(c[3], state.KidManager.Kids.Count);
                    Assert.Equal(TimeSpan.FromSeconds(61), state.TimeToCompleteLevel);
                    // UFOs get faster and keener, and recover more slowly, level by level
                    Assert.True(state.UfoMovementSpeed > moveSpeed && state.UfoDetectionSpeed > detectSpeed && state.UfoDetectionRecoverySpeed < recoverSpeed);
                    moveSpeed = state.UfoMovementSpeed;
                    detectSpeed = state.UfoDetectionSpeed;
                    recoverSpeed = state.UfoDetectionRecoverySpeed;
                }
                state.NumKidsRequired = 0;
                Assert.Equal(1, state.NumKidsRequired);
                state.Level = 0;
                Assert.Throws<ArgumentOutOfRangeException>(() => state.SetLevelState(gameplay));
            });
        }

        // AnimationPlayer on the box's loaded clips: a looping clip wraps past its end and replays from its start;
        // a non-looping clip stops at its end on its last pose.
        [Fact]
        public void AnimationPlayerLoopsOrStopsAtClipEnd()
        {
            GameDriver.Run(game =>
            {
                game.Start();
                SkinningData skin = Models.drawableModels[Models.ModelType.otr_box].HModel.SkinningData;
                AnimationClip moving = skin.AnimationClips["Moving"]; // 0.5 s, keyframes at 0 and 0.25 s
                AnimationPlayer player = new AnimationPlayer(skin);
                player.StartClip(moving, false);
                player.Update(TimeSpan.FromSeconds(0.4), true, Matrix.Identity);
                Assert.Equal(moving.Keyframes[1].Transform, player.GetSkinTransforms()[0]);
                player.Update(TimeSpan.FromSeconds(0.2), true, Matrix.Identity);
                Assert.Equal(TimeSpan.FromSeconds(0.1), player.CurrentTime);
                Assert.Equal(moving.Keyframes[0].Transform, player.GetSkinTransforms()[0]);
                player.Update(TimeSpan.FromSeconds(0.2), true, Matrix.Identity);
                Assert.Equal(moving.Keyframes[1].Transform, player.GetSkinTransforms()[0]);

                AnimationClip falling = skin.AnimationClips["FallingApart"]; // 1 s, last keyframe at its end
                player.BolIsLooping = false;
                player.StartClip(falling, false);
                player.Update(TimeSpan.FromSeconds(0.6), true, Matrix.Identity);
                player.Update(TimeSpan.FromSeconds(0.6), true, Matrix.Identity);
                Assert.Equal(falling.Duration, player.CurrentTime);
                Assert.Equal(falling.Keyframes.Last().Transform, player.GetSkinTransforms()[0]);
            });
        }
    }
}
