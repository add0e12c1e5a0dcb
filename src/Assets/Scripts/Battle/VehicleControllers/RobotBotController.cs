using System.Threading.Tasks;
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

        /// <summary>
        /// Once its owner is known, a bot that this client drives moves by root motion.
        /// </summary>
        public override async Task OnPhotonInstantiate(PhotonMessageInfo info)
        {
            await base.OnPhotonInstantiate(info);
            UpdateAnimatorRootMotion();
        }
    }
}
