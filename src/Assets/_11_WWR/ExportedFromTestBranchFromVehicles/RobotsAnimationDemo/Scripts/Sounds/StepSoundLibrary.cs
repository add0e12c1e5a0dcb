/*
 * An asset, made from the editor's asset menu, that holds step clips for each robot class. A
 * lookup picks the array for the class and returns one clip from it through GetRandomItem.
 */
using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.Sounds
{
    /// <summary>
    /// Step sounds for each robot class; each step plays one of its class's clips at random.
    /// </summary>
    [CreateAssetMenu(
    menuName = "XD/Librarys/StepSoundLibrary",
    fileName = "StepSoundLibrary"
    )]
    public class StepSoundLibrary : ScriptableObject
    {
        [SerializeField] private AudioClip[] _smallSteps;
        [SerializeField] private AudioClip[] _mediumSteps;
        [SerializeField] private AudioClip[] _bigSteps;
        [SerializeField] private AudioClip[] _fighterSteps;

        /// <summary>
        /// Null for a class without clips, including None.
        /// </summary>
        public AudioClip GetClipForPlayingByVehicleClass(VehicleClass vehClass)
        {
            AudioClip[] clips;

            switch (vehClass)
            {
                case VehicleClass.Small:
                    clips = _smallSteps;
                    break;

                case VehicleClass.Medium:
                    clips = _mediumSteps;
                    break;

                case VehicleClass.Big:
                    clips = _bigSteps;
                    break;

                case VehicleClass.Fighter:
                    clips = _fighterSteps;
                    break;

                // None and any other class outside the four return null before any array is
                // checked.
                default:
                    return null;
            }

            // A class whose array was never filled gives null in place of a clip. In the robot
            // effects scene, only _smallSteps is filled.
            if (clips == null || clips.Length == 0)
            {
                return null;
            }

            // The length check above keeps GetRandomItem from ever being called on an empty array.
            return clips.GetRandomItem();
        }
    }
}
