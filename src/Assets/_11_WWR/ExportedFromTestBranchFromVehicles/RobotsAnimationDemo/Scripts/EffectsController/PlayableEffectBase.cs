/*
 * Base for effects that start through PlayEffect. IsInProgress reports true unless overridden.
 */
using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.EffectsController
{
    public abstract class PlayableEffectBase : MonoBehaviour
    {
	    public virtual bool IsInProgress => true;
    	public abstract void PlayEffect();
    }
}
