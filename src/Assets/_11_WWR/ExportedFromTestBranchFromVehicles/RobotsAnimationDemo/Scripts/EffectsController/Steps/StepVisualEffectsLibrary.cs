/*
 * Supplies step effect objects by current map and vehicle class. FindEffectsForMap must run first:
 * it copies the entry for GameManager.CurrentMap into private fields, and both getters read only
 * those fields. The cache persists between calls, so a map switch needs another FindEffectsForMap
 * call before the getters reflect it.
 */
using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.EffectsController.Steps
{
    [CreateAssetMenu(
    menuName = "XD/Librarys/StepVisualEffectsLibrary",
    fileName = "StepVisualEffectsLibrary"
    )]
    public class StepVisualEffectsLibrary : ScriptableObject
    {
        [SerializeField] private StepVisualEffectsContainerForSpecialMap[] _specialSptepEffectsForMaps;

        /// <summary>
        /// Map of the last copied entry. It is checked first so repeated calls for the same map
        /// skip the search.
        /// </summary>
        private GameManager.MapId _foundEffectMap;
        
        private GameObject _smallStep;
        private GameObject _smallAfterStep;
        
        private GameObject _mediumStep;
        private GameObject _mediumAfterStep;

        private GameObject _bigStep;
        private GameObject _bigAfterStep;
        
        private GameObject _fighterStep;
        private GameObject _fighterAfterStep;

        public bool FindEffectsForMap()
        {
            var activeMap = GameManager.CurrentMap;
            
            if (_foundEffectMap == activeMap)
            {
                return true;
            }
            
            // The first entry with a matching map wins, and later duplicates are ignored.
            foreach (var container in _specialSptepEffectsForMaps)
            {
                if (container.Map == activeMap)
                {
                    _smallStep = container.SmallStep;
                    _smallAfterStep = container.SmallAfterStep;
                        
                    _mediumStep = container.MediumStep;
                    _mediumAfterStep = container.MediumAfterStep;
                        
                    _bigStep = container.BigStep;
                    _bigAfterStep = container.BigAfterStep;
                        
                    _fighterStep = container.FighterStep;
                    _fighterAfterStep = container.FighterAfterStep;

                    _foundEffectMap = activeMap;
                    return true;
                }
            }

            // No entry matched. The cached objects are left as they were, so objects from an
            // earlier map, or nulls, remain.
            return false;
        }

        
        
        /// <summary>
        /// Returns the cached step object for the class. It returns null for classes not listed, or
        /// when that slot is empty.
        /// </summary>
        public GameObject GetStepEffectForType(VehicleClass vehClass)
        {
            switch (vehClass)
            {
                case VehicleClass.Small:
                    return _smallStep;

                case VehicleClass.Medium:
                    return _mediumStep;

                case VehicleClass.Big:
                    return _bigStep;

                case VehicleClass.Fighter:
                    return _fighterStep;

                default:
                    return null;
            }
        }
        
        /// <summary>
        /// Same mapping as the step getter, but for the after-step objects.
        /// </summary>
        public GameObject GetAfterStepEffectForType(VehicleClass vehClass) 
        {
            switch (vehClass)
            {
                case VehicleClass.Small:
                    return _smallAfterStep;

                case VehicleClass.Medium:
                    return _mediumAfterStep;

                case VehicleClass.Big:
                    return _bigAfterStep;

                case VehicleClass.Fighter:
                    return _fighterAfterStep;

                default:
                    return null;
            }
        }
    }
}
