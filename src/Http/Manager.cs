namespace Http
{
    /// <summary>
    /// The game's link to its server; holds what the server told about the player's connection.
    /// </summary>
    public class Manager
    {
        private static readonly Manager _instance = new Manager();

        public static Manager Instance()
        {
            return _instance;
        }

        /// <summary>The server region the player is on, e.g. "EU".</summary>
        public string Region { get; set; }
    }
}
