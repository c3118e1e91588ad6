namespace CrazyWizard
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (ScreenManager game = new ScreenManager())
            {
                game.Run();
            }
        }
    }
#endif
}
