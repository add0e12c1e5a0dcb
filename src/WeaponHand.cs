/// <summary>
/// Where a robot's weapon sits; sent over the network as an int.
/// </summary>
public enum WeaponHand
{
    None,
    Default,
    Head,
    Left,
    Right
}
