using UnityEngine;

public class U3DTools
{
	/// <summary>
	/// The Unity player's Android activity, which the platform plugins are called through.
	/// </summary>
	public static AndroidJavaObject currentActivity {
		get {
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				return jc.GetStatic<AndroidJavaObject> ("currentActivity");
			}
		}
	}
}
