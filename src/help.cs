/*
 * Plays a timed tutorial. Start fades in a texture chosen by orientation and language and may
 * start the music. It then shows each help_all page in turn, calling off_help first to hide the
 * others, and finally loads the "loading" scene with "mainbar" as the next level. help_id walks
 * indices 0 to 6, so help_all needs at least seven pages.
 */
using System;
using System.Collections;
using UnityEngine;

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
		// The texture name is "help" or "helpp" plus the language number; for example, portrait 1
		// and language 2 load "helpp2".
		if (PlayerPrefs.GetInt("portrait") == 0)
			iTween.CameraFadeAdd(Resources.Load<Texture2D>("help" + PlayerPrefs.GetInt("language")));
		else
			iTween.CameraFadeAdd(Resources.Load<Texture2D>("helpp" + PlayerPrefs.GetInt("language")));
		if (PlayerPrefs.GetInt("music") == 1 && PlayerPrefs.GetInt("mute") != 1)
			GameObject.Find("music_script").BroadcastMessage("Play");
		yield return new WaitForSeconds(2);
		// The "help" flag is set to 1 as soon as the first page appears.
		PlayerPrefs.SetInt("help", 1);
		off_help();
		help_all[help_id].SetActive(true);
		help_id++;
		yield return new WaitForSeconds(4);
		// player_ship_id is ingame's static field, so this value carries into later scenes.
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
		// loading reads the static levelname after its own one-second delay, so it has to be set
		// before LoadLevel.
		loading.levelname = "mainbar";
		Application.LoadLevel("loading");
	}
	
	public virtual void off_help()
	{
		foreach (GameObject help_page in help_all)
			help_page.SetActive(false);
	}
	
	public virtual void Main()
	{
	}
}
