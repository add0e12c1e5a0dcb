/*
 * A ScriptableObject asset that finds a robot's speed entry by its id.
 */
using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.WWR_move
{
    /// <summary>
    /// The walk speeds of every robot, by robot id.
    /// </summary>
    public class RobotsSpeedTable : ScriptableObject
    {
        [SerializeField] private RobotSpeedContainer[] _speeds;

        public RobotSpeedContainer GetRobotSpeedData(int id)
        {
            // The entries are searched in order, so with duplicate ids the first one wins.
            foreach (RobotSpeedContainer speed in _speeds)
            {
                if (speed.RobotId == id)
                    return speed;
            }

            // An unknown id logs an error and returns null, so callers must handle null.
            Debug.LogError(string.Format("No speed data for robot {0}", id));
            return null;
        }
    }
}
