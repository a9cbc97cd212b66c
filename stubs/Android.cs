// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and the Java side behind it:
// UnityPlayer's activity logs each call made on it, and the ad SDK answers as it would, through
// UnitySendMessage to the GameObject named UnityHelper on the next frame. Every static call is logged.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public void Call(string methodName, params object[] args) => Debug.Log(className + "." + methodName + "(" + string.Join(", ", args) + ")");
        public void Dispose() { }
        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject =>
            className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" ? (T)new AndroidJavaObject("UnityPlayerActivity") : null;

        public void CallStatic(string methodName, params object[] args)
        {
            Call(methodName, args);
            if (className != "com.yumi.android.sdk.ads.publish.iAdAgent") return;
            // The banner, interstitial and video are shown (a video to its end) and report success.
            string answer = methodName switch
            {
                "initSdk" => "receiverInitStatus",
                "showBannerAd" => "receiverBannerStatus",
                "showInterstitial" => "receiverInterstitialStatus",
                "showVideo" => "receiverVideoStatus",
                _ => null
            };
            if (answer != null) Player.UnitySendMessage("UnityHelper", answer, "0");
        }
    }
}
