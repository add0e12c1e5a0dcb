/// <summary>
/// Which game this build is.
/// </summary>
public static class GameData
{
    public static Game CurrentGame = Game.Robots;

    public static bool IsGame(Game game)
    {
        return CurrentGame == game;
    }
}
