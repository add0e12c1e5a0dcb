/*
 * Drives the analytics layer through Dispatcher events and direct helper calls. It checks the
 * event strings left in Analytics.Buffered and Analytics.Sent, plus the wrapper's debug log lines.
 * Some tests spawn the wrapper and let ServerDataReceived and AfterHangarInit make it ready and
 * flush the buffer. Others set IsReady by hand to test the senders on their own.
 */
using System;
using System.Collections.Generic;
using DevToDev;
using Http;
using Scripts.Analytics;
using Scripts.BattleTutorial;
using UnityEngine;
using XD.Models.Quest;
using Xunit;

public class AnalyticsTests : SceneTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test. Readiness is
    /// turned off and both event lists are emptied, so nothing carries over from an earlier test.
    /// Region, profile, map and graphics values are fixed because the expected strings embed them
    /// (EU, Level 4, Silver 500, Gold 20, Desert, lowQuality).
    /// </summary>
    public AnalyticsTests()
    {
        DevToDevAnalyticsWrapper.IsReady = false;
        Analytics.Buffered.Clear();
        Analytics.Sent.Clear();
        Manager.Instance().Region = "EU";
        ProfileInfo.profileId = 123;
        ProfileInfo.Level = 4;
        ProfileInfo.Silver = 500;
        ProfileInfo.Gold = 20;
        ProfileInfo.IsPlayerVIP = false;
        ProfileInfo.currentVehicle = VehicleClass.Medium;
        GameManager.CurrentMap = GameManager.MapId.Desert;
        Settings.GraphicsLevel = EffectQualitySettings.GraphicQualities.lowQuality;
    }

    private static void AddWrapperWithLogs()
    {
        // _useDebugLogs is set on the prefab's wrapper before Instantiate. The tests that look for
        // "devtodev: SendBufferedEvents" lines in EngineHost.Logs rely on it.
        var prefab = EngineHost.CreatePrefab("Analytics");
        Inspector.Set(prefab.AddComponent<DevToDevAnalyticsWrapper>(), "_useDebugLogs", true);
        UnityEngine.Object.Instantiate(prefab);
    }

    private static void Send(EventId id, int value = 0)
    {
        // Each event carries one int in EventInfo_I. value defaults to 0 for events whose payload
        // is not read.
        Dispatcher.Send(id, new EventInfo_I(value));
    }

    [Fact]
    public void WrapperInitialisesOnServerDataAndSendsBufferedEventsAfterHangarInit()
    {
        AddWrapperWithLogs();

        Send(EventId.ServerDataReceived);
        Send(EventId.AfterHangarInit);

        // The user id is the region followed by the profile id: "EU" + 123 gives "EU123". The
        // start event reaches Sent only after AfterHangarInit, and the log line reports that one
        // buffered event was flushed.
        Assert.True(DevToDevAnalyticsWrapper.IsReady);
        Assert.Equal("EU123", Analytics.UserId);
        Assert.Equal(Application.version, Analytics.ApplicationVersion);
        Assert.Equal(new[] { "PlayerEnterInGame Region=EU Platform=" + Application.platform }, Analytics.Sent);
        Assert.Contains(EngineHost.Logs, log => log.message == "devtodev: SendBufferedEvents 1");
    }

    [Fact]
    public void HelpToolsDropEveryCallUntilReadyAndSendResourcesOnlyWhenThereAreSome()
    {
        var resources = new Dictionary<string, int> { ["Silver"] = 10 };
        // IsReady is still false from the constructor, so all five of these calls must leave
        // Buffered empty.
        DTDHelpTools.SendEvent("Early");
        DTDHelpTools.LevelUp(2, resources);
        DTDHelpTools.CurrencyAccrual(5, "Gold", AccrualType.Earned);
        DTDHelpTools.InAppPurchase("Large Pack", "Package", 3, 10, "Gold");
        DTDHelpTools.RealPayment("p1", 2, "Gold pack", "USD");
        Assert.Empty(Analytics.Buffered);

        DevToDevAnalyticsWrapper.IsReady = true;
        DTDHelpTools.LevelUp(3, resources);
        // An empty resource dictionary and an omitted one both give a bare "LevelUp N" with no
        // resource pairs.
        DTDHelpTools.LevelUp(4, new Dictionary<string, int>());
        DTDHelpTools.LevelUp(5);
        Assert.Equal(new[] { "LevelUp 3 Silver=10", "LevelUp 4", "LevelUp 5" }, Analytics.Buffered);
    }

    [Fact]
    public void ShortSenderBuildsEachEventFromTheProfile()
    {
        DevToDevAnalyticsWrapper.IsReady = true;

        DTDShortSender.LevelUp();
        DTDShortSender.CurrencyEarned(CurrencyType.Silver, 100);
        DTDShortSender.CurrencyPurchased(CurrencyType.Gold, 7);
        DTDShortSender.GoToBattle(GameManager.MapId.City);
        DTDShortSender.BegginerStep(BegginerStep.Move);
        DTDShortSender.UserOpenPage(PageOrDirectoryName.Shop);
        DTDShortSender.UserSawNewQuest(QuestAction.WinBattle);
        DTDShortSender.RewardForQuestReceived(QuestAction.KillEnemies, 2);
        // VIP is switched on only before the last call, so the quest reward line reads NotVip and
        // the streak line reads Vip.
        ProfileInfo.IsPlayerVIP = true;
        DTDShortSender.RewardForQuestStreakReceived();

        // Level 4, Silver=500 and Gold=20 come from the constructor's profile. VehicleId=2 is how
        // VehicleClass.Medium is reported, and QuestsLeft=2 is the count passed to
        // RewardForQuestReceived.
        Assert.Equal(new[]
        {
            "LevelUp 4 Silver=500 Gold=20",
            "CurrencyAccrual 100 Silver Earned",
            "CurrencyAccrual 7 Gold Purchased",
            "GoToBattle Map=City VehicleId=2 PlayerLvl=4",
            "BegginerStep Step=Move",
            "UserOpenPage PageName=Shop",
            "UserSawNewQuest Action=WinBattle PlayerLvl=4",
            "RewardForQuestReceived Action=KillEnemies PlayerLvl=4 VipStatus=NotVip QuestsLeft=2",
            "RewardForQuestStreakReceived PlayerLvl=4 VipStatus=Vip"
        }, Analytics.Buffered);
    }

    [Fact]
    public void DispatcherReportsTheCamouflageTutorialAndEachBattleLesson()
    {
        DevToDevAnalyticsWrapper.IsReady = true;
        new GameObject("Analytics").AddComponent<DevToDevDispatcher>();

        // Every value of both enums is sent, but only six steps are expected, starting with
        // PatternBuy. So every other tutorial value must produce no event.
        foreach (int tutorial in Enum.GetValues(typeof(Tutorials)))
        {
            Send(EventId.TutorialIndexChanged, tutorial);
        }

        foreach (int lesson in Enum.GetValues(typeof(BattleTutorial.BattleLessons)))
        {
            Send(EventId.BattleLessonAccomplished, lesson);
        }

        // Stripping the "BegginerStep Step=" prefix leaves bare step names. A buffered event of
        // any other kind would keep its full text and fail the comparison.
        Assert.Equal(new[] { "PatternBuy", "Move", "Rotation", "Bonus", "Shoot", "EnemyKill" },
            Analytics.Buffered.ConvertAll(e => e.Replace("BegginerStep Step=", "")));
    }

    [Fact]
    public void StartEventGoesOutOnceHoweverOftenServerDataComes()
    {
        AddWrapperWithLogs();

        Send(EventId.ServerDataReceived);
        // The second ServerDataReceived still updates the user id to "US123", but the start event
        // is not queued again and keeps Region=EU. No AfterHangarInit follows, so the event stays
        // in Buffered.
        Manager.Instance().Region = "US";
        Send(EventId.ServerDataReceived);

        Assert.Equal("US123", Analytics.UserId);
        Assert.Equal(new[] { "PlayerEnterInGame Region=EU Platform=" + Application.platform }, Analytics.Buffered);
    }

    [Fact]
    public void HangarInitBeforeServerDataSendsNothing()
    {
        AddWrapperWithLogs();

        // Without an earlier ServerDataReceived the wrapper is not ready, so the hangar event must
        // not flush anything.
        Send(EventId.AfterHangarInit);

        Assert.DoesNotContain(EngineHost.Logs, log => log.message.StartsWith("devtodev: SendBufferedEvents"));
    }

    [Fact]
    public void FpsStatRaisesValuesUnderOneAndRoundsUp()
    {
        DevToDevAnalyticsWrapper.IsReady = true;

        // 29.2 is rounded up to Average=30 and -3 is raised to Minimal=1. Map and GraphicsLevel
        // come from the constructor.
        DTDShortSender.FpsStat(29.2, -3);

        Assert.Equal(new[] { "FpsStat Average=30 Minimal=1 Map=Desert ClientRole=Master GraphicsLevel=lowQuality" }, Analytics.Buffered);
    }
}
