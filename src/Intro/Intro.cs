/*
 * Plays a scripted opening scene and then hands over to Gameplay. The constructor adds the camera,
 * neighbourhood, UFO manager and HUD as core components. It keeps three kids and a cinematic
 * player in gameObjects, which this component updates and draws itself. Update drives a state
 * machine: Init starts the UFO moving, two UFO manager events move through UFOMove and
 * UFOAbduction, and the later states advance on timers or distance checks. EndIntro is reached at
 * the end of the script or through a skip key; it fades the HUD out, and the fade's completion
 * event closes everything and starts Gameplay.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Hideout.Intro
{
    public class Intro : LoadableComponent
    {
        /// <summary>
        /// States run in declaration order. UFOMove and UFOAbduction have no case in Update and are
        /// left only through the UFO manager's event handlers.
        /// </summary>
        private enum IntroState
        {
            Init,
            UFOMove,
            UFOAbduction,
            KidScared,
            KidRun,
            KidUnderBox,
            KidHidingUnderBox,
            PlayerRunToKid,
            KidResuce,
            AfterRescuePause,
            FinalRun,
        }

        /// <summary>
        /// Measures the time spent in the current timed state, and is reset to zero whenever such a
        /// state advances.
        /// </summary>
        TimeSpan timer = TimeSpan.Zero;
        IntroState state = IntroState.Init;
        Camera camera;
        NBHood nbHood;
        IntroHUD introHUD;

        List<GameObject> gameObjects;

        UFOManager ufoManager;
        UFO abductionUFO;

        Kid abductionKid;
        Kid mainCharacter;
        Kid savedKid;
        Player player;
        /// <summary>
        /// Guards EndIntro so the fade and its handler are set up only once, even if skip is
        /// pressed during the final run.
        /// </summary>
        bool isEnding = false;

        public Intro(Core core)
            : base(core)
        {
            GUIManager.FocusOnDummie();
            GUIManager.Disable();

            // setup camera
            camera = new Camera(core);
            core.Components.Add(camera);

            // setup nbhood
            nbHood = new NBHood(core, camera, NBHood.NBHoodType.Level1);
            core.Components.Add(nbHood);

            // add kids
            gameObjects = new List<GameObject>();

            abductionKid = new Kid(core, Models.ModelType.kid_kid4, new Vector3(185.8673f, 0, 161.4763f), -28.04851f);
            abductionKid.KidState = Kid.KidStateType.Hiding;
            gameObjects.Add(abductionKid);

            Models.ModelType playerKidType = Kid.GetPlayerKidType(PlayerInfo.BoxArt);

            mainCharacter = new Kid(core, playerKidType, new Vector3(208.6492f, 0, 226.7638f), -24.43746f);
            mainCharacter.KidState = Kid.KidStateType.Hiding;
            gameObjects.Add(mainCharacter);

            // Picks kid_kid2 when the player's kid is kid_kid1, and kid_kid1 otherwise, so the
            // rescued kid never uses the player's kid model.
            Models.ModelType savedKidType = (playerKidType == Models.ModelType.kid_kid1 ? Models.ModelType.kid_kid2 : Models.ModelType.kid_kid1);
            savedKid = new Kid(core, savedKidType, new Vector3(185.7298f, 0, 216.8502f), -22.2468f);
            savedKid.KidState = Kid.KidStateType.Hiding;
            gameObjects.Add(savedKid);

            // add cinematic player
            player = new Player(core, true);
            player.SetupPlayer(new Vector3(203.6446f, 0, 212.1342f), 4.238479f);
            player.Cinematic = true;
            gameObjects.Add(player);

            // ufo manager
            ufoManager = new UFOManager(core, camera, nbHood, 1, UFOManager.UfoManagerState.intro);
            core.Components.Add(ufoManager);
            // The abduction UFO is the manager's first UFO. It is moved and turned to the same yaw
            // as the abduction kid (-28.04851).
            abductionUFO = ufoManager.Ufos[0];
            abductionUFO.Position = new Vector3(114.2246f, 0, 20.62761f);
            abductionUFO.Rotation = new Vector3(0, -28.04851f, 0);

            // hud
            introHUD = new IntroHUD(core);
            core.Components.Add(introHUD);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            base.LoadContent();

            SetupBoxDecoration();

            camera.FieldOfView = 0.27901757f;
            camera.Position = new Vector3(212.9519f, 3.504501f, 296.2262f);
            camera.CameraTarget = new Vector3(175.0869f, 14.36567f, 106.0602f);
        }

        /// <summary>
        /// this place all the art for the kids
        /// decorated on the box.
        /// </summary>
        private void SetupBoxDecoration()
        {
            // Chooses the boy or girl diffuse texture from PlayerInfo.BoxArt and sets it on every
            // effect of every mesh of the player's model. Each of those effects is expected to
            // expose a DiffuseMap parameter.
            Texture2D tex = PlayerInfo.BoxArt == PlayerInfo.BoxArtType.Boy ? Textures.Tx2DiffuseMapPlayerBoy : Textures.Tx2DiffuseMapPlayerGirl;
            foreach (ModelMesh mesh in player.DrawableObject.DrawableModel.Model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    effect.Parameters["DiffuseMap"].SetValue(tex);
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Converts elapsed ticks (100 ns each) to units of 0.1 ms. A 60 Hz frame of 166,667
            // ticks gives 166, so a speed of 0.003 moves about 0.5 units in that frame.
            long elapsedTime = gameTime.ElapsedGameTime.Ticks / 1000L;
            // Skipping only starts the fade. The switch below still runs this frame, and the scene
            // keeps animating until the fade ends.
            if (InputKeys.ButtonPress(Buttons.Start) || InputKeys.ButtonPress(Keys.Space) || InputKeys.ButtonPress(Keys.Escape))
            {
                EndIntro();
            }
            switch (state)
            {
                case IntroState.Init:
                    ufoManager.CinematicMoveUFO(abductionUFO.Position, abductionKid.Position, 0.00002f, false, true);
                    state = IntroState.UFOMove;
                    // The handler is attached here because Init lasts a single frame before the
                    // state becomes UFOMove.
                    ufoManager.OnFinishedMoving += new EventHandler(ufoManager_OnFinishedMoving);
                    player.Rotation = new Vector3(0, 7, 0);
                    // Adding and then subtracting Vector3.One leaves the position unchanged apart
                    // from float rounding, but assigns Position twice.
                    player.Position += Vector3.One;
                    player.Position -= Vector3.One;
                    break;
                case IntroState.KidScared:
                    timer += gameTime.ElapsedGameTime;
                    if (timer > TimeSpan.FromSeconds(1.5))
                    {
                        timer = TimeSpan.Zero;
                        state = IntroState.KidRun;
                    }
                    break;
                case IntroState.KidRun:
                    mainCharacter.AnimationState = Models.AnimationType.KidRescued;
                    // Position minus player.Position points from the player to the kid, so
                    // subtracting its normalised form moves the kid straight toward the player.
                    mainCharacter.Position -= Vector3.Normalize(mainCharacter.Position - player.Position) * 0.003f * elapsedTime;
                    Vector3 diff = mainCharacter.Position - player.Position;
                    // A squared length below 10 means within about 3.16 units. The kid is then
                    // dropped from gameObjects, so it is no longer updated or drawn.
                    if (diff.LengthSquared() < 10)
                    {
                        gameObjects.Remove(mainCharacter);
                        state = IntroState.KidUnderBox;
                    }
                    break;
                // KidUnderBox stands the player up for 0.25 s. KidHidingUnderBox then sits it down
                // for 4 s before the run to the saved kid begins.
                case IntroState.KidUnderBox:
                    if (player.IsMoving) player.IsMoving = false;
                    player.StandUp(elapsedTime);
                    timer += gameTime.ElapsedGameTime;
                    if (timer > TimeSpan.FromSeconds(0.25))
                    {
                        timer = TimeSpan.Zero;
                        state = IntroState.KidHidingUnderBox;
                    }
                    break;
                case IntroState.KidHidingUnderBox:
                    if (player.IsMoving) player.IsMoving = false;
                    player.SitDown(elapsedTime);
                    timer += gameTime.ElapsedGameTime;
                    if (timer > TimeSpan.FromSeconds(4))
                    {
                        timer = TimeSpan.Zero;
                        state = IntroState.PlayerRunToKid;
                    }
                    break;
                case IntroState.PlayerRunToKid:
                    if (!player.IsMoving) player.IsMoving = true;
                    player.StandUp(elapsedTime);
                    player.Position -= Vector3.Normalize(player.Position - savedKid.Position) * 0.002f * elapsedTime;
                    // Uses the same 3.16-unit threshold. Rescue is called only once, because the
                    // state changes in the same step.
                    if ((player.Position - savedKid.Position).LengthSquared() < 10)
                    {
                        state = IntroState.KidResuce;
                        savedKid.Rescue(player);
                    }
                    break;
                case IntroState.KidResuce:
                    if (!player.IsMoving) player.IsMoving = true;
                    player.StandUp(elapsedTime);
                    // Waits until the rescue has finished, then places the two kids in the box at
                    // ±2.5 on X. KidsInBox must hold at least two entries at this point.
                    if (savedKid.KidState != Kid.KidStateType.BeingRescued)
                    {
                        state = IntroState.AfterRescuePause;
                        player.Position += Vector3.One;
                        player.Position -= Vector3.One;
                        player.KidsInBox[0].LocalPosition = new Vector3(2.5f, 0, 0);
                        player.KidsInBox[1].LocalPosition = new Vector3(-2.5f, 0, 0);
                    }
                    break;
                case IntroState.AfterRescuePause:
                    if (player.IsMoving) player.IsMoving = false;
                    player.StandUp(elapsedTime);
                    timer += gameTime.ElapsedGameTime;
                    if (timer > TimeSpan.FromSeconds(0.25))
                    {
                        timer = TimeSpan.Zero;
                        state = IntroState.FinalRun;
                        player.Rotation = new Vector3(0, 6.193398f, 0);
                        player.Position += Vector3.One;
                        player.Position -= Vector3.One;
                    }
                    break;
                case IntroState.FinalRun:
                    if (!player.IsMoving) player.IsMoving = true;
                    player.StandUp(elapsedTime);
                    // Runs toward the fixed point (200, 0, 2.733166). The timer is not reset here,
                    // because EndIntro after 1 s ends the scene and its guard ignores repeat
                    // calls.
                    player.Position -= Vector3.Normalize(player.Position - new Vector3(200, 0, 2.733166f)) * 0.003f * elapsedTime;
                    timer += gameTime.ElapsedGameTime;
                    if (timer > TimeSpan.FromSeconds(1.0))
                    {
                        EndIntro();
                    }
                    break;
            }

            List<GameObject> projectiles = new List<GameObject>();
            List<GameObject> targets = new List<GameObject>();

            // The player gets fresh empty projectile and target lists on every frame.
            player.Update(gameTime, projectiles, targets);

            // gameObjects is not changed inside this loop; mainCharacter is removed earlier in the
            // switch, before the loop starts.
            foreach (GameObject go in gameObjects)
            {
                go.Update(gameTime);
            }
            base.Update(gameTime);
        }


        void ufoManager_OnFinishedMoving(object sender, EventArgs e)
        {
            // The state check ignores finish events that arrive in any other state.
            if (state == IntroState.UFOMove)
            {
                state = IntroState.UFOAbduction;
                List<Kid> kidsToAbduct = new List<Kid>();
                kidsToAbduct.Add(abductionKid);
                ufoManager.CinimaticAbductKid(kidsToAbduct);
                // The handler unsubscribes itself and subscribes the abduction handler, so each
                // UFO event advances the script only once. Removal works because a delegate for
                // the same method and instance compares equal.
                ufoManager.OnFinishedMoving -= new EventHandler(ufoManager_OnFinishedMoving);
                ufoManager.OnFinishedAbducting += new EventHandler(ufoManager_OnFinishedAbducting);
            }
        }

        void ufoManager_OnFinishedAbducting(object sender, EventArgs e)
        {
            if (state == IntroState.UFOAbduction)
            {
                state = IntroState.KidScared;
                timer = TimeSpan.Zero;
                // Sends the UFO off toward (247.9411, 0, 240.5294) and restarts the timer from
                // zero for the 1.5 s KidScared wait.
                ufoManager.CinematicMoveUFO(abductionUFO.Position, new Vector3(247.9411f, 0f, 240.5294f), 0.000015f, true, false);
                ufoManager.OnFinishedAbducting -= new EventHandler(ufoManager_OnFinishedAbducting);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameObject go in gameObjects)
            {
                go.Draw(camera);
            }
            base.Draw(gameTime);
        }

        public void EndIntro()
        {
            if (isEnding == false)
            {
                isEnding = true;
                introHUD.FadeOut();
                introHUD.OnFinishedFadingOut += new EventHandler(introHUD_OnFinishedFadingOut);
            }
        }

        void introHUD_OnFinishedFadingOut(object sender, EventArgs e)
        {
            // Unsubscribes first. Close then removes and disposes the intro's components, and a
            // new Gameplay is added to the core.
            introHUD.OnFinishedFadingOut -= new EventHandler(introHUD_OnFinishedFadingOut);
            Close();
            core.Components.Add(new Gameplay(core));
        }

        public void Close()
        {
            // Releases the player first. Each core component is then removed before it is
            // disposed, and its field is nulled. Finally this component removes and disposes
            // itself, leaving camera, nbHood, ufoManager and introHUD null.
            player.Close();
            core.Components.Remove(camera);
            if (camera != null) camera.Dispose();
            camera = null;
            core.Components.Remove(nbHood);
            if (nbHood != null) nbHood.Dispose();
            nbHood = null;
            core.Components.Remove(ufoManager);
            if (ufoManager != null) ufoManager.Dispose();
            ufoManager = null;
            core.Components.Remove(introHUD);
            if (introHUD != null) introHUD.Dispose();
            introHUD = null;
            core.Components.Remove(this);
            base.Dispose();
        }
    }
}
