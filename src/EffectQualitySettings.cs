public static class EffectQualitySettings
{
    /// <summary>
    /// From the lowest to the highest; a later level includes the effects of the earlier ones.
    /// </summary>
    public enum GraphicQualities
    {
        lowQuality,
        mediumQuality,
        highQuality
    }
}
