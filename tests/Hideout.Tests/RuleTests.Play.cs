using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Xunit;
using System.Windows.Forms;

namespace Hideout.Tests
{
    public partial class RuleTests
    {
        // CollisionHelper: every sphere/box pairing touching vs apart, and non-collidable objects.
        [Fact]
        public void CollisionPairingsAndNonCollidables()
        {
            GameDriver.Run(game =>
            {
                Core core = game.Start().Core;
                Func<float, GameObject> tape = x => new PowerupObject(core, Models.ModelType.pup_Tape, Powerup.PowerupType.Tape, new Vector3(x, 0, 0));
                Func<float, Kid> kid = x => new Kid(core, Models.ModelType.kid_kid1, new Vector3(x, 0, 0), 0);
                GameObject sphere = tape(0); // radius about 2.2
                Kid box = kid(3);            // x 2..4
                Func<GameObject, GameObject, bool> hits = CollisionHelper.isGameObjectColliding;

                Assert.True(hits(sphere, tape(4)) && hits(sphere, box) && hits(box, sphere) && hits(box, kid(4.5f)));
                Assert.False(hits(sphere, tape(5)) || hits(sphere, kid(3.5f)) || hits(kid(3.5f), sphere) || hits(box, kid(6.5f)));
                EnvironmentObject flowers = new EnvironmentObject(core, Models.ModelType.env_FlowerPatchRed, Vector3.Zero, 0);
                Kid rescued = kid(4);
                rescued.KidState = Kid.KidStateType.Rescued;
                Assert.False(hits(sphere, flowers) || hits(flowers, box) || hits(box, rescued));
            });
        }

        // ColideNSlide: a free move stays; a blocked one slides along X or Z, stays put if both are blocked, never sticks inside.
        [Fact]
        public void ColideNSlidePutsBackOrSlides()
        {
            GameDriver.Run(game =>
            {
                Core core = game.Start().Core;
                Player player = new Player(core, true);
                player.SetupPlayer(Vector3.Zero, 0);
                List<GameObject> list1 = new List<GameObject> { new Kid(core, Models.ModelType.kid_kid1, Vector3.Zero, 0) };
                List<GameObject> list2 = new List<GameObject>();
                float r = player.BoundingBox.Max.X + list1[0].BoundingBox.Max.X; // centres nearer than r on X and Z touch
                Func<float, float, float, float, Vector3> move = (x0, z0, x1, z1) =>
                {
                    player.Position = new Vector3(x1, 0, z1);
                    CollisionHelper.ColideNSlide(player, new Vector3(x0, 0, z0), list1, list2);
                    return player.Position;
                };

                Assert.Equal(new Vector3(-r - 1, 0, 0), move(-r - 2, 0, -r - 1, 0));
                Assert.Equal(new Vector3(1, 0, -r - 1), move(0, -r - 1, 1, -r + 1));
                Assert.Equal(new Vector3(-r - 1, 0, 1), move(-r - 1, 0, -r + 1, 1));
                Assert.Equal(new Vector3(1, 0, 0), move(0.5f, 0, 1, 0));
                // X blocked by an object of the first list, Z by one of the second.
                list1[0] = new Kid(core, Models.ModelType.kid_kid2, new Vector3(50 + r + 0.5f, 0, 50), 0);
                list2.Add(new Kid(core, Models.ModelType.kid_kid2, new Vector3(50, 0, 50 + r + 0.5f), 0));
                Assert.Equal(new Vector3(50, 0, 50), move(50, 50, 51, 51));
            });
        }

        // Rescue search: the nearest hiding kid within range in front of the box (height ignored); none behind, too far
        // or not hiding. UFO spacing: a place overlapping another UFO's sphere collides, except with the UFO asking.
        [Fact]
        public void KidInRangeAndUfoSpacing()
        {
            GameDriver.Run(game =>
            {
                Gameplay play = PlayJobTests.Play(game.StartToMainMenu());
                LevelState level = GameDriver.Field<LevelState>(play, "levelState");
                KidManager kids = level.KidManager;
                foreach (GameObject k in kids.Kids) k.Position = new Vector3(1000, 0, 1000);
                Kid a = (Kid)kids.Kids[0], b = (Kid)kids.Kids[1];
                play.Player.Rotation = Vector3.Zero; // facing -Z
                Vector3 p = new Vector3(150, 0, 150);
                Func<float, float, float, Kid> kidFrom = (x, y, z) =>
                {
                    a.Position = p + new Vector3(x, y, z);
                    return CollisionHelper.FindKidInRangeAndRescuable(kids, p);
                };

                Assert.Same(a, kidFrom(0, 0, -10));
                Assert.Same(a, kidFrom(-8, 30, -2));
                Assert.Null(kidFrom(0, 0, -25));
                Assert.Null(kidFrom(0, 0, 10));
                b.Position = p + new Vector3(3, 0, -5);
                Assert.Same(b, kidFrom(0, 0, -15));
                b.Position = p + new Vector3(3, 0, -15);
                Assert.Same(a, kidFrom(0, 0, -5));
                a.KidState = Kid.KidStateType.Rescued;
                Assert.Same(b, kidFrom(0, 0, -5));

                List<UFO> ufos = level.UfoManager.Ufos;
                for (int i = 0; i < ufos.Count; i++) ufos[i].Position = new Vector3(100 * i, 0, 0); // radius 30
                Assert.True(CollisionHelper.isUFOColliding(ufos, new Vector3(-40, 0, 0), null));
                Assert.False(CollisionHelper.isUFOColliding(ufos, new Vector3(-40, 0, 0), ufos[0]));
                Assert.True(CollisionHelper.isUFOColliding(ufos, new Vector3(50, 0, 0), ufos[0]));
            });
        }

