/*
 * Runs one round of a column-drop tile game: a click low enough on screen picks a column, pops the
 * next tile type from tileList and drops it into that column of map, scoring one point per drop.
 * Before each drop the board, mode, drop, score and tile list go into PlayerPrefs, and initMap
 * reads them back so an interrupted round resumes; game over and retry delete those keys. Game
 * over first offers a limited number of continues, then reports the score and shows popups from
 * timed coroutines. Score changes also keep per-mode best and unlock totals in PlayerPrefs and
 * push the best to leaderboards.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
public class GemGame : MonoBehaviour
{
	/// <summary>
	/// Set in Start; OnApplicationPause reaches the pause handler through it.
	/// </summary>
	public static GemGame instance;
	public Camera mainCamera ;
	public int depth;
	public GameObject prefab ;
	public GameObject prefab_tf;
	public TileList tileList;
	public GameObject mapObject;
	public GameObject popGameOver;
	public GameObject popContinue;
	public GameObject popNext;
	public GameObject popPause;
	public GameObject popQuit;
	public GameObject popParticle;
	public GameObject popPlayVideoAD;

	public GameObject bg_img;
	public GameObject popComment;

	public List<Color> bg_color;
	private int count=1;

	public UIButton btn_pause;
	public Hold btn_hold;
	public UILabel tf_score;
	public UILabel tf_best;

	public MapData map;

	public bool test_gameover = false;
	public bool test_ad = false;
   
	/// <summary>
	/// With resurContinue at 3, game overs one, two and three each show the continue popup (the
	/// third also sets isContinue), and the fourth ends the round.
	/// </summary>
	bool isContinue = false;
	int resurContinue = 3;
	int resurContinueNum = 0;
	public static bool IsShowPlayAD = false;

	/// <summary>
	/// Holds the last maxBlock of 11 or more seen by onNext; ShowPopComment needs it at 11 or
	/// higher.
	/// </summary>
	int _index=0;


	/// <summary>
	/// Static state outlives scene loads, so each static used during play is reset here before the
	/// round begins.
	/// </summary>
	void Start ()
	{
		Debug.Log ("Start");
		instance = this;
		IsShowPlayAD = true;
		Tile.depth = 0;
		GameData.score = 0;
		resurContinue = 3;
		resurContinueNum = 0;
		_index=0;
		map = mapObject.GetComponent<MapData>();
		updateBG ();
		UnityHelper.IsHomeClick=true;
		UnityHelper.IsSceneTitleAudioOpen = true;
		UnlockManager.init();
		btn_hold.init(tileList);

		btn_pause.onClick.Add (new EventDelegate (onClickPause));

		if(GameData.mode=="MODE_EASY"){
			btn_hold.gameObject.SetActive(false);
		}else{
			btn_hold.gameObject.SetActive(true);
		}
			
	}


	/// <summary>
	/// loadGame must run before loadLastPlay: the saved board is written before each drop, so it
	/// lacks the latest tile, which loadLastPlay then drops again on top of the rebuilt board.
	/// </summary>
	public void initMap(){
		Logger.Log("开始初始化InitMap");
		loadGame ();
		loadLastPlay ();
		loadScore ();
		displayScore ();

		InitUnityHelperBannerAD();
		StartCoroutine(ShowPopPlayVideoAD(0.2f));
		// Counts sessions while the comment prompt is still unanswered; onGameOverPop shows it
		// once this reaches 5.
		if(PlayerPrefs.GetInt("PopComment")==0)
		{
			PlayerPrefs.SetInt("PopCommentNum", PlayerPrefs.GetInt("PopCommentNum")+1);
		}

	}
	/// <summary>
	/// A stored value of 1 is moved to 2 and shows the banner, 2 shows it, and any other value,
	/// including an unset key, shows none.
	/// </summary>
	private void InitUnityHelperBannerAD()
	{
			if(PlayerPrefs.GetInt("NewPlayFirstCreat") == 1)
			{
				PlayerPrefs.SetInt("NewPlayFirstCreat", 2);
				UnityHelper.Unity_BannerAD();
			}
			else if(PlayerPrefs.GetInt("NewPlayFirstCreat") == 2)
			{
				UnityHelper.Unity_BannerAD();
			}

	}


	IEnumerator ShowPopPlayVideoAD(float delayTime)
	{
		// Doubling is cleared before the video popup opens, so onScore doubles only if something
		// sets the flag again.
		yield return new WaitForSeconds(delayTime);
		UnityHelper.PlayADIsScoreDouble = false;
		popPlayVideoAD.GetComponent<PopVideoAD>().onActive();

	}

	public void onClickPause()
	{

		if (!GameData.onPopup) {
			if(!GameData.pause){
				popPause.GetComponent<PopPause> ().onActive ();
			}
		}
	}

	void Update ()
	{
		mouseEvent ();

		// Android's back button opens the quit dialog, unless a popup is open.
		if (Input.GetKeyDown (KeyCode.Escape) && !GameData.onPopup) {
			popQuit.GetComponent<PopQuit> ().onActive ();
		}

		if (test_gameover == true) {
			onGameOver();
			test_gameover = false;
		}

		if (test_ad == true) {
			useItem();
			test_ad = false;
		}
	}

	void OnApplicationPause(bool pause)
	{
		// Only pauses while IsHomeClick is true, which Start sets.
		if (pause && UnityHelper.IsHomeClick)
		{
			instance.onClickPause();
		}
	}
	void OnApplicationFocus ()
	{
	}


	public void onGameOver ()
	{
		// While continues remain, the round is not ended here; the continue popup appears after
		// half a second.
		if (!isContinue) {
			resurContinueNum++;
            if (resurContinueNum >= resurContinue)
            {
                isContinue = true;
            }
				
            StartCoroutine("onPopContinue");
		} else {
			GameOverEndClickBtn();
		}
	}

	public void GameOverEndClickBtn()
	{
		// Modes map to leaderboard indexes 0, 1 and 2; any other mode reports nothing.
		switch (GameData.mode) {
		case "MODE_EASY":
			GameCenterManager.ReportScore(GameData.score, 0);
			break;
		case "MODE_HARD":
			GameCenterManager.ReportScore(GameData.score, 1);
			break;
		case "MODE_EXTRA":
			GameCenterManager.ReportScore(GameData.score, 2);
			break;
		}

		// Setting onPopup blocks drops, the pause button and the back key until a popup clears it.
		GameData.onPopup = true;
		tileList.gameObject.SetActive (false);
		// Both coroutines start together, so the board effect runs at 0.5 s and the popup at 3.5
		// s, three seconds apart.
		StartCoroutine ("onGameOverFx");
		StartCoroutine ("onGameOverPop");

		// 结束游戏移除存档
		removeSaveGame ();


		UnityHelper.Unity_PopAD();
        int best_score = PlayerPrefs.GetInt(GameData.getStrBest());
        UnityHelper.Unity_GooglePlayLeaderboardsCommit("leaderboard_leaderboard|" + best_score);

	}

	public void retry ()
	{
		
		
		GameData.max_type = 1;
		GameData.type_start = 0;
		Tile.depth = 0;
		GameData.score = 0;
		UnlockManager.init();
		GameData.pause = false;

		// Clearing isContinue and the counter restores the full set of continues for the new
		// round.
		isContinue = false;
		resurContinueNum = 0;
		removeSaveGame ();
		map.reset ();
		tileList.reset ();
		btn_hold.reset ();
		updateBG ();
		displayScore ();
	}

	/// <summary>
	/// Example: with doubling on, a drop worth 1 adds 2, so a score of 10 becomes 12 and the unlock
	/// total also grows by 2.
	/// </summary>
	public void onScore (int score)
	{

		// 双倍分数
		if (UnityHelper.PlayADIsScoreDouble) {
			score = score * 2;
		}
		GameData.score += score;

		int tmp_score = 0;
		
		string str_id = GameData.getStrUnlock ();
		if (str_id != null) {
			tmp_score = PlayerPrefs.GetInt (str_id);
			PlayerPrefs.SetInt (str_id, (tmp_score + score));
		}
		
		string strBest = GameData.getStrBest ();
		if (strBest != null) {
			int best = PlayerPrefs.GetInt (strBest);
			// The best is rewritten when equal or exceeded, so it always tracks the current score
			// once that catches up.
			if (best <= GameData.score) {
				best = GameData.score;
				PlayerPrefs.SetInt (strBest, best);
			}

			GameData.best = best;
		}
		displayScore ();

	}

	/// <summary>
	/// Repeats the best-score check so a score restored by loadScore also updates the best; it runs
	/// on every score change, so the best is uploaded after each drop.
	/// </summary>
	void displayScore ()
	{
 		tf_score.text = GameData.score.ToString ();


		string strBest = GameData.getStrBest ();
		if (strBest != null) {
			int pre_best = PlayerPrefs.GetInt (strBest);
			if (pre_best <= GameData.score) {
				pre_best = GameData.score;
				PlayerPrefs.SetInt (strBest, pre_best);
			}
			
			GameData.best = pre_best;	

				tf_best.text = pre_best.ToString ();

			if(GameData.getStrBest ()=="best_easy"){
				UnityHelper.Unity_GameCenterUploadTheScore("make_commonly|"+pre_best);
			}else if(GameData.getStrBest ()=="best_extra"){
				UnityHelper.Unity_GameCenterUploadTheScore("make_Extreme|"+pre_best);
			}else if(GameData.getStrBest ()=="best_hard"){
				UnityHelper.Unity_GameCenterUploadTheScore("make_hard|"+pre_best);
			}
		}
	}

	public void onComboFinish (int _combo)
	{
	}

	IEnumerator onGameOverFx ()
	{
		yield return new WaitForSeconds (0.5f);
		map.gameover ();

	}

	IEnumerator onGameOverPop ()
	{
		 yield return new WaitForSeconds (3.5f);

		// The comment popup replaces the game-over popup only while unanswered and after five
		// sessions; otherwise the game-over popup opens directly.
		if(PlayerPrefs.GetInt("PopComment")==0&&PlayerPrefs.GetInt("PopCommentNum")>=5)
		{
			popComment.GetComponent<PopComment>().onActive(true);
		}else
		{  
			ShowPopGameOver();
			Logger.Log("玩家拒绝了评价 或者 你已经点击稍后");
		}
	
	}

    public void ShowPopComment()
    { 
	    if(PlayerPrefs.GetInt("PopComment") == 0 || PlayerPrefs.GetInt("PopComment")==2)
	    {
	    	if(_index>=11){
			   popComment.GetComponent<PopComment>().onActive(false);
	    	}
	    }
    }
    public void ShowPopGameOver()
    {
	   popGameOver.GetComponent<PopGameOver> ().onActive ();
    }
	IEnumerator onPopContinue ()
	{
		yield return new WaitForSeconds (0.5f);
		popContinue.GetComponent<PopContinue> ().onActive ();
	}

	public void onNext ()
	{
		Logger.Log("onNext");
		// maxBlock is the highest tile value, capped at 25; each listed value unlocks its achievement
		// when onNext is called at that value.
		int maxBlock = Math.Min((int)GameData.max_type + 1,GameData.COUNT_BLOCK);
		if (maxBlock == 11) {
			UnityHelper.Unity_GooglePlayUnLockAchievement("achievement_make11");
		} else if (maxBlock == 13) {
			UnityHelper.Unity_GooglePlayUnLockAchievement("achievement_make13");
		} else if (maxBlock == 15) {
			UnityHelper.Unity_GooglePlayUnLockAchievement("achievement_make15");
		} else if (maxBlock == 18) {
			UnityHelper.Unity_GooglePlayUnLockAchievement("achievement_make18");
		} else if (maxBlock == 20) {
			UnityHelper.Unity_GooglePlayUnLockAchievement("achievement_make20");
		}

		// Players flagged by isStartUser get no PopNext; reaching 5 sets is_start_user to 1.
		// Others see PopNext from 5 up, and a value such as 12 is stored in _index.
		if(GameData.isStartUser()){
			if(maxBlock>=5){
			   PlayerPrefs.SetInt("is_start_user",1);
			}
		}else{
			Logger.Log("合到多少数字了："+maxBlock);
			if(maxBlock>=5){
				if(maxBlock>=11){
					_index = maxBlock;
				}
				popNext.GetComponent<PopNext>().onActive();
			}
		}
		updateAds(maxBlock);
		// The particle effect is centred under the same parent as the game-over popup.
		GameObject particle = (GameObject)Instantiate (popParticle);
		particle.transform.parent = popGameOver.transform.parent;
		particle.transform.localPosition = new Vector3 (0, 0, 0);
		particle.transform.localScale = new Vector2 (1, 1);
	}

	public void updateAds(int index){
		// Values below 3 do nothing; the only branch that changes state is easy mode at 5, which
		// increments the showAds counter.
		if(index < 3)
			return ;
		
		if(GameData.mode=="MODE_EASY"){
			if(index == 5){
				int count = PlayerPrefs.GetInt("showAds",0);
				
				if(count != 0 && count % 2 == 0){
				}
				
				count++;
				
				PlayerPrefs.SetInt("showAds",count);
			}else if(index == 7){
			}else if(index == 9){
			}
			else if(index == 11){
			}
		}else{
			if(index == 4){
				
				
			}else if(index == 7){
				

				
			}

		}
		
	}

	public void onQuit ()
	{
	
		UnityHelper.PopSwitch = "Close";

		Application.LoadLevel ("title");

	}



	void mouseEvent ()
	{

		
		if (Input.GetMouseButtonDown (0)) {
			
			if (!GameData.onPopup) {
				if (!GameData.pause) {
					// Only clicks with world y below 0.55 drop a tile; the local x divided by tile
					// width gives the column, clamped to the grid. With width 1, local x 2.7 picks
					// column 2 and any negative x picks column 0.
					Vector3 pos = mainCamera.ScreenToWorldPoint (Input.mousePosition);
					if(pos.y<0.55){
						pos = transform.InverseTransformPoint(pos);
						pos.y=0;
						pos.z=0;
						int i = (int)(pos.x / TileData.TILE_WIDTH);
						i = Mathf.Max (i, 0);
						i = Mathf.Min (i, map.list[0].Count - 1);
						// A column whose top cell is filled ignores the click.
						if (map.list [0] [i] == null) {
							
							// The board is saved before the drop; the drop itself is kept by
							// saveLastPlay for loadLastPlay to replay.
							saveGame ();

							saveMode ();
							
							// pop next

							int type = tileList.pop ();
							// A type of -1 skips creating a tile, but the list is still refilled
							// and saved and the point is still scored.
							if (type != -1) {
								
								createGem (i, (uint)type, pos);
								
								// save last play
								saveLastPlay (i, type);
							}

							tileList.push ();

				
						
							tileList.saveTileList ();

							// Hold
							btn_hold.enable = true;
							onScore(1);

							saveScore ();
						
					
							
						}
						
					

					}
					
				}
			}
		}
		
	}
	

	GameObject createGem (int i, uint type, Vector3 pos)
	{
		// When map.push returns null no object is created and null is returned; otherwise the new
		// object and its TileData are linked both ways before the first visual update.
		TileData td = map.push (i, type);
		
		if (td != null) {
			GameObject mc = (GameObject)Instantiate (prefab);
			mc.transform.parent = mapObject.transform;
			mc.transform.localPosition = pos;
			mc.transform.localScale = new Vector2 (1, 1);
			td.mc = mc;
			
			Tile t = mc.GetComponent<Tile> ();
			t.init (td);
			t.onTypeUpdate ();
			td.update ();
			
			return mc;
		}
		
		return null;
	}

	public void updateBG ()
	{
		UISprite sp = bg_img.GetComponent<UISprite> ();
		// The level is clamped to the last colour, so max_type 7 with five colours uses index 4.
		int level = Mathf.Min ((int)GameData.max_type, bg_color.Count - 1);
		
		sp.color = bg_color [level];
	}




	public void useItem ()
	{
		map.useItem ();

	}

	void saveMode ()
	{
		PlayerPrefs.SetString ("save_mode", GameData.mode);
	}

	void loadMode ()
	{
		if (PlayerPrefs.HasKey ("save_mode")) {
			GameData.mode = PlayerPrefs.GetString ("save_mode");
		}
	}

	

	void saveGame ()
	{
		PlayerPrefs.SetString ("save_map", map.toString());
	}

	void loadGame ()
	{
		if (PlayerPrefs.HasKey ("save_map")) {

			string map_string=PlayerPrefs.GetString("save_map");
			// Entries run row by row, five per row, and empty entries are empty cells: entry 12 is
			// column 2, row 2, placed at (2.5 × width, −2.5 × height). max_type is raised to the
			// highest loaded type.
			string[] list=map_string.Split(new char[]{','});
			for(int index=0;index<list.Length;index++){
				if(list[index]!=string.Empty){
					uint type=uint.Parse(list[index]);
					TileData tile=new TileData();
					int i=index%5;
					int ii=index/5;
					tile.i=i;
					tile.ii=ii;
					tile.Type=type;
					
					if(GameData.max_type<type){
						GameData.max_type=type;
					}
					
					map.list[ii][i]=tile;
					double x=(i+0.5)*TileData.TILE_WIDTH;
					double y=-(ii+0.5)*TileData.TILE_HEIGHT;
					
					GameObject tile_mc=(GameObject)Instantiate(prefab);
					tile_mc.transform.parent =mapObject.transform;
					tile_mc.transform.localPosition=new Vector3((float)x,(float)y);
					tile_mc.transform.localScale=new Vector2(1,1);
					tile.mc = tile_mc;
					Tile t = tile_mc.GetComponent<Tile> ();
					t.init (tile);
					t.onTypeUpdate ();
					tile.update ();
				}
			}
		}
	}

	void saveScore ()
	{
		PlayerPrefs.SetInt("save_score",GameData.score);
		// Storing isContinue means continues used up stay used up after a resume.
		PlayerPrefs.SetInt("save_continue",isContinue?1:0);
		
	}
	
	void loadScore ()
	{
		if (PlayerPrefs.HasKey ("save_score"))
		{
			int score=PlayerPrefs.GetInt("save_score");
			GameData.score=score;
			displayScore ();
		}
		
		if (PlayerPrefs.HasKey ("save_continue"))
		{
			isContinue=PlayerPrefs.GetInt("save_continue")==1;
		}
	}







	void saveLastPlay (int i, int type)
	{
		// Stored as "column,type", the form loadLastPlay splits on the comma.
		string play = i + "," + type;
		PlayerPrefs.SetString ("save_last_play", play);
	}

	void loadLastPlay ()
	{
		if (!PlayerPrefs.HasKey ("save_last_play"))
			return;
		
		string play = PlayerPrefs.GetString ("save_last_play");
		string[] ps = play.Split (new char[]{','});
		uint i = uint.Parse (ps [0]);
		uint type = uint.Parse (ps [1]);
		// The replayed tile starts at the column's left edge at y 0, as a click drop does after
		// its y is zeroed.
		Vector3 pos = new Vector3 (i * TileData.TILE_WIDTH, 0);
		
		createGem ((int)i, type, pos);
	}







	/// <summary>
	/// With these keys gone, the next initMap finds no saved round and starts from an empty board.
	/// </summary>
	void removeSaveGame ()
	{
		
		PlayerPrefs.DeleteKey ("save_mode");

		PlayerPrefs.DeleteKey ("save_map");
		
		PlayerPrefs.DeleteKey ("save_score");
		PlayerPrefs.DeleteKey ("save_continue");
		PlayerPrefs.DeleteKey ("save_last_play");


		PlayerPrefs.DeleteKey ("save_tile_list");
	}
	
}
