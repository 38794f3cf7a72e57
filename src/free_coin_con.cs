/*
 * Offers free coins for watching a rewarded video and keeps its timing in PlayerPrefs. Start
 * stores the "freetime" and "setmultitime" timestamps on first run and resets "nextmulti" once 90
 * minutes have passed. Main schedules check_time every second to show the button, and the video
 * callback credits the coins through mainbar.
 */
using System;
using UnityEngine;

[Serializable]
public class free_coin_con : MonoBehaviour
{
	public UILabel next_time_uilabel;
	
	public GameObject free_coin_button;
	
	public mainbar mainbar;
	
	public free_coin_con()
	{
	}
	
	public virtual void Start()
	{
		get_ad();
		free_coin_button.SetActive(false);
		next_time_uilabel.gameObject.SetActive(false);
		// Timestamps are saved with DateTime.Now.ToString() and read back with DateTime.Parse, so
		// both use the current culture's date format.
		if (string.IsNullOrEmpty(PlayerPrefs.GetString("freetime")))
		{
			PlayerPrefs.SetString("freetime", DateTime.Now.ToString());
		}
		if (string.IsNullOrEmpty(PlayerPrefs.GetString("setmultitime")))
		{
			PlayerPrefs.SetString("setmultitime", DateTime.Now.ToString());
		}
		// 5400 seconds is 90 minutes; once "setmultitime" is that old, the wait multiplier
		// "nextmulti" goes back to 0.
		if ((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("setmultitime"))).TotalSeconds > 5400.0)
		{
			PlayerPrefs.SetInt("nextmulti", 0);
		}
	}
	
	public virtual void check_time()
	{
		TimeSpan timeSpan = DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("freetime"));
		int multi = PlayerPrefs.GetInt("nextmulti");
		// The wait is 35 + 15·multi² seconds minus the time since "freetime"; for example, multi 2
		// with 20 s elapsed gives 35 + 60 - 20 = 75 s, and the value is clamped at 0 below.
		int wait_seconds = (int) (35 + multi * multi * 15 - timeSpan.TotalSeconds);
		if (wait_seconds < 0)
		{
			wait_seconds = 0;
		}
		next_time_uilabel.text = "FREE COINS IN:" + wait_seconds + " s";
		free_coin_button.SetActive(true);
		free_coin_button.GetComponentInChildren<UILabel>().text = "ADS+2000";
		next_time_uilabel.gameObject.SetActive(false);
	}
	
	public virtual void ui_free_coin(int id)
	{
		// The video type is set and the callback registered around ShowVideoAd, so
		// VideoCallback_Free runs when AdVedioCallBack fires it.
		AdVedioCallBack.type = AdVedioCallBack.Video.Free;
		Adunion4Unity.Instance.ShowVideoAd("14");
		AdVedioCallBack.Instance.SetCallback(VideoCallback_Free);
	}
	
	public virtual void get_ad()
	{
	}
	
	public virtual void show_ad_inter()
	{
	}
	
	public virtual void Main()
	{
		InvokeRepeating("check_time", 1f, 1f);
	}
	
	public void VideoCallback_Free()
	{
		// finish_iab(10) is the mainbar entry that grants this reward; the toast announces 2000
		// coins.
		this.mainbar.finish_iab(10);
		Adunion4Unity.Instance.Toast("Congratulation! Get 2000 coins !");
	}
}
