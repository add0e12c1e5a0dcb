/// <summary>
/// The steps of a new player's first session that analytics reports.
/// </summary>
public enum BegginerStep
{
    Move,
    Rotation,
    Bonus,
    Shoot,
    EnemyKill,
    PatternBuy
}
