/*
 * Runs a battle scene. Start links ship_born back to this object, sets up ads and, in a mission,
 * spawns the AI fleet and records how many kills end it. Each ai_dead call counts a kill, spawns
 * the last wave when first_wave is reached and completes the mission when every ship is down;
 * player_dead fails it. battle_report animates the result screen, credits the reward through
 * rewards_count and returns to mainbar through the loading scene. The static fields carry the
 * stage, mission and ship choice between scenes.
 */
using System;
using System.Collections;
using Prime31;
using UnityEngine;

[Serializable]
public class ingame : MonoBehaviour
{
	/// <summary>
	/// The statics are read when this scene starts; Start spawns AI only while is_mission is true.
	/// </summary>
	[NonSerialized]
	public static bool is_mission;
	
	[NonSerialized]
	public static int cur_stage;
	
	[NonSerialized]
	public static int cur_mission;
	
	[NonSerialized]
	public static int player_ship_id;
	
	public bool inhelp;
	
	public ship_born ship_born;
	
	public GameObject button_all;
	
	public AudioClip lose_audio;
	
	public AudioClip win_audio;
	
	public GameObject music;
	
	public AudioClip report_sound;
	
	public GameObject money_mark;
	
	public GameObject lose_mark;
	
	public GameObject win_mark;
	
	public UILabel rewards_uilabel;
	
	public GameObject rewards;
	
	public UILabel ship_killed_uilabel;
	
	public GameObject ship_killed;
	
	public GameObject report;
	
	public UITweener final_score_bar_tween;
	
	public UITweener score_bar_tween;
	
	public UITweener uibar_tween;
	
	public int ai_count;
	
	public int first_wave;
	
	public int killed;
	
	public bool battle_finish;
	
	public UILabel mission_uilabel;
	
	public ingame()
	{
	}
	
	public virtual IEnumerator Start()
	{
		// ship_born gets its back reference before any ship is spawned.
		ship_born.ingame = this;
		if (!loading.showad && !inhelp)
		{
			checkad();
		}
		// When ads are on, an interstitial is requested, and ad_show runs two seconds later.
		if (loading.showad)
		{
			ad_setup();
			yield return new WaitForSeconds(2);
			ad_show();
		}
		if (inhelp)
		{
			// In the help scene the mode is forced to non-mission with ship 5, so no AI fleet is
			// spawned here.
			is_mission = false;
			player_ship_id = 5;
		}
		if (is_mission)
		{
			killed = 0;
			ship_born.born_ai(cur_stage, cur_mission);
			// ai_count is the total length of ai_ship_id, and first_wave is the kill count that
			// triggers born_ai_last.
			ai_count = ship_born.ai_ship_id.Length;
			first_wave = ship_born.first_wave;
			refresh_ui();
			button_all.SetActive(true);
		}
	}
	
	public virtual void Update()
	{
		// Polled every frame; when the end-video flag is set, the video is shown and
		// VideoCallback_End is registered.
		if (AdVedioCallBack.Instance.CheckVideo(AdVedioCallBack.Video.End))
		{
			Adunion4Unity.Instance.ShowVideoAd("14");
			AdVedioCallBack.Instance.SetCallback(VideoCallback_End);
		}
	}
	
	public virtual void ui_quit()
	{
		StartCoroutine(quit());
	}
	
	public virtual IEnumerator quit()
	{
		ad_off();
		button_all.SetActive(false);
		is_mission = false;
		score_bar_tween.PlayReverse();
		uibar_tween.PlayReverse();
		yield return new WaitForSeconds(2);
		loading.levelname = "mainbar";
		Application.LoadLevel("loading");
	}
	
	/// <summary>
	/// ai_dead is a coroutine, so it runs only when it is started with StartCoroutine.
	/// </summary>
	public virtual IEnumerator ai_dead()
	{
		killed++;
		refresh_ui();
		if (killed == ai_count)
		{
			mission_complete();
		}
		// For example, with ai_count 10 and first_wave 6, the sixth kill spawns the rest after 2
		// s; setting first_wave to -1 keeps this from firing again.
		if (killed == first_wave)
		{
			yield return new WaitForSeconds(2);
			ship_born.born_ai_last();
			first_wave = -1;
		}
	}
	
	public virtual void player_dead()
	{
		if (is_mission)
		{
			mission_failed();
		}
	}
	
	public virtual void refresh_ui()
	{
		mission_uilabel.text = killed + " / " + ai_count;
	}
	
	public virtual void mission_complete()
	{
		// battle_finish lets only the first of mission_complete or mission_failed start a report.
		if (!battle_finish)
		{
			battle_finish = true;
			StartCoroutine(battle_report(0));
		}
	}
	
	public virtual void mission_failed()
	{
		if (!battle_finish)
		{
			battle_finish = true;
			StartCoroutine(battle_report(1));
		}
	}
	
