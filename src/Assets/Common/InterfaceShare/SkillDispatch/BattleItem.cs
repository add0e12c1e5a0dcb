namespace Assets.Common.InterfaceShare.SkillDispatch
{
    /// <summary>
    /// Something a vehicle uses in battle.
    /// </summary>
    public class BattleItem
    {
    }
}
