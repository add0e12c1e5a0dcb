using Battle.VehicleControllers;

namespace Assets.Scripts.Battle.VehicleControllers
{
    /// <summary>
    /// A robot that a bot drives; RobotController.FillBotFields gives it a robot's setup.
    /// </summary>
    public class RobotBotController : RobotController
    {
        public override bool IsBot
        {
            get { return true; }
        }
    }
}
