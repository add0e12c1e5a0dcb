/*
 * One serializable entry per map. It pairs a map id with step and after-step effect objects for
 * four vehicle classes, and StepVisualEffectsLibrary copies a matching entry into its cache.
 */
using System;
using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.EffectsController.Steps
{
    [Serializable]
    public class StepVisualEffectsContainerForSpecialMap
    {
        public GameManager.MapId Map;

        [Space(45)]
        public GameObject SmallStep;
        public GameObject SmallAfterStep;
        
        [Space(15)]
        public GameObject MediumStep;
        public GameObject MediumAfterStep;
        
        [Space(15)]
        public GameObject BigStep;
        public GameObject BigAfterStep;
        
        [Space(15)]
        public GameObject FighterStep;
        public GameObject FighterAfterStep;
    }
}
