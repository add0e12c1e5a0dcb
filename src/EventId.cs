/// <summary>
/// Ids of Dispatcher events; Send casts them to a byte for the network.
/// </summary>
public enum EventId
{
    TankJoinedBattle,
    MainTankAppeared,
    TankHealthChanged,
    TankTakesDamage,
    TankShotMissed,
    TankKilled,
    StartBurstFireWithPositionAndWeaponId,
    ServerDataReceived,
    AfterHangarInit,
    TutorialIndexChanged,
    BattleLessonAccomplished
}
