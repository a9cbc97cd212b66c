using System;
using UnityEngine;

/// <summary>
/// Bridge to the platform, on the GameObject "UnityHelper" beside AdsYumiUtil, whose ad SDK answers reach both.
/// Ads go through AdsYumiUtil; Google Play, sharing and ad debugging through the activity.
/// </summary>
public class UnityHelper : MonoBehaviour
{
	public static UnityHelper Instance;

	public static bool IsHomeClick;
	public static bool IsSceneTitleAudioOpen;
	public static bool PlayADIsScoreDouble;
	public static bool playADIsLoadPrepared;
	public static bool IsOpenYUMIDebugAD;
	public static bool swit;
	public static string PopSwitch;

	public static Action VideoLockHard;
	public static Action VideoLockExtreme;
	public static Action VideoResurrection;

	/// <summary>
	/// The AlvaraConstant key of the last video asked for; it names the reward.
	/// </summary>
	static string playADKey;

	void Awake ()
	{
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	void OnEnable ()
	{
		AdsYumiUtil.OnVedioSuccess += vedioSuccess;
	}

	void OnDisable ()
	{
		AdsYumiUtil.OnVedioSuccess -= vedioSuccess;
	}

	void Start ()
	{
		AdsYumiUtil.init ();
		AlvaraPushPlatUtil.init ();
	}

	/// <summary>
	/// The ad SDK's answer to initSdk, sent to this GameObject; AdsYumiUtil gets it too.
	/// </summary>
	void receiverInitStatus (string msg)
	{
		playADIsLoadPrepared = true;
	}

	void vedioSuccess ()
	{
		switch (playADKey) {
		case AlvaraConstant.PlayADContinue:
			if (VideoResurrection != null) VideoResurrection ();
			break;
		case AlvaraConstant.PlayADVideoDouble:
			PlayADIsScoreDouble = true;
			break;
		case AlvaraConstant.PlayADLockHard:
			if (VideoLockHard != null) VideoLockHard ();
			break;
		case AlvaraConstant.PlayADLockExtreme:
			if (VideoLockExtreme != null) VideoLockExtreme ();
			break;
		}
	}

	public static void Unity_BannerAD ()
	{
		AdsYumiUtil.showBanner ();
	}

	public static void Unity_CloseBannerAD ()
	{
		AdsYumiUtil.closeBanner ();
	}

	public static void Unity_PopAD ()
	{
		AdsYumiUtil.showInterstitial ();
	}

	public static void Unity_PlayVideoAD (string key)
	{
		playADKey = key;
		AdsYumiUtil.showVideo ();
	}

	public void ShowIsPopLock ()
	{
		AlvaraPushPlatUtil.show ();
	}

	public static void Unity_GooglePlayLeaderboardsCommit (string msg)
	{
		CallActivity ("Unity_GooglePlayLeaderboardsCommit", msg);
	}

	public static void Unity_GameCenterUploadTheScore (string msg)
	{
		CallActivity ("Unity_GameCenterUploadTheScore", msg);
	}

	public static void Unity_GooglePlayUnLockAchievement (string id)
	{
		CallActivity ("Unity_GooglePlayUnLockAchievement", id);
	}

	public static void Unity_ShowGooglePlayAchievementWin ()
	{
		CallActivity ("Unity_ShowGooglePlayAchievementWin");
	}

	public static void Unity_ShowGooglePlayLeaderboards (string id)
	{
		CallActivity ("Unity_ShowGooglePlayLeaderboards", id);
	}

	public static void Unity_ShareCircle (string msg)
	{
		CallActivity ("Unity_ShareCircle", msg);
	}

	public static void Unity_YumiDebuggingAD ()
	{
		CallActivity ("Unity_YumiDebuggingAD");
	}

	static void CallActivity (string method, params object[] args)
	{
#if UNITY_ANDROID && !UNITY_EDITOR
		U3DTools.currentActivity.Call (method, args);
#endif
	}
}
