/*
 * Moves this object along the line between two axis transforms and pulls it in when something
 * blocks that line. Each CustomLateUpdate call first computes a target point, then moves to it.
 * The target is the standard point when nothing is hit; otherwise it is a point on the cast line
 * just short of the hit. Both axis transforms must be set, through SetAxisTransforms or the
 * inspector, before the first call.
 */
using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.CameraMoveEffects
{
    public class ObstacleMoveAlongAxis : MonoBehaviour
    {
        private const float DISTANCE_FROM_WALL = 0.95f;
        private const float SMOOTH_TIME = 0f;
        private const float FIND_CAPSULE_RADIUS = 0.3f;

        private const float RORWARD_POINT_SHIFT_FOR_OBSTACLE_FINDING = 0.5f;

        public Transform _standartPointOnAxis;
        public Transform _forwardPointOnAxis;

        [SerializeField] private LayerMask _hitMask;

        private Vector3 _acpirationPoint;
        private Vector3 _velocity = Vector3.zero;

        public void SetAxisTransforms(Transform standartPointOnAxis, Transform forwardPointOnAxis)
        {
            _standartPointOnAxis = standartPointOnAxis;
            _forwardPointOnAxis = forwardPointOnAxis;
        }

        public void CustomLateUpdate()
        {
            _acpirationPoint = FindAspirationPoint();
            MoveToAspirationPoint();
        }

        private Vector3 FindAspirationPoint()
        {
            var rayOrigin = _forwardPointOnAxis.position;
            // The cast ends half a unit in front of the standard point, along its forward axis.
            var rayEnd = _standartPointOnAxis.position + _standartPointOnAxis.forward * RORWARD_POINT_SHIFT_FOR_OBSTACLE_FINDING;
            var ray = rayEnd - rayOrigin;

            // Only layers in _hitMask are tested, and the sphere travels no farther than the
            // line's length.
            bool isHit = Physics.SphereCast(rayOrigin, FIND_CAPSULE_RADIUS, ray.normalized, out var hit, ray.magnitude, _hitMask);
            var resultPoint = _standartPointOnAxis.position;

            // Colliders tagged IgnoreCameraCollision are skipped and the standard point is kept.
            if (isHit && !hit.collider.CompareTag("IgnoreCameraCollision"))
            {
                var raySetTo = hit.point - rayOrigin;
                
                // Projects the hit onto the cast line and keeps 95% of that distance. For a 4-unit
                // line with the hit 2 units along it: 2·4/16·0.95 = 0.475, so the point is 1.9
                // units from the origin.
                resultPoint = rayOrigin + ray * (Vector3.Dot(ray, raySetTo) / Vector3.Dot(ray, ray) * DISTANCE_FROM_WALL);
            }
            
            return resultPoint;
        }

        private void MoveToAspirationPoint()
        {
            // SMOOTH_TIME is zero, so in practice the object reaches the target in the same frame.
            transform.position = Vector3.SmoothDamp(transform.position, _acpirationPoint, ref _velocity, SMOOTH_TIME);
        }
    }
}