	public virtual IEnumerator battle_report(int type_in)
	{
		ad_off();
		button_all.SetActive(false);
		music.GetComponent<AudioSource>().enabled = false;
		score_bar_tween.PlayReverse();
		uibar_tween.PlayReverse();
		yield return new WaitForSeconds(1);
		final_score_bar_tween.PlayForward();
		if (type_in == 0)
		{
			// The volume is 1 minus the "music" setting, so a setting of 1 plays it at volume 0.
			AudioSource.PlayClipAtPoint(win_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("music"));
		}
		else if (type_in == 1)
		{
			AudioSource.PlayClipAtPoint(lose_audio, Vector3.zero, 1 - PlayerPrefs.GetInt("music"));
		}
		yield return new WaitForSeconds(1.5f);
		report.SetActive(true);
		ui_report_sound();
		yield return new WaitForSeconds(0.3f);
		ship_killed.SetActive(true);
		ui_report_sound();
		yield return new WaitForSeconds(0.3f);
		ship_killed_uilabel.text = killed.ToString();
		ui_report_sound();
		yield return new WaitForSeconds(0.3f);
		rewards.SetActive(true);
		ui_report_sound();
		yield return new WaitForSeconds(0.3f);
		money_mark.SetActive(true);
		ui_report_sound();
		yield return new WaitForSeconds(0.3f);
		rewards_uilabel.text = rewards_count(type_in).ToString();
		ui_report_sound();
		yield return new WaitForSeconds(1);
		if (type_in == 0)
		{
			win_mark.SetActive(true);
		}
		else if (type_in == 1)
		{
			lose_mark.SetActive(true);
		}
		is_mission = false;
		yield return new WaitForSeconds(3);
		final_score_bar_tween.PlayReverse();
		show_ad_inter();
		yield return new WaitForSeconds(1.5f);
		loading.levelname = "mainbar";
		Application.LoadLevel("loading");
	}
	
	public virtual int rewards_count(int type_in)
	{
		int reward = 0;
		if (type_in == 0)
		{
			// For example, stage 1 mission 6 gives 1800 + 900 + 800 = 3500, then ×1.5 = 5250;
			// mission 12 doubles the base. A loss pays 50 + 100·stage.
			reward = cur_stage * 1800 + cur_mission * 150 + 800;
			if (cur_mission == 6)
			{
				reward = (int) (reward * 1.5f);
			}
			else if (cur_mission == 12)
			{
				reward *= 2;
			}
		}
		else if (type_in == 1)
		{
			reward = 50 + cur_stage * 100;
		}
		// Progress is stored as stage·12 + mission. Replaying an already-cleared mission pays only
		// the loss amount; for example, stored 15 with stage 1 mission 3 (15) gives 150.
		if (PlayerPrefs.GetInt("mission") >= cur_stage * 12 + cur_mission)
		{
			reward = 50 + cur_stage * 100;
		}
		int money = PlayerPrefs.GetInt("money");
		Debug.Log("+++ GameEnd !!!");
		Adunion4Unity.score = reward;
		Adunion4Unity.Instance.ShowEndIcon();
		// Coins are credited here, so every call to rewards_count adds money again.
		PlayerPrefs.SetInt("money", money + reward);
		// Stored progress moves forward only on a win past the saved index.
		if (type_in == 0 && (cur_stage * 12 + cur_mission > PlayerPrefs.GetInt("mission")))
		{
			PlayerPrefs.SetInt("mission", cur_stage * 12 + cur_mission);
		}
		return reward;
	}
	
	public virtual void ui_report_sound()
	{
		AudioSource.PlayClipAtPoint(report_sound, Vector3.zero, 1 - PlayerPrefs.GetInt("sound"));
	}
	
	public virtual void checkad()
	{
		// Every step assigns showad, so its final value comes only from "didiap": 0 turns ads on
		// and anything else turns them off. The earlier elapsed-time check can also save "ad" as
		// 1.
		if (!loading.showad)
		{
			TimeSpan timeSpan = default(TimeSpan);
			timeSpan = DateTime.Now - DateTime.Parse("6/5/2014 1:00:00 AM");
			if (timeSpan.TotalSeconds > 1.0)
			{
				loading.showad = true;
				PlayerPrefs.SetInt("ad", 1);
			}
		}
		if (PlayerPrefs.GetInt("ad") == 1)
		{
			loading.showad = true;
		}
		else
		{
			loading.showad = false;
		}
		if (PlayerPrefs.GetInt("didiap") == 0)
		{
			loading.showad = true;
		}
		else
		{
			loading.showad = false;
		}
	}
	
	public virtual void ad_show()
	{
		if (PlayerPrefs.GetInt("didiap") == 0 && Screen.width > 1200)
		{
		}
	}
	
	public virtual void ad_off()
	{
		AdMobAndroid.destroyBanner();
	}
	
	public virtual void ad_new()
	{
		if (loading.showad)
		{
			AdMobAndroid.refreshAd();
		}
	}
	
	public virtual void ad_setup()
	{
		AdMobAndroid.requestInterstitial("ca-app-pub-0000000000000000/0000000000");
	}
	
	public virtual void show_ad_inter()
	{
		// An interstitial is displayed only if one has loaded and no purchase has been made.
		if (AdMobAndroid.isInterstitialReady() && PlayerPrefs.GetInt("didiap") == 0)
		{
			AdMobAndroid.displayInterstitial();
		}
	}
	
	public virtual void Main()
	{
		// Calls ad_new every 40 s after a 40 s delay; the banner refreshes only while showad is
		// true.
		InvokeRepeating("ad_new", 40, 40);
	}
	
	public void VideoCallback_End()
	{
		Adunion4Unity.Instance.EndCallback();
	}
}
