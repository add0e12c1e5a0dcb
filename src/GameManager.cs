public class GameManager
{
    public enum MapId
    {
        // The default: no map is loaded.
        Undefined,
        Desert,
        City,
        Snow
    }

    public static MapId CurrentMap { get; set; }
}
