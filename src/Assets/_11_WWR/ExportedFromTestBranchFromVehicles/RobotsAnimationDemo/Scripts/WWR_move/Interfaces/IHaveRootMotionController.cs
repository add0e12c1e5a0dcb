/*
 * Lets callers reach an object's RootMotionController, which turns root motion on only for robots
 * this client owns.
 */
using Battle.VehicleControllers.VehiclesComponents;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.WWR_move.Interfaces
{
    public interface IHaveRootMotionController
    {
        RootMotionController GetRootMotionController();
    }
}
