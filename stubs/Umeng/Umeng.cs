// Stand-in for the Umeng analytics SDK (namespace Umeng): fire-and-forget calls, each printed.
using UnityEngine.StandIn;

namespace Umeng
{
    /// <summary>
    /// Each call here only prints its arguments, while the Umeng SDK sends them to its analytics
    /// service.
    /// </summary>
    public class Analytics
    {
        static void Print(string call) => Engine.Print("[umeng] " + call);
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) => Print("StartWithAppKeyAndChannelId(" + appKey + ", " + channelId + ")");
        public static void SetLogEnabled(bool value) => Print("SetLogEnabled(" + value + ")");
        public static void Event(string eventId, string label) => Print("Event(" + eventId + ", " + label + ")");
    }

    public class GA : Analytics
    {
        static void Print(string call) => Engine.Print("[umeng] GA." + call);
        public static void SetUserLevel(int level) => Print("SetUserLevel(" + level + ")");
        public static void StartLevel(string level) => Print("StartLevel(" + level + ")");
        public static void FinishLevel(string level) => Print("FinishLevel(" + level + ")");
    }
}
