/*
 * Drives the camera shift components and the obstacle mover from one LateUpdate. They therefore
 * run after the frame's Update calls and in a fixed order: every velocity-based shift first, then
 * the obstacle move.
 */
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.CameraMoveEffects;
using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.CameraMoveEffects
{
    public class CameraMoversLateUpdateCaller : MonoBehaviour
    {
        [SerializeField]
        private MonoTransformShiftBasedOnTargetTransformAndVelocity[] _shiftsBasedOnVelocity;

        [SerializeField]
        private ObstacleMoveAlongAxis _obstacleMove;


        private void LateUpdate()
        {
            for (int i = 0; i < _shiftsBasedOnVelocity.Length; i++)
            {
                _shiftsBasedOnVelocity[i].CustomLateUpdate();
            }

            // Must be assigned in the inspector, as must every array element; a missing one throws
            // every frame.
            _obstacleMove.CustomLateUpdate();
        }
    }
}