        // UFO beam: the round ends only once every kid in the beam is up, not when the first one is.
        [Fact]
        public void UfoBeamEndsRoundWhenEveryKidIsUp()
        {
            GameDriver.Run(game =>
            {
                Gameplay play = EndJobTests.ToGameplay(game);
                LevelState level = GameDriver.Field<LevelState>(play, "levelState");
                Kid high = (Kid)level.KidManager.Kids[0], low = (Kid)level.KidManager.Kids[1];
                high.Position = new Vector3(high.Position.X, 29.5f, high.Position.Z);
                level.UfoManager.Ufos[0].AbductKids(new List<Kid> { high, low }, 0);
                game.Tick(2);
                Assert.True(high.KidState == Kid.KidStateType.Captured && low.KidState != Kid.KidStateType.Captured);
                Assert.Equal(Gameplay.GameplayStateType.Playing, play.GameplayState);
                game.Until(() => play.GameplayState == Gameplay.GameplayStateType.GameOver, 40);
                Assert.Equal(Kid.KidStateType.Captured, low.KidState);
            });
        }

        // Intro: the UFO leaving after the abduction eases in and stops at its target, not twice as far away.
        [Fact]
        public void IntroUfoStopsAtItsTarget()
        {
            GameDriver.Run(game =>
            {
                game.Click(GameDriver.Button(game.StartToMainMenu().Find<MainMenu>(), "Start Game"));
                game.Press(Keys.Enter);
                UFOManager intro = game.Find<UFOManager>();
                Func<bool> moving = () => GameDriver.Field<bool>(intro, "ufoMoving");
                game.Until(() => GameDriver.Field<bool>(intro, "ufoAbducting"), 200);
                game.Until(moving, 100);
                game.Until(() => !moving(), 200);
                Assert.True(Vector3.Distance(new Vector3(247.9411f, 0f, 240.5294f), intro.Ufos[0].Position) < 0.01f);
            });
        }

        // Third-person camera: straight in front of the box moving towards it, the camera swings round instead of staying put.
        [Fact]
        public void CameraInFrontOfTheMovingBoxSwingsRound()
        {
            GameDriver.Run(game =>
            {
                Player player = EndJobTests.ToGameplay(game).Player;
                System.Reflection.FieldInfo angle = typeof(ThirdPersonCamera).GetField("currentAngle", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                player.Rotation = new Vector3(0, 1, 0);
                float start = 1 - MathHelper.Pi;
                angle.SetValue(player.Camera, start);
                game.Tick();
                game.Hold(Keys.S, 10);
                Assert.True(HMathHelper.DifferenceBetweenAngles((float)angle.GetValue(player.Camera), start) > 0.05f);
            });
        }

        // InputKeys: a key counts as pressed only on the frame it goes down, not while held; no pad is not "disconnected".
        [Fact]
        public void ButtonPressOnlyOnTheFrameTheKeyGoesDown()
        {
            GameDriver.Run(game =>
            {
                Func<bool> tape = () => InputKeys.ButtonPress(InputKeys.PlayerActions.UseTape);
                game.Start().WindowEvent("OnKeyDown", new KeyEventArgs(Keys.D1));
                game.Tick();
                Assert.True(tape());
                game.Tick();
                Assert.False(tape());
                game.WindowEvent("OnKeyUp", new KeyEventArgs(Keys.D1));
                game.Tick();
                Assert.False(tape() || InputKeys.IsDisconnected());
            });
        }

        // HMathHelper: the angle of an object's Direction is its yaw, setting Direction gives it back; differences wrap at 2 Pi.
        [Fact]
        public void AngleFromVectorMatchesGameObjectRotation()
        {
            GameDriver.Run(game =>
            {
                GameObject o = new PowerupObject(game.Start().Core, Models.ModelType.pup_Tape, Powerup.PowerupType.Tape, Vector3.Zero);
                foreach (float yaw in new[] { 0f, 0.5f, MathHelper.PiOver2, 2f, -2.5f, 3.1f })
                {
                    o.Rotation = new Vector3(0, yaw, 0);
                    Assert.True(HMathHelper.DifferenceBetweenAngles(HMathHelper.GetAngleFromVector(o.Direction), yaw) < 1e-4f);
                }
                o.Direction = new Vector3(2, 0, 0);
                Assert.Equal(-MathHelper.PiOver2, o.Rotation.Y, 4);
                Assert.True(Vector3.Distance(Vector3.Right, o.Direction) < 1e-4f);
                Assert.Equal(0f, HMathHelper.GetAngleFromVector(Vector3.Up));
                Assert.Equal(0.2832f, HMathHelper.DifferenceBetweenAngles(3, -3), 3);
                Assert.Equal(3f, HMathHelper.DifferenceBetweenAngles(1, 4), 3);
                Assert.Equal(1.1504f, HMathHelper.DifferenceBetweenAngles(10, -10), 3);
            });
        }
    }
}
