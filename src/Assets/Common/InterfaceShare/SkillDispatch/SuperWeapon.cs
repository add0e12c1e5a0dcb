namespace Assets.Common.InterfaceShare.SkillDispatch
{
    /// <summary>
    /// A battle item that fires from the vehicle's own super weapon point.
    /// </summary>
    public class SuperWeapon : BattleItem
    {
    }
}
