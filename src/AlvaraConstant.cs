/*
 * String keys shared across the game: the remove-ads purchase id, stage achievement ids,
 * leaderboard ids for the easy, hard and endless modes, and tags for ad requests. As const fields,
 * their values are built into each place that uses them.
 */
using UnityEngine;

public class AlvaraConstant
{
	public const string removeAd = "removeads";
	public const string achievement_stage_01 = "achievement_stage_01";
	public const string achievement_stage_10 = "achievement_stage_10";
	public const string achievement_stage_20 = "achievement_stage_20";
	public const string achievement_stage_40 = "achievement_stage_40";
	public const string achievement_stage_80 = "achievement_stage_80";
	public const string leaderboard_easy_ranking = "leaderboard_easy_ranking";
	public const string leaderboard_hard_ranking = "leaderboard_hard_ranking";
	//无尽模式排行榜
	public const string leaderboard_make_commonly = "make_commonly";	//闯荡高手
	public const string leaderboard_make_hard = "make_hard";	//闯关达人
	public const string leaderboard_make_Extreme = "make_Extreme";	//闯关王者

	/// <summary>
	/// Each PlayAD tag's value is identical to its constant's name.
	/// </summary>
	public const string PlayADContinue = "PlayADContinue"; // 继续游戏
	public const string PlayADVideoDouble = "PlayADVideoDouble"; // 悬赏视屏双倍
	public const string PlayADLockHard = "PlayADLockHard"; // 解锁困难关卡
	public const string PlayADLockExtreme = "PlayADLockExtreme"; // 解锁疯狂关卡
}
