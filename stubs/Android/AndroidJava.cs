// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and the Java activity
// behind it. The activity's Buy and CheckAuth answer unpaid: after the call it sends PayFail(id) to the
// GameObject named "AndroidSDKManager", as the Java side's UnitySendMessage would, on the next frame.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public virtual void Call(string methodName, params object[] args) => Engine.Print("[android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidActivity();
            return default(T);
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>The game's activity. Purchase answers come from <see cref="Answer"/>, which says unpaid.</summary>
    public class AndroidActivity : AndroidJavaObject
    {
        public const string Unpaid = "PayFail";
        /// <summary>The payment side's answer to Buy or CheckAuth (method, id): the name of the callback sent back. Only tests replace it.</summary>
        public static Func<string, string, string> Answer = (method, id) => Unpaid;
        static AndroidActivity() { Engine.ResetHooks.Add(() => Answer = (method, id) => Unpaid); }

        public AndroidActivity() : base("com.unity3d.player.UnityPlayerActivity") { }

        public override void Call(string methodName, params object[] args)
        {
            base.Call(methodName, args);
            if (methodName != "Buy" && methodName != "CheckAuth") return;
            string id = args.Length > 0 ? args[0]?.ToString() : "";
            string reply = Answer(methodName, id);
            Engine.Post(() =>
            {
                var receiver = Engine.Find("AndroidSDKManager", true);
                if (receiver != null) receiver.SendMessage(reply, id);
            });
        }
    }
}
