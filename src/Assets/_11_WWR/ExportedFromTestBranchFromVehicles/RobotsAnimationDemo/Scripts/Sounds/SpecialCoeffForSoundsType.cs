namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.Sounds
{
    /// <summary>
    /// Volume factors of particular sounds.
    /// </summary>
    public static class SpecialCoeffForSoundsType
    {
        public static class HardCodeVolumeCoeffs
        {
            public const float PREDEATH_VOLUME_COEFF = 0.8f;
        }
    }
}
