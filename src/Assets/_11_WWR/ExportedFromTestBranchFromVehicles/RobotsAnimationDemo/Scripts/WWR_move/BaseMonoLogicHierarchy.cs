using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.WWR_move
{
    /// <summary>
    /// The robot's logic part (camera roots and the like). In free rotation it keeps its world rotation
    /// while the robot's body turns under it; a rotation set on it from outside is kept.
    /// </summary>
    public class BaseMonoLogicHierarchy : MonoBehaviour
    {
        private bool _isFreeRotation;
        private Quaternion _lastRotation;
        private Quaternion _lastLocalRotation;

        public void GoToFreeRotation()
        {
            _isFreeRotation = true;
            _lastRotation = transform.rotation;
            _lastLocalRotation = transform.localRotation;
        }

        private void LateUpdate()
        {
            if (!_isFreeRotation)
                return;

            // Unchanged local rotation: only the parent turned, so turn back to where it looked.
            if (transform.localRotation == _lastLocalRotation)
                transform.rotation = _lastRotation;

            _lastRotation = transform.rotation;
            _lastLocalRotation = transform.localRotation;
        }
    }
}
