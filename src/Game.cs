/// <summary>
/// The games that share these scripts.
/// </summary>
public enum Game
{
    IronTanks,
    Robots
}
