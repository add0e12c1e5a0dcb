/// <summary>
/// The tutorials a new player is taken through.
/// </summary>
public enum Tutorials
{
    enterName,
    battleTutorial,
    goToBattle,
    buyCamouflage
}
