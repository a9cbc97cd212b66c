using System;
using UnityEngine;

public class AdsYumiUtil : MonoBehaviour
{
    public static Action OnVedioSuccess;
    public static Action OnInterstitialSuccess;
    public static Action OnBannerSuccess;

    public static void init()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        using (AndroidJavaClass jc = new AndroidJavaClass("com.yumi.android.sdk.ads.publish.iAdAgent"))
        {
            jc.CallStatic("initSdk", U3DTools.currentActivity,"YOUR_BANNER_SLOT_ID","YOUR_INTERSTITIAL_SLOT_ID","MILLIONAIRE","MILLIONAIRE","sampleversion");
        }
#endif
    }

    /// <summary>
    /// Shows the banner.
    /// </summary>
    public static void showBanner()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        using (AndroidJavaClass jc = new AndroidJavaClass("com.yumi.android.sdk.ads.publish.iAdAgent"))
        {
            jc.CallStatic("showBannerAd", U3DTools.currentActivity);
        }
#elif UNITY_IPHONE && !UNITY_EDITOR
        NativeDialog.Get().ShowDefaultSpinner();    
#endif
    }
    public static void closeBanner() {
        #if UNITY_ANDROID && !UNITY_EDITOR
        using (AndroidJavaClass jc = new AndroidJavaClass("com.yumi.android.sdk.ads.publish.iAdAgent"))
        {
            jc.CallStatic("closeBannerAd", U3DTools.currentActivity);
        }
        #endif
    }

    /// <summary>
    /// Shows the interstitial.
    /// </summary>
    public static void showInterstitial()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        using (AndroidJavaClass jc = new AndroidJavaClass("com.yumi.android.sdk.ads.publish.iAdAgent"))
        {
            jc.CallStatic("showInterstitial", U3DTools.currentActivity);
        }
#elif UNITY_IPHONE && !UNITY_EDITOR
        NativeDialog.Get().ShowDefaultSpinner();    
#endif
    }



	public static void showVideo()
	{
	#if UNITY_ANDROID && !UNITY_EDITOR 
		using (AndroidJavaClass jc = new AndroidJavaClass("com.yumi.android.sdk.ads.publish.iAdAgent")){ 
			jc.CallStatic("showVideo", U3DTools.currentActivity);
		}
	#elif UNITY_IPHONE && !UNITY_EDITOR	
    NativeDialog.Get().ShowDefaultSpinner();    
    #endif
	}


    private void receiverInitStatus(string msg) {
        Debug.Log("receiverInitStatus:"+msg);
        showBanner();
        Debug.Log("receiverInitStatus: end");
    }

	private void receiverVideoStatus(string msg)
    {
        Debug.Log("receiverVideoStatus:" + msg);
        if (msg == "0") {
            if (OnVedioSuccess != null) {
                OnVedioSuccess();
            }
        }
    }

    private void receiverInterstitialStatus(string msg)
    {
        Debug.Log("receiverInterstitialStatus:" + msg);
        if (msg == "0") {
            if (OnInterstitialSuccess != null) {
                OnInterstitialSuccess();
            }
        }
    }

	private void receiverBannerStatus(string msg)
    {
        Debug.Log("receiverBannerStatus:" + msg);
        if (msg == "0") {
           if (OnBannerSuccess != null) {
               OnBannerSuccess();
           }
        }
	}
}
