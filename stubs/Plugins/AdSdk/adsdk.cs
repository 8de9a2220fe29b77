// Stand-in for an offline ads plugin: init only records its arguments.
namespace ir.myteam.plugin
{
    public static class adsdk
    {
        public static string AppId { get; private set; }
        public static bool TestMode { get; private set; }
        public static bool EnableLog { get; private set; }
        public static bool Initialized { get; private set; }

        public static void init(string appId, bool testMode, bool enableLog)
        {
            AppId = appId;
            TestMode = testMode;
            EnableLog = enableLog;
            Initialized = true;
        }
    }
}
