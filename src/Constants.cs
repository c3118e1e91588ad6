namespace CrazyWizard
{
    /// <summary>
    /// The game keeps its state as a plain int; these are the values Game1's Draw tells apart.
    /// </summary>
    static class Constants
    {
        internal static class gameState
        {
            internal const int playing = 0, menu = 1, playerDeath = 2, transition = 3, newLevel = 4, preBoss = 5, dragonTale = 6;
        }
    }
}
