// A plain stand-in for the Unity engine, which these machines don't have and which is not
// rebuilt. It holds only the engine's members that src/ConsoleLog.cs calls. The host (the
// example, a test) sets the Application values, as a Unity player or editor would.
namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor { get; set; } = false;
        public static string dataPath { get; set; } = System.Environment.CurrentDirectory + "/Game_Data";
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";
    }


    public static class Time
    {
        // One clock, started once, when Time is first used, which stands for the program's start:
        // the logger works out the run's start moment from it.
        private static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        public static float realtimeSinceStartup
        {
            get { return (float)clock.Elapsed.TotalSeconds; }
        }
    }


    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }


        public static void LogWarning(object message)
        {
            System.Console.WriteLine("[Warning] " + message);
        }


        public static void LogError(object message)
        {
            System.Console.WriteLine("[Error] " + message);
        }
    }
}
