namespace ShaderAnimation
{
    /// <summary>
    /// How a shader property's value is stored, which decides how it is copied between materials.
    /// </summary>
    public enum ShaderPropertyType
    {
        Color,
        Vector,
        Float,
        Range,
        TexEnv
    }
}
