using System;
using UnityEngine;

/// <summary>
/// Plays the host: builds a scene of the game's scripts, runs it and prints what they did.
/// </summary>
public static class Program
{
    public static void Main()
    {
        EffectsScene.Build();
        EngineHost.RunSeconds(3f);
        EffectsScene.Report();
    }
}
