/*
 * Keeps a single sound player that survives scene loads, destroying any duplicate instance. Maps
 * game events to clips played on five AudioSources. Every sound goes through Play, which does
 * nothing while the AudioIsClose preference is 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class SoundMaster : MonoBehaviour {

	public static SoundMaster instance = null;

	public AudioSource unionSource;
	public AudioSource fxSource;
	public AudioSource reactionSource;
	public AudioSource upgradeSource1;
	public AudioSource upgradeSource2;

	public AudioClip sound_tock;
	public AudioClip sound_upgrade1;
	public AudioClip sound_upgrade2;
	public AudioClip sound_switch;
	public AudioClip sound_finish1;
	public AudioClip sound_finish2;

	public List<AudioClip> ar_sound_union;
	public List<AudioClip> ar_sound_fx;
	public List<AudioClip> ar_sound_reaction;

	private void Awake()
	{
		if(!instance)
		{
			instance = this;
		}
		else if(instance != this)
		{
			Destroy(gameObject);
		}

		DontDestroyOnLoad(gameObject);
	}

	// 音を出す関数たち ------
	public void tock()
	{
		Play(unionSource, sound_tock);
	}
	public void switchOn()
	{
		Play(unionSource, sound_switch);
	}
	public void unionSound(uint type)
	{
		if(type == 0)
		{
			tock();
		}
		else
		{
			// Clamps type to the union list size and plays clip type-1; from 5 upward it also
			// plays fx clip type-5. For example, type 7 with six union clips is clamped to 6,
			// playing union clip 5 and fx clip 1.
			type = (uint)Math.Min(type, ar_sound_union.Count);
			Play(unionSource, ar_sound_union[(int)type - 1]);
			if(type >= 5)
			{
				Play(fxSource, ar_sound_fx[(int)type - 5]);
			}
		}
	}
	public void reaction(int n = 1)
	{
		// n is decremented first, so n = 1 plays nothing, 2 to 5 play reaction clips 0 to 3, and 6
		// or more plays finish.
		n--;
		if(n >= 1){

			if(n <= 4)
			{
				Play(reactionSource, ar_sound_reaction[n - 1]);
			}
			else
			{
				finish();
			}
		}
	}
	public void finish()
	{
		Play(upgradeSource1, sound_finish1);
		Play(upgradeSource2, sound_finish2);
	}
	public void upgrade()
	{
		Play(upgradeSource1, sound_upgrade1);
		Play(upgradeSource2, sound_upgrade2);
	}

	public void useItem1()
	{
		Play(upgradeSource2, sound_upgrade2);
	}
	public void useItem2()
	{
		Play(unionSource, sound_switch);
	}
	// --------------------

	public void Play(AudioSource source, AudioClip clip)
	{
        // 0 means muted. A missing key also reads as 0.
        if (PlayerPrefs.GetInt("AudioIsClose") == 0)
        {
            return;
        }
		source.clip = clip;
		source.Play();
	}
}
