namespace Hideout
{
    /// <summary>
    /// Both values are fixed at startup: multisampling on, bloom off. There is no setter, and
    /// SetUpLocalSettings changes neither.
    /// </summary>
    public static class LocalSettings
    {
        private static bool usesMultisample = true;
        private static bool usesBloom = false;

        /// <summary>
        /// This defines whether to use MSAA in the graphics device
        /// </summary>
        public static bool UsesMultisample
        {
            get { return usesMultisample; }
        }

        /// <summary>
        /// This defines whether to use bloom
        /// </summary>
        public static bool UsesBloom
        {
            get { return usesBloom; }
        }

        /// <summary>
        /// we are doing nothing in this method.
        /// </summary>
        public static void SetUpLocalSettings()
        {  }
    }
}
