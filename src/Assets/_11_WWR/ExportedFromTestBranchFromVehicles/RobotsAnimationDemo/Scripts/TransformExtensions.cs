using System.Collections.Generic;
using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Every transform below this one, at any depth, with that name; this one is not included.
        /// </summary>
        public static List<Transform> FindChildsInHierarchy(this Transform transform, string name)
        {
            var found = new List<Transform>();

            foreach (Transform child in transform)
            {
                if (child.name == name)
                {
                    found.Add(child);
                }

                found.AddRange(child.FindChildsInHierarchy(name));
            }

            return found;
        }
    }
}
