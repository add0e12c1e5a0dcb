namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.AnimationEvents
{
    /// <summary>
    /// Plays a step effect unless a call came too short a time before.
    /// </summary>
    public interface IEffectPlayerWithCallingCd
    {
        /// <summary>
        /// True when the effect was played.
        /// </summary>
        bool PlayStepEffect();
    }
}
