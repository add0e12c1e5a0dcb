using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.Aiming
{
    /// <summary>
    /// What a vehicle aims at, and whether each of its hands can shoot it.
    /// </summary>
    public class AimingController
    {
        private readonly VehicleController _owner;

        public AimingController(VehicleController owner)
        {
            _owner = owner;
        }

        public VehicleController Target { get; set; }

        /// <summary>
        /// The aimed point in the target's local space (zero: the target's origin).
        /// </summary>
        public Vector3 HitInTargetPosition { get; set; }

        public bool IsRightHandSeeTarget
        {
            get { return IsSeeTarget(_owner.WeaponInRightHandShotPoint); }
        }

        public bool IsLeftHendSeeTarget
        {
            get { return IsSeeTarget(_owner.WeaponInLeftHandShotPoint); }
        }

        /// <summary>
        /// The shot point sees the target when nothing but the target stands on the line to the aimed point.
        /// </summary>
        private bool IsSeeTarget(Transform shotPoint)
        {
            if (Target == null)
                return false;

            RaycastHit hit;
            Vector3 aimPoint = Target.transform.TransformPoint(HitInTargetPosition);
            return !Physics.Linecast(shotPoint.position, aimPoint, out hit) || hit.collider.transform.IsChildOf(Target.transform);
        }
    }
}
