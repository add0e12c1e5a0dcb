using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.LogicHierarchy.Synchronisation
{
    /// <summary>
    /// Puts its object on the target's position when asked; the rotation is left as it is.
    /// </summary>
    public class PositionSynchroniser : MonoBehaviour, IPositionSynchroniser
    {
        [SerializeField] private Transform _target;

        public void SetTarget(Transform target)
        {
            _target = target;
        }

        public void Synchronise()
        {
            transform.position = _target.position;
        }
    }
}
