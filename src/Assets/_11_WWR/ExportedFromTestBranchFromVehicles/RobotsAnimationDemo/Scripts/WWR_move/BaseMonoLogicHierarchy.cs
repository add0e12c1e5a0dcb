using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.WWR_move
{
    /// <summary>
    /// The robot's logic part (camera roots and the like). In free rotation it leaves the robot's hierarchy:
    /// it still goes where the robot goes, but does not turn with it, so a rotation set on it stays.
    /// </summary>
    public class BaseMonoLogicHierarchy : MonoBehaviour
    {
        private Transform _robot;
        private Vector3 _localPosition;

        public void GoToFreeRotation()
        {
            _robot = transform.parent;
            _localPosition = transform.localPosition;
            transform.SetParent(null, true);
        }

        private void LateUpdate()
        {
            if (_robot == null)
                return;

            transform.position = _robot.TransformPoint(_localPosition);
        }
    }
}
