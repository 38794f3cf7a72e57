using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class help : MonoBehaviour
{
	public GameObject[] help_all;
	
	public int help_id;
	
	public help()
	{
	}
	
	public virtual IEnumerator Start()
	{
		RenderSettings.fog = false;
		if (PlayerPrefs.GetInt("portrait") == 0)
			iTween.CameraFadeAdd(Resources.Load<Texture2D>(Boo.Lang.Runtime.RuntimeServices.op_Addition("help", PlayerPrefs.GetInt("language").ToString())));
		else
			iTween.CameraFadeAdd(Resources.Load<Texture2D>(Boo.Lang.Runtime.RuntimeServices.op_Addition("helpp", PlayerPrefs.GetInt("language").ToString())));
		if (PlayerPrefs.GetInt("music") == 1 && PlayerPrefs.GetInt("mute") != 1)
			GameObject.Find("music_script").BroadcastMessage("Play");
		yield return new WaitForSeconds(2);
		PlayerPrefs.SetInt("help", 1);
		off_help();
		help_all[help_id].SetActive(true);
		help_id++;
		yield return new WaitForSeconds(4);
		ingame.player_ship_id = 0;
		off_help();
		help_all[help_id].SetActive(true);
		help_id++;
		yield return new WaitForSeconds(5);
		off_help();
		help_all[help_id].SetActive(true);
		help_id++;
		yield return new WaitForSeconds(4);
		off_help();
		help_all[help_id].SetActive(true);
		help_id++;
		yield return new WaitForSeconds(12);
		off_help();
		help_all[help_id].SetActive(true);
		help_id++;
		yield return new WaitForSeconds(6);
		off_help();
		help_all[help_id].SetActive(true);
		help_id++;
		yield return new WaitForSeconds(6);
		off_help();
		help_all[help_id].SetActive(true);
		yield return new WaitForSeconds(6);
		off_help();
		loading.levelname = "mainbar";
		Application.LoadLevel("loading");
	}
	
	public virtual void off_help()
	{
		GameObject[] array = help_all;
		int num = 0;
		int length = array.Length;
		while (num < length)
		{
			GameObject gameObject = array[num];
			gameObject.SetActive(false);
			num++;
		}
	}
	
	public virtual void Main()
	{
	}
}
