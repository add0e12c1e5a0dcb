using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Effects made from prefabs and used again: an instance whose effect has finished is taken
/// before a new one is made.
/// </summary>
public static class EffectPoolDispatcher
{
    private static readonly Dictionary<GameObject, List<GameObject>> _pools = new Dictionary<GameObject, List<GameObject>>();

    /// <summary>
    /// Places an effect of the prefab and plays it; with setParent it follows the parent,
    /// keeping its own world scale when worldPositionStays. No prefab (a bot's setup has no shot effect) shows nothing.
    /// </summary>
    public static GameObject GetFromPool(GameObject prefab, Vector3 position, Quaternion rotation, bool setParent = false, Transform parent = null, bool worldPositionStays = false)
    {
        if (prefab == null)
        {
            return null;
        }

        if (!_pools.TryGetValue(prefab, out var pool))
        {
            pool = new List<GameObject>();
            _pools[prefab] = pool;
        }

        // Instances go with the scene they were made in.
        pool.RemoveAll(instance => instance == null);
        GameObject effect = pool.Find(IsFinished);
        if (effect == null)
        {
            effect = Object.Instantiate(prefab);
            pool.Add(effect);
        }

        effect.SetActive(true);
        effect.transform.SetParent(setParent ? parent : null, worldPositionStays);
        effect.transform.position = position;
        effect.transform.rotation = rotation;

        var particles = effect.GetComponent<ParticleSystem>();
        if (particles != null)
        {
            particles.Play();
        }

        return effect;
    }

    private static bool IsFinished(GameObject instance)
    {
        var particles = instance.GetComponent<ParticleSystem>();
        return !instance.activeSelf || (particles != null && !particles.isPlaying);
    }
}
