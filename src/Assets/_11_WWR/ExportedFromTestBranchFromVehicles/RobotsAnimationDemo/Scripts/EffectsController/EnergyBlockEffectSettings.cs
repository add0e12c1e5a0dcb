/*
 * Tuning asset for EnergyBlockEffctController. It sets the material float to drive and the damage
 * thresholds that choose low, middle or high intensity. It also sets the fade rate, the smoothing
 * time and the multipliers applied for one, two or three blue blocks.
 */
using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.EffectsController
{
    public class EnergyBlockEffectSettings : ScriptableObject
    {
        public string ParamName = "_RimMult";

        /// <summary>
        /// Thresholds are fractions of max armor lost between two health events, so 0.1 means 10%.
        /// A drop below the first threshold adds the low value, a drop below the second sets the
        /// middle value, and a larger drop sets the high value.
        /// </summary>
        public float FirstBoundaryDamagePercent = 0.1f;
        public float SecondBoundaryDamagePercent = 0.25f;

        [Header("При получении небольшого урона (< 10%)")]
        public float ParamLowFrame = 0.3f;
        
        [Header("При получении урона (10% - 25%)")]
        public float ParamMiddleFrame = 0.5f;

        [Header("Максимальная интенсивность")]
        public float ParamHiFrame = 0.8f;
        
        [Header("Скорость угасания")]
        public float ParamExtinctionForSecond = 0.5f;
        [Header("Время перехода в нужное состояние")]
        public float ParamChangingTime = 0.2f;

        [Header("Коэффициенты при разном кол-ве блоков")]
        [Tooltip("Коэффиуиенты НЕ влияют на скоростьугасания и время перехода в нужное состояние")]
        public float OneBlockCoeff = 0.75f;
        public float TwoBlocksCoeff = 0.85f;
        public float ThreeBlocksCoeff = 1;
    }
}
