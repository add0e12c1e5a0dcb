using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.LogicHierarchy.Synchronisation
{
    public interface IPositionSynchroniser
    {
        void SetTarget(Transform target);

        /// <summary> Moves the object to where its target is now. </summary>
        void Synchronise();
    }
}
