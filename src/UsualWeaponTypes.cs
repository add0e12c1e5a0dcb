/// <summary>
/// Kinds of robot weapons; the kind decides the fire animation.
/// </summary>
public enum UsualWeaponTypes
{
    None,
    Machinegun,
    Cannon
}
