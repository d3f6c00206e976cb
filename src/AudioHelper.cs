using System.Linq;


using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Media;

using Microsoft.Xna.Framework.Audio;



namespace Hideout

{
    /// <summary>
    /// Contains all of the audio for the game.
    /// - Not all audio has to be put here, especially what is being read
    /// in by the editor. This class is more so used when there is gameplay
    /// specific audio that happens in certain events.
    /// </summary>
    public static class AudioHelper
    {
        /// <summary>
        /// Values are used only as switch keys in PlayMusic; a value with no case there leaves the
        /// music stopped.
        /// </summary>
        public enum MusicType
        {
            Menu = 0, Gameplay
        }

        public enum SoundEffectType
        {
            PickUpItem = 0, UseItem, SaveKids, Timer, PaperRip, PaperRipBig
        }

        private static Song gameplayMusic;
        private static Song menuMusic;

        private static SoundEffect pickUpItemSoundEffect;
        private static SoundEffect useItemSoundEffect;
        private static SoundEffect saveKidsSoundEffect;
        private static SoundEffect timerSoundEffect;
        private static SoundEffect paperRipSoundEffect;
        private static SoundEffect paperRipBigSoundEffect;

        /// <summary>
        /// The timer sound plays through one shared instance, so a second Timer request restarts or
        /// continues that instance rather than stacking, and StopLongSoundEffects can silence it.
        /// </summary>
        private static SoundEffectInstance timerSoundEffectInstance;

        private static bool isLoaded = false;

        /// <summary>
        /// Loads all audio needed for the game.
        /// I realize that other audio could be read in from the other editor,
        /// but that might take extra time and complexity, so this is just much
        /// cleaner to look at anyway.
        /// </summary>
        /// <param name="core">Load content from the core.</param>
        public static void LoadAudio(Core core)
        {
            // Guarded so a second call reuses the loaded assets and keeps the same timer instance;
            // every play method assumes this has already run.
            if (!isLoaded)
            {
                // Make the background music repeat.
                MediaPlayer.IsRepeating = true;

                gameplayMusic = core.Content.Load<Song>(@"Audio\GameplayMusic");

                menuMusic = core.Content.Load<Song>(@"Audio\MenuMusic");

                pickUpItemSoundEffect = core.Content.Load<SoundEffect>(@"Audio\PickUpItem");

                useItemSoundEffect = core.Content.Load<SoundEffect>(@"Audio\UseItem");

                saveKidsSoundEffect = core.Content.Load<SoundEffect>(@"Audio\SaveKids");

                timerSoundEffect = core.Content.Load<SoundEffect>(@"Audio\Timer");
                // Created here so StopLongSoundEffects always has an instance to stop once audio
                // is loaded.
                timerSoundEffectInstance = timerSoundEffect.CreateInstance();

                paperRipSoundEffect = core.Content.Load<SoundEffect>(@"Audio\PaperRip");

                paperRipBigSoundEffect = core.Content.Load<SoundEffect>(@"Audio\PaperRipBig");

                isLoaded = true;
            }
        }

        /// <summary>
        /// Play the music type specified.
        /// </summary>
        /// <param name="music">Song type specified.</param>
        public static void PlayMusic(MusicType music)
        {
            // Stopping first means a request for the track already playing starts it again from
            // the beginning.
            MediaPlayer.Stop();

            switch (music)
            {
                case MusicType.Gameplay:
                    MediaPlayer.Play(gameplayMusic);
                    break;
                case MusicType.Menu:
                    MediaPlayer.Play(menuMusic);
                    break;
            }
        }

        /// <summary>
        /// Play a sound effect.
        /// </summary>
        /// <param name="soundEffect">SoundEffect type.</param>
        public static void PlaySoundEffect(SoundEffectType soundEffect)
        {
            switch (soundEffect)
            {
                case SoundEffectType.PickUpItem:
                    pickUpItemSoundEffect.Play();
                    break;
                case SoundEffectType.SaveKids:
                    saveKidsSoundEffect.Play();
                    break;
                case SoundEffectType.UseItem:
                    useItemSoundEffect.Play();
                    break;
                case SoundEffectType.Timer:
                    // Unlike the other effects, this goes through the stored instance so it can
                    // later be stopped.
                    timerSoundEffectInstance.Play();
                    break;
                case SoundEffectType.PaperRip:
                    paperRipSoundEffect.Play();
                    break;
                case SoundEffectType.PaperRipBig:
                    paperRipBigSoundEffect.Play();
                    break;
            }
        }

        /// <summary>
        /// Only the timer instance is stopped; the fire-and-forget effects run to their end.
        /// </summary>
        public static void StopLongSoundEffects()
        {
            timerSoundEffectInstance.Stop();
        }
    }
}
