namespace XD.Models.Quest
{
    /// <summary>
    /// What a quest asks the player to do.
    /// </summary>
    public enum QuestAction
    {
        WinBattle,
        KillEnemies,
        PickUpBonuses
    }
}
