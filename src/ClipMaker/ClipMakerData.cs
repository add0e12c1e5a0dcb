namespace ClipMaker
{
    /// <summary>
    /// Settings of the clip recording mode.
    /// </summary>
    public static class ClipMakerData
    {
        /// <summary>What holds only for this run of the game.</summary>
        public static class TempData
        {
            /// <summary>Recording a clip: weapons fire at will and bots take the player's input.</summary>
            public static bool ActiveClipMode;
        }
    }
}
