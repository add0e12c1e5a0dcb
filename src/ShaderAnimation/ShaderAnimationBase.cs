/*
 * Groups shader-driven effects under PlayableEffectBase. Its extension starts every element of an
 * array in order.
 */
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.EffectsController;
using UnityEngine;

namespace ShaderAnimation
{
    public abstract class ShaderAnimationBase : PlayableEffectBase
    {
        
    }

    public static class ShaderAnimationExtension
    {
        public static void PlayEffect(this ShaderAnimationBase[] shaderAnimationBases)
        {
            foreach (var shaderAnimationBase in shaderAnimationBases)
            {
                shaderAnimationBase.PlayEffect();
            }
        }
    }
}
