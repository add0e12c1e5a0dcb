using System;
using UnityEngine;

/// <summary>
/// The effects of issue 2: rain and scan on the main camera, a shield, a shot, a roof over the rain.
/// </summary>
public static class EffectsScene
{
    public static void Build()
    {
    }

    public static void Report()
    {
    }
}
