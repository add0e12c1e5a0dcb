using System;
using UnityEngine;

// Plays the host: builds one scene of the game's scripts, runs it and prints what they did.
// Each part of the scene is one Build call that gives back how to report on it.
public static class Program
{
    public static void Main()
    {
        Action report = null;
        report += EffectsScene.Build();

        for (int second = 1; second <= 3; second++)
        {
            EngineHost.RunSeconds(1f);
            Console.WriteLine($"-- {second} s");
            report();
        }

        AnalyticsScene.Run();
        RobotScene.Run();
    }
}
