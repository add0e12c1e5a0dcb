namespace Scripts.HelpTools
{
    public static class GraphicQualitiesExtensions
    {
        /// <summary>
        /// True when the player's graphics level is this minimum or higher.
        /// </summary>
        public static bool IsActiveForActualSettings(this EffectQualitySettings.GraphicQualities minQuality)
        {
            return Settings.GraphicsLevel >= minQuality;
        }
    }
}
