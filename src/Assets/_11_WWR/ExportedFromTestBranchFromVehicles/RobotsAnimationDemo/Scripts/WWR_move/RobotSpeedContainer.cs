using System;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.WWR_move
{
    /// <summary>
    /// How fast one robot's walk animation goes, and the borders its play speed is kept in.
    /// </summary>
    [Serializable]
    public class RobotSpeedContainer
    {
        public int RobotId;

        /// <summary>
        /// Meters per second the walk animation covers at play speed 1.
        /// </summary>
        public float AnimationMetersPerSecond = 1;

        public float MinAnimationSpeed = 0.5f;
        public float MaxAnimationSpeed = 2;
    }
}
