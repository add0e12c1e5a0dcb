namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.CameraMoveEffects
{
    /// <summary>
    /// Battle-wide tuning shared by the camera movers.
    /// </summary>
    public class BattleSettings
    {
        public static BattleSettings Instance { get; } = new BattleSettings();

        /// <summary> Scales every camera shift; 1 leaves them as the movers compute them. </summary>
        public float CoeffForBattleCameraShifts = 1f;
    }
}
