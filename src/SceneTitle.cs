/*
 * Drives the title scene. Awake stores the display language and the static instance. Start seeds
 * the first-run sound setting, refreshes unlock state and the lock icons, restores the mute toggle
 * from PlayerPrefs, and wires up the buttons. A difficulty button clears saved progress that
 * belongs to a different mode, sets GameData.mode and loads the puzzle scene after a short delay;
 * if that mode is still locked, it opens a lock popup instead. The "AudioIsClose" key is shared
 * with SoundMaster: 1 means sound on and 0 means muted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


// タイトルシーンの管理スクリプト
public class SceneTitle : MonoBehaviour
{
    /*---------------------------
      ゲーム変数
     ----------------------------*/
    public GameObject mc_icon; // マイクラ
    public UIButton btn1;
    public UIButton btn2;
    public UIButton btn3;
    public UIButton btn4;
    public UIButton ThumbUp;
    public UIButton Facebook;
    public UIButton Leaderboard; // リーダーボード
    public UIButton Achievement; // 实现
    public UIButton AudioOpenBtn;
    public GameObject lock2;
    public GameObject lock3;
    public GameObject popLockHard;
    public GameObject popLockExtreme;
    public GameObject popParticle;
    public GameObject exit;
    public GameObject AudioOpen; // 音效打开
    public GameObject AudioClose; // 音效关闭
    /// <summary>
    /// Set once a difficulty is chosen, so further clicks are ignored while the puzzle scene loads.
    /// </summary>
    private bool isLock;
    /// <summary>
    /// True means muted, which is the inverse of AudioIsClose: a key value of 0 maps to true.
    /// </summary>
    private bool isOpenAudio; // 是否静音

    /*---------------------------
      シングルトン
     ----------------------------*/
    public static SceneTitle _instance;

    /*---------------------------
      イベント系
     ----------------------------*/
    void Awake()
    {
        // Awake runs before any Start in the scene, so GameData.languageType is already set by the
        // time other scripts start.
        GameData.languageType = GetLanguage();
        _instance = this;
    }

    void Start()
    {
        // 第一次启动游戏，音效是开启的
        FirstGame();
        // 更新并获取关卡解锁状态
		RestModeUnlock();
        // Reset here, then overwritten by onAudioIsOpen from the saved key. FirstGame has already
        // run, so a fresh install reads 1 and starts with sound on.
        isOpenAudio = false; // 默认为false
        // May unmute early, but onAudioIsOpen runs right after and sets the final mute state from
        // the key.
        PlayAudioIsOpen();
        onAudioIsOpen();
        // 按钮の登録
        btn1.onClick.Add(new EventDelegate(this.onClick1));
        btn2.onClick.Add(new EventDelegate(this.onClick2));
        btn3.onClick.Add(new EventDelegate(this.onClick3));
        btn4.onClick.Add(new EventDelegate(this.onClick4));
        ThumbUp.onClick.Add(new EventDelegate(this.onClickThumbUp));
        Facebook.onClick.Add(new EventDelegate(this.onClickFacebook));
        Leaderboard.onClick.Add(new EventDelegate(this.onClickLeaderboard));
        Achievement.onClick.Add(new EventDelegate(this.onClickAchievement));
        AudioOpenBtn.onClick.Add(new EventDelegate(this.onClickAudioOpen));

        // デモ用ろっくパーティクルだす
        var particle = Instantiate(popParticle) as GameObject;
        // Places the spawned particle under the extreme-lock popup's parent, at that parent's
        // origin and at unit scale.
        particle.transform.parent = popLockExtreme.transform.parent;
        particle.transform.localPosition = new Vector3(0, 0, 0);
        particle.transform.localScale = new Vector2(1, 1);
        StartCoroutine("showPush");
    }

    void OnGUI()
    {
        // The debug ad button is drawn only while this UnityHelper flag is set.
        if (UnityHelper.IsOpenYUMIDebugAD)
        {
            GUIStyle btnStyle = new GUIStyle(GUI.skin.button);
            btnStyle.fontSize = 20;
            if (GUI.Button(new Rect(200, 200, 150, 40), "YMDebugAD", btnStyle))
            {
                UnityHelper.Unity_YumiDebuggingAD();
            }
        }
    }

    /// <summary>
    /// 重新刷新游戏关卡，开启你所需要放下的关卡
    /// </summary>
    public void RestModeUnlock()
    {
        // update must run before initLock so the lock icons reflect an unlock that was just
        // granted.
        UnlockManager.update();
        initLock();
    }

    public void Update()
    {
        // Reacts only in the scene named "title". GameData.onPopup suppresses the exit dialog
        // while another popup is open.
        if (Input.GetKeyDown(KeyCode.Escape) && Application.loadedLevelName == "title")
        {
            Debug.Log("---------------------------------111111111111");
            if (!GameData.onPopup)
            {
                exit.GetComponent<Exit>().onActive();
            }
        }
    }

    void onClickAchievement()
    {
        UnityHelper.Unity_ShowGooglePlayAchievementWin();
    }

	// 开启音效
    void onClickAudioOpen()
    {
        // 默认为false
        if (isOpenAudio == false)
        {
            Logger.Log("开始关闭音效了");
            // 触发点击按钮，变成开启音效按钮，设为false，并且关闭音效
            AudioOpen.SetActive(false);
            AudioClose.SetActive(true);
            // Storing 0 makes SoundMaster.Play skip every effect, and the next launch restores the
            // muted state.
            PlayerPrefs.SetInt("AudioIsClose", 0);
            isOpenAudio = true;
            this.gameObject.GetComponent<AudioSource>().mute = true;
        }
        else if(isOpenAudio == true)
        {
            Logger.Log("开始打开音效了");
            // 触发点击按钮，变成打开关闭音效按钮，设为true，并且开启音效
            isOpenAudio = false;
            AudioOpen.SetActive(true);
            AudioClose.SetActive(false);
            // Only this object's AudioSource is unmuted directly; other sources follow through
            // SoundMaster.Play's check of this key.
            PlayerPrefs.SetInt("AudioIsClose", 1);
            this.gameObject.GetComponent<AudioSource>().mute = false;
        }
    }


    // 音效是否打开
    void onAudioIsOpen()
    {
        // 音效打开
        if (PlayerPrefs.GetInt("AudioIsClose") == 1)
        {
            // GetInt returns 0 for a missing key, which would mean muted, but FirstGame writes 1
            // on the first launch.
            isOpenAudio = false;
            AudioOpen.SetActive(true);
            AudioClose.SetActive(false);
            this.gameObject.GetComponent<AudioSource>().mute = false;
        }
        // 音效关闭
        else if (PlayerPrefs.GetInt("AudioIsClose") == 0)
        {
            isOpenAudio = true;
            AudioOpen.SetActive(false);
            AudioClose.SetActive(true);
            this.gameObject.GetComponent<AudioSource>().mute = true;
        }
    }

	// 判断视频是否结束了，播放音效，调用
    void PlayAudioIsOpen()
    {
        // Only unmutes. If either flag is not 1, the mute state is left unchanged here.
        if (PlayerPrefs.GetInt("PlayVideoADClose") == 1 && PlayerPrefs.GetInt("AudioIsClose") == 1)
        {
            // 第一次按下返回键的时候，播放音效
            PlayADVideoCloseAudio(false);
        }
    }

	// 放广告停止音效
    public void PlayADVideoCloseAudio(bool isCloseAudio)
    {
        // 放广告的时候，开始停止
        this.gameObject.GetComponent<AudioSource>().mute = isCloseAudio;
    }

	// 第一次启动游戏，开启音效，其他都是关闭音效
    void FirstGame()
    {
        // A missing key reads as 0, so this branch runs once per install and turns sound on by
        // default.
        if (PlayerPrefs.GetInt("FirstGameMake11") == 0)
        {
            PlayerPrefs.SetInt("FirstGameMake11", 1);
            PlayerPrefs.SetInt("AudioIsClose", 1);
        }
    }

    // 开启音效
    void onClickAudioClose()
    {
        AudioOpen.gameObject.SetActive(true);
        PlayerPrefs.SetInt("AudioIsClose", 1);
    }

    // facebook
    void onClickFacebook()
    {
        UnityHelper.Unity_ShareCircle("9999999");
    }

    void onClickLeaderboard()
    {
        UnityHelper.Unity_ShowGooglePlayLeaderboards("1111");
    }

    // 点赞
    void onClickThumbUp()
    {
        Application.OpenURL("https://social.example/publisherpage/");
    }

	// 获取游戏语言类型
    public LanguageType GetLanguage()
    {
        // Compares the SystemLanguage enum name. Every language other than traditional Chinese and
        // English, including simplified Chinese, falls back to ChineseJ.
        string lang = Application.systemLanguage.ToString();

        switch (lang)
        {
            case "ChineseTraditional":
                return LanguageType.ChineseF;

            case "English":
                return LanguageType.English;

            default:
                return LanguageType.ChineseJ;
        }
    }

    IEnumerator showPush()
    {
        yield return new WaitForSeconds(1.0f);
    }

	// 删除所有数据
    private void clearData(string mode)
    {
        // With no save_mode key nothing is deleted. For example, if save_mode is MODE_EASY and the
        // player picks MODE_HARD, all six save keys are removed; picking MODE_EASY again keeps
        // them.
        if (PlayerPrefs.HasKey("save_mode"))
        {
            var savedMode = PlayerPrefs.GetString("save_mode");
            if (mode != savedMode)
            {
                // とりあえずすべてのデータを削除
                PlayerPrefs.DeleteKey("save_mode");
                PlayerPrefs.DeleteKey("save_map");
                PlayerPrefs.DeleteKey("save_score");
                PlayerPrefs.DeleteKey("save_continue");
                PlayerPrefs.DeleteKey("save_last_play");
                PlayerPrefs.DeleteKey("save_tile_list");
            }
        }
    }

    private void onClick1()
    {
        // Guards against a second start while loading and against clicks under an open popup.
        if (!isLock && !GameData.onPopup)
        {
            clearData("MODE_EASY");
            isLock = true;
            GameData.mode = "MODE_EASY";
            StartCoroutine("goPuzzle");
        }
    }

	// 点击进入第二个难度
    private void onClick2()
    {
        if (!isLock && !GameData.onPopup)
        {
            // lock2's visibility is the unlock state: initLock hides it once unlock is at least 1.
            if (lock2.active == false)
            {
                clearData("MODE_HARD");
                isLock = true;
                GameData.mode = "MODE_HARD";
                StartCoroutine("goPuzzle");
            }
            else
            {
                popLockHard.GetComponent<PopLockHard>().onActive();
            }
        }
    }

	// 点击进入第三个难度
    private void onClick3()
    {
        if (!isLock && !GameData.onPopup)
        {
            // lock3 is hidden only once unlock is at least 2.
            if (lock3.active == false)
            {
                clearData("MODE_EXTRA");
                isLock = true;
                GameData.mode = "MODE_EXTRA";
                StartCoroutine("goPuzzle");
            }
            else
            {
                popLockExtreme.GetComponent<PopLockExtreme>().onActive();
            }
        }
    }

    private void onClick4()
    {
        if (!isLock && !GameData.onPopup)
        {
            GameCenterManager.ShowLeaderboard();
        }
    }

	// 点击延迟加载0.1s
    IEnumerator goPuzzle()
    {
        // Loads "puzzle" 0.1 s after the click; isLock stays true in the meantime.
        yield return new WaitForSeconds(0.1f);
        Application.LoadLevel("puzzle");
    }

	// 游戏开始实现解锁功能
    void initLock()
    {
        // 0 means only easy is open, 1 adds hard and 2 adds extra. For example, unlock = 1 hides
        // lock2 and shows lock3.
        int unlock = PlayerPrefs.GetInt("unlock");
        Debug.Log(unlock);
        if (unlock >= 1)
        {
            lock2.SetActive(false);
        }
        else
        {
            lock2.SetActive(true);
        }

        if (unlock >= 2)
        {
            lock3.SetActive(false);
        }
        else
        {
            lock3.SetActive(true);
        }
    }
}
