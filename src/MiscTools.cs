/*
 * Helpers: a layer-in-mask bit test (layer 3 tests bit value 8) and picking a random list item.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MiscTools
{
    public static bool CheckIfLayerInMask(LayerMask mask, int layer)
    {
        return (mask.value & (1 << layer)) != 0;
    }

    public static T GetRandomItem<T>(this IList<T> items)
    {
        return items[Random.Range(0, items.Count)];
    }
}
