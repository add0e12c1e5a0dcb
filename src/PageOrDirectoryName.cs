/// <summary>
/// The menu pages a player can open.
/// </summary>
public enum PageOrDirectoryName
{
    Hangar,
    Shop,
    Quests
}
