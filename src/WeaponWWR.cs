using System;

/// <summary>
/// A robot's weapon as its animator sees it: where it is held and what kind it is.
/// </summary>
[Serializable]
public struct WeaponWWR
{
    public WeaponHand hand;
    public UsualWeaponTypes type;
}
