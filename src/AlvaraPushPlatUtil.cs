using UnityEngine;
using LitJson;
public class AlvaraPushPlatUtil  : MonoBehaviour {
	public static void init()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
		using (AndroidJavaClass jc = new AndroidJavaClass("com.alvara.ad.AlvaraAdsMgr")) { 
			jc.CallStatic("init", U3DTools.currentActivity);
		}
#elif UNITY_IPHONE && !UNITY_EDITOR
		#endif


    }


    public static void show()
    {
        #if UNITY_ANDROID && !UNITY_EDITOR
		using (AndroidJavaClass jc = new AndroidJavaClass("com.alvara.ad.AlvaraAdsMgr")) { 
			jc.CallStatic("show", U3DTools.currentActivity);
		}
        #elif UNITY_IPHONE && !UNITY_EDITOR
        #endif
    }
}
