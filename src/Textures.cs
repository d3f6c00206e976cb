/*
 * Holds the game's textures in public static fields so any code can read them without its own
 * content manager. LoadTextures fills the fields in one pass through the game's ContentManager.
 * Until it runs each field is null, so it must be called before any menu or HUD code reads them;
 * LevelCompleteMenu, for example, sets its title image from MenusGoodJob. Because these are plain
 * public fields, any code can also overwrite them.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Hideout
{
    /// <summary>
    /// This is a class for people to put in paths and get textures.
    /// </summary>
    public static class Textures
    {

        //all the textures for the hideout game.
        public static Texture2D Tx2DiffuseMapPlayerBoy;
        /// <summary>
        /// Diffuse map for the girl player model, the partner of the boy map above; both are read
        /// from the Models\Other content folder.
        /// </summary>
        public static Texture2D Tx2DiffuseMapPlayerGirl;
        public static Texture2D HUDbackground;
        public static Texture2D HUDGO;
        public static Texture2D HUDhintTape;
        public static Texture2D HUDprogressBar;
        public static Texture2D HUDbaroutline;
        public static Texture2D HUDindicator;
        public static Texture2D HUDindicatorglow;
        public static Texture2D HUDkid;
        public static Texture2D HUDxboxControllerButtonX;
        public static Texture2D HUDxboxControllerButtonY;
        public static Texture2D HUDxboxControllerButtonB;
        public static Texture2D HUDtape;
        public static Texture2D HUDjuice;
        public static Texture2D HUDchocolate;
        public static Texture2D HUDintro;
        public static Texture2D HUDwhiteblock;
        public static Texture2D HUDxboxControllerButtonA;
        public static Texture2D HUDdarkener;
        /// <summary>
        /// Despite the Menus prefix, most of the textures below are read from the HUD content
        /// folder; only the credits, the two how-to-play screens and the boy and girl boxes come
        /// from Menus.
        /// </summary>
        public static Texture2D MenusCredits;
        public static Texture2D MenusGameOverText_speed;
        public static Texture2D MenusGameOverText_tape;
        public static Texture2D MenusGameOver;
        public static Texture2D MenusGameOverText_invisibility;
        public static Texture2D MenusHowtoPlay;
		public static Texture2D MenusHowtoPlayMenu_windows;
        /// <summary>
        /// Used by LevelCompleteMenu as its stretched title image.
        /// </summary>
        public static Texture2D MenusGoodJob;
        public static Texture2D MenusTrialLabel;
        public static Texture2D MenusCardboardbackground;
        public static Texture2D MenusFooterDown;
        public static Texture2D MenusAssociations;
        public static Texture2D MenusHideoutLogo;
        public static Texture2D MenusBoyBox;
        public static Texture2D MenusGirlBox;
        public static Texture2D MenusTrialOver;

        /// <summary>
        /// Takes any Game, not only Core, since it needs only the Content manager. Each Load call
        /// resolves the asset name against the content root. If an asset is missing, the
        /// ContentLoadException stops the method at that point and every field after it stays null.
        /// ContentManager caches loaded assets by name, so calling this again returns the same
        /// texture instances instead of reloading them.
        /// </summary>
        public static void LoadTextures(Game core)
        {
            Tx2DiffuseMapPlayerBoy = core.Content.Load<Texture2D>("Models\\Other\\boyBox_dif");
            Tx2DiffuseMapPlayerGirl = core.Content.Load<Texture2D>("Models\\Other\\girlBox_dif");
            // Asset names are given without file extensions, because the content pipeline builds
            // each texture into a compiled asset named by its path.
            HUDbackground = core.Content.Load<Texture2D>("HUD/HUD");
            HUDGO = core.Content.Load<Texture2D>("HUD/go");
            HUDhintTape = core.Content.Load<Texture2D>("HUD/hintTape");
            HUDprogressBar = core.Content.Load<Texture2D>("HUD/progressbar");
            HUDbaroutline = core.Content.Load<Texture2D>("HUD/baroutline");
            HUDindicator = core.Content.Load<Texture2D>("HUD/indicator");
            HUDindicatorglow = core.Content.Load<Texture2D>("HUD/indicatorglow");
            HUDkid = core.Content.Load<Texture2D>("HUD/kid");
            HUDxboxControllerButtonX = core.Content.Load<Texture2D>("HUD/xboxControllerButtonX");
            HUDxboxControllerButtonY = core.Content.Load<Texture2D>("HUD/xboxControllerButtonY");
            HUDxboxControllerButtonB = core.Content.Load<Texture2D>("HUD/xboxControllerButtonB");
            HUDtape = core.Content.Load<Texture2D>("HUD/tape");
            HUDjuice = core.Content.Load<Texture2D>("HUD/juice");
            HUDchocolate = core.Content.Load<Texture2D>("HUD/chocolate");
            HUDintro = core.Content.Load<Texture2D>("HUD/intro");
            HUDwhiteblock = core.Content.Load<Texture2D>("HUD/whiteblock");
            HUDxboxControllerButtonA = core.Content.Load<Texture2D>("HUD/xboxControllerButtonA");
            HUDdarkener = core.Content.Load<Texture2D>("HUD\\darkener");
            MenusCredits = core.Content.Load<Texture2D>("Menus/credits");
            MenusGameOverText_speed = core.Content.Load<Texture2D>("HUD/GameOverText_speed");
            MenusGameOverText_tape = core.Content.Load<Texture2D>("HUD/GameOverText_tape");
            MenusGameOver = core.Content.Load<Texture2D>("HUD/gameOver");
            MenusGameOverText_invisibility = core.Content.Load<Texture2D>("HUD/GameOverText_invisibility");
            MenusHowtoPlay = core.Content.Load<Texture2D>("Menus/howtoPlayMenu");
			MenusHowtoPlayMenu_windows = core.Content.Load<Texture2D>("Menus/howtoPlayMenu_windows");
            MenusGoodJob = core.Content.Load<Texture2D>("HUD/goodJob");
            MenusTrialLabel = core.Content.Load<Texture2D>("HUD\\TrialLabel");
            MenusCardboardbackground = core.Content.Load<Texture2D>("HUD/cardboardbackground");
            MenusFooterDown = core.Content.Load<Texture2D>("HUD/footerDown");
            MenusAssociations = core.Content.Load<Texture2D>("HUD/associations");
            MenusHideoutLogo = core.Content.Load<Texture2D>("HUD/hideoutlogo");
            MenusBoyBox = core.Content.Load<Texture2D>("Menus/boybox");
            MenusGirlBox = core.Content.Load<Texture2D>("Menus/girlbox");
            // Loaded last, so it is the first field left null if any earlier load throws.
            MenusTrialOver = core.Content.Load<Texture2D>("HUD/TrialOver");
        }
    }
}
