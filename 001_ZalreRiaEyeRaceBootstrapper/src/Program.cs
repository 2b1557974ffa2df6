namespace ZalreRia.EyeRace.Bootstrapper
{
    using System;

    /// <summary>
    /// Entry point: the App builds and shows its window in its constructor, Run starts the dispatcher.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            new App().Run();
        }
    }
}
