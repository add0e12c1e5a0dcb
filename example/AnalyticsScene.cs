using System;
using DevToDev;
using Http;
using Scripts.Analytics;
using Scripts.BattleTutorial;
using UnityEngine;

/// <summary>
/// The analytics objects in a scene: the player's data comes from the server, a tutorial step and a
/// battle lesson are reported, and the hangar's start sends what devtodev kept.
/// </summary>
public static class AnalyticsScene
{
    public static void Run()
    {
        var analytics = new GameObject("Analytics");
        analytics.AddComponent<DevToDevAnalyticsWrapper>();
        analytics.AddComponent<DevToDevDispatcher>();

        // The server's data arrives.
        Manager.Instance().Region = "EU";
        ProfileInfo.profileId = 1001;
        Dispatcher.Send(EventId.ServerDataReceived, new EventInfo());

        Dispatcher.Send(EventId.TutorialIndexChanged, new EventInfo_I((int)Tutorials.buyCamouflage));
        Dispatcher.Send(EventId.BattleLessonAccomplished, new EventInfo_I((int)BattleTutorial.BattleLessons.fire));
        Dispatcher.Send(EventId.AfterHangarInit, new EventInfo());

        Console.WriteLine("devtodev user " + Analytics.UserId + " got:");
        foreach (var sent in Analytics.Sent)
        {
            Console.WriteLine("  " + sent);
        }
    }
}
