using System;

namespace Hideout
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                using (Core game = new Core())
                {
                    game.Run();
                }
            }
            catch (Exception exception)
            {
                using (CrashDebugGame crashgame = new CrashDebugGame(exception))
                {
                    crashgame.Run();
                }
            }
        }
    }

#endif
}
