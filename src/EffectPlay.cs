/*
 * Calls Play every frame on the nearest ParticleSystem in this object or its parents.
 */
using UnityEngine;

public class EffectPlay : MonoBehaviour
{
    public EffectPlay()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
        this.gameObject.GetComponentInParent<ParticleSystem>().Play();
    }
}
