/*
 * Language enums, plus a component that shows the entry of ar_mode matching GameData.mode and
 * hides all the others.
 */
using System.Collections.Generic;
using UnityEngine;


public enum Internal_Language
{
	English,
	German,
	French,
	Italian,
	Spanish,
	Japanese,
	Korean,
	Russian,
	Portuguese,
	Malay,
	Chinese_Simplified,
	Chinese_Traditional,
	Turkish
}


// 表示言語
public enum LanguageType
{
    ChineseJ,
    //繁体字
    ChineseF,

    English,
}


public class ViewMode : MonoBehaviour
{
    /*---------------------------
      インスペクタで設定するゲーム変数
     ----------------------------*/
    public List<GameObject> ar_mode;
    
    /*---------------------------
      イベント系
     ----------------------------*/
	// スタート
	void Start()
	{
		// An unknown mode keeps n at 0, so the first entry is shown.
		int n = 0;
		switch(GameData.mode){
			case "MODE_EASY":
			n = 0;
			break;
			case "MODE_HARD":
			n = 1;
			break;
			case "MODE_EXTRA":
			n = 2;
			break;
		}

		var len = ar_mode.Count;
		for(int i=0; i<len; i++)
		{
			var obj = ar_mode[i];
			// Entries past index 2 are always hidden; with fewer than three entries, later modes
			// show nothing.
			if(n == i)
			{
				obj.SetActive(true);
			}
			else
			{
				obj.SetActive(false);
			}
		}
	}
	// 更新
	void Update()
	{
		
	}
}
