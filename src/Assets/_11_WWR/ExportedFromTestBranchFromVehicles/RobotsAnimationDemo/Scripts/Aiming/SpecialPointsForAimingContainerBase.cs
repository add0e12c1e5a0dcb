/*
 * Abstract component base in which Points yields null and GetPointsForRangeToTarget returns an
 * empty array for any range, unless a subclass overrides them.
 */
namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.Aiming
{
    public abstract class SpecialPointsForAimingContainerBase : UnityEngine.MonoBehaviour
    {
        public virtual UnityEngine.Transform[] Points { get; }

        public virtual UnityEngine.Transform[] GetPointsForRangeToTarget(float range) => new UnityEngine.Transform[] { };
    }
}
