/// <summary>
/// The player's settings that the game reads at run time.
/// </summary>
public static class Settings
{
    public static EffectQualitySettings.GraphicQualities GraphicsLevel { get; set; } = EffectQualitySettings.GraphicQualities.highQuality;
}
