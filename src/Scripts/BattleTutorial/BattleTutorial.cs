namespace Scripts.BattleTutorial
{
    public class BattleTutorial
    {
        /// <summary>
        /// The lessons of the battle tutorial, in the order they are given.
        /// </summary>
        public enum BattleLessons
        {
            move,
            turret,
            pickUpBonus,
            fire,
            killEnemies
        }
    }
}
