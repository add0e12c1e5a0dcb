/*
 * Maps a Direct value to the transform's matching axis in world space, for code that takes the
 * axis as a setting.
 */
using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.CameraMoveEffects
{
    public static class TransformAndDirectionFunctions
    {
        public enum Direct
        {
            forward,
            up,
            right
        }

        /// <summary>
        /// The transform's own axis in world space for the given direction.
        /// </summary>
        public static Vector3 GetCustomDirectForTransform(Transform transform, Direct direct)
        {
            switch (direct)
            {
                case Direct.up:
                    return transform.up;

                case Direct.right:
                    return transform.right;

                // Forward and any undefined value cast to Direct both land here.
                default:
                    return transform.forward;
            }
        }
    }
}
