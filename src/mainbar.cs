/*
 * Drives the main menu scene: it reads and writes saved progress in PlayerPrefs, shows the ship
 * hangar, settings and mission map, and hands off to other scenes. Start picks the ship, seeds
 * first-run values, then calls refresh_mission, refresh_ship and refresh_config to draw every
 * panel from saved state. Button handlers change PlayerPrefs and then call the matching refresh
 * method, so the labels mirror storage rather than fields. Update polls for rewarded-video
 * requests and eases the camera toward the selected ship. Scene changes go through coroutines that
 * play the dangban1 and dangban2 tweens in reverse, wait two seconds, then load.
 */
using UnityEngine;

[System.Serializable]
public partial class mainbar : MonoBehaviour {

	public GameObject rating_bar;
	public UILabel fire_count_uilabel;
	public UILabel missile_count_uilabel;
	public UILabel air_count_uilabel;
	public UILabel sheild_count_uilabel;
	public GameObject cam;
	/// <summary>
	/// Camera x target per ship, indexed by ship_id; ui_next_ship lets ship_id reach 8, so this
	/// array needs at least nine entries.
	/// </summary>
	public float[] cam_pos_x;
	public UISprite music_spirte;
	public UISprite sound_spirte;
	public UISprite shadow_spirte;
	public UILabel graphic_uilabel;
	public UILabel contrl_uilabel;
	public UILabel money_uilabel;
	public GameObject speed_button;
	public GameObject armor_button;
	public GameObject damage_button;
	public GameObject reload_button;
	public GameObject speed_bar;
	public GameObject armor_bar;
	public GameObject reload_bar;
	public GameObject damage_bar;
	public GameObject ship_back_button;
	public GameObject ship_upgrade_button;
	public GameObject ship_upgrade_bar;
	public GameObject ship_buy_button;
	public GameObject ship_lock;
	public GameObject ship_price_bar;
	public UILabel ship_name_uilabel;
	public UILabel ship_speed_uilabel;
	public UILabel ship_armor_uilabel;
	public UILabel ship_damage_uilabel;
	public UILabel ship_reload_uilabel;
	public UILabel speed_level_uilabel;
	public UILabel armor_level_uilabel;
	public UILabel damage_level_uilabel;
	public UILabel reload_level_uilabel;
	public UILabel speed_price_uilabel;
	public UILabel armor_price_uilabel;
	public UILabel damage_price_uilabel;
	public UILabel reload_price_uilabel;
	public UILabel ship_price_uilabel;
	/// <summary>
	/// Ship currently shown in the hangar, from 0 to 8; it may be ahead of the saved "ship_id",
	/// which is the highest ship bought.
	/// </summary>
	public int ship_id;
	public ship_data ship_data;
	/// <summary>
	/// 1-based mission number within the current stage, set by the ui_mission_XX handlers before
	/// go_mission.
	/// </summary>
	public int mission;
	/// <summary>
	/// 0-based stage page shown on the mission map, from 0 to 5, set by ui_stage_XX.
	/// </summary>
	public int stage;
	public GameObject dangban1;
	public GameObject dangban2;
	public GameObject state_bar;
	public UILabel mission_stage_uilabel;
	/// <summary>
	/// Six percentage labels, one per stage, filled by refresh_mission.
	/// </summary>
	public UILabel[] stage_complete;
	public GameObject mission_bar;
	/// <summary>
	/// Twelve lock markers for the current stage page; their active state is also read back by the
	/// ui_mission_XX handlers to refuse locked missions.
	/// </summary>
	public GameObject[] mission_lock;
	public GameObject[] mission_complete;
	/// <summary>
	/// Played for refused actions at volume 1 minus the "sound" pref, so a saved 1 (sound off)
	/// plays it at zero volume.
	/// </summary>
	public AudioClip no_audio;

	public virtual void Start () {
		Adunion4Unity.Instance.CloseBanner();
		// A nonzero ingame.player_ship_id, set by go_mission before a battle, keeps the hangar on
		// the ship that was just flown; zero falls back to the saved ship.
		if (ingame.player_ship_id != 0)
			ship_id = ingame.player_ship_id;
		else
			ship_id = PlayerPrefs.GetInt("ship_id");
		// A stored height of 0 marks the first run: the native screen size is saved once as the
		// base that refresh_config and ui_graphic scale down, and control starts at 1.0. This must
		// run before refresh_config.
		if (PlayerPrefs.GetInt("height") == 0) {
			PlayerPrefs.SetInt("height", Screen.height);
			PlayerPrefs.SetInt("width", Screen.width);
			PlayerPrefs.SetFloat("control", 1);
		}
		// ui_go_rating stores 1; the next Start pays the 5000 bonus and moves the flag to 2, so
		// this branch does not repeat unless the flag is set to 1 again.
		if (PlayerPrefs.GetInt("rating") == 1) {
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money")+5000);
			PlayerPrefs.SetInt("rating", 2);
		}
		refresh_mission();
		refresh_ship();
		refresh_config();
	}

	/// <summary>
	/// Polls four rewarded-video requests each frame; for each that matches, it shows the ad with
	/// id "14" and registers the method to be called back.
	/// </summary>
	public virtual void Update () {
		if (AdVedioCallBack.Instance.CheckVideo(AdVedioCallBack.Video.Ship)){
				Adunion4Unity.Instance.ShowVideoAd("14");
				AdVedioCallBack.Instance.SetCallback(new System.Action(VideoCallback_Ship));
			}
			if (AdVedioCallBack.Instance.CheckVideo(AdVedioCallBack.Video.Upgrade)){
				Adunion4Unity.Instance.ShowVideoAd("14");
				AdVedioCallBack.Instance.SetCallback(new System.Action(VideoCallback_Upgrade));
			}
			if (AdVedioCallBack.Instance.CheckVideo(AdVedioCallBack.Video.First)){
				Adunion4Unity.Instance.ShowVideoAd("14");
				AdVedioCallBack.Instance.SetCallback(new System.Action(VideoCallback_First));
			}
			// Buy requests share VideoCallback_First, which tells them apart by
			// AdVedioCallBack.type and pays 50000 instead of 5000.
			if (AdVedioCallBack.Instance.CheckVideo(AdVedioCallBack.Video.Buy)){
				Adunion4Unity.Instance.ShowVideoAd("14");
				AdVedioCallBack.Instance.SetCallback(new System.Action(VideoCallback_First));
			}
		Vector3 position = cam.transform.position;
		// Lerp with t = deltaTime*5 moves the camera part of the way each frame, so it eases in;
		// at 60 fps t is about 0.083, covering roughly 8% of the remaining gap per frame.
		position.x = Mathf.Lerp(cam.transform.position.x, cam_pos_x[ship_id], Time.deltaTime*5);
		cam.transform.position = position;
	}

	public virtual void ui_ad01 () {
	}

	public virtual void ui_ad02 () {
	}

	public virtual void ui_ad03 () {
	}

	public virtual void ui_ad04 () {
	}

	public virtual void ui_more_game () {
	}

	/// <summary>
	/// Setting 1 defers the 5000 reward to the next Start; the no-rating path stores 2 directly and
	/// gets nothing.
	/// </summary>
	public virtual void ui_go_rating () {
		PlayerPrefs.SetInt("rating", 1);
		rating_bar.SetActive(false);
	}

	public virtual void ui_no_rating () {
		PlayerPrefs.SetInt("rating", 2);
		rating_bar.SetActive(false);
	}

	public virtual void ui_go_help () {
		StartCoroutine(go_help());
	}

	/// <summary>
	/// Both panel tweens play backward together; the two-second wait gives them time to finish
	/// before the loading scene is opened with "help" stored in loading.levelname.
	/// </summary>
	public virtual System.Collections.IEnumerator go_help () {
		TweenPosition TweenPosition = null;
		TweenPosition = (TweenPosition)dangban1.GetComponent("TweenPosition");
		TweenPosition.PlayReverse();
		TweenPosition = (TweenPosition)dangban2.GetComponent("TweenPosition");
		TweenPosition.PlayReverse();
		yield return new WaitForSeconds(2);
		loading.levelname = "help";
		Application.LoadLevel("loading");
	}

	public virtual void refresh_config () {
		if (PlayerPrefs.GetInt("music") == 0)
			music_spirte.spriteName = "on";
		else
			music_spirte.spriteName = "off";
		if (PlayerPrefs.GetInt("sound") == 0)
			sound_spirte.spriteName = "on";
		else
			sound_spirte.spriteName = "off";
		// 0 is HIGH at the saved native size, 1 is MID at 70% and 2 is LOW at 35%; for a stored
		// 1920x1080 that is 1344x756 and 672x378. Any other value leaves the label and resolution
		// unchanged.
		if (PlayerPrefs.GetInt("graphic") == 0) {
			graphic_uilabel.text = "HIGH";
			Screen.SetResolution(PlayerPrefs.GetInt("width")*1, PlayerPrefs.GetInt("height")*1, true);
		} else if (PlayerPrefs.GetInt("graphic") == 1) {
			graphic_uilabel.text = "MID";
			Screen.SetResolution((int)(PlayerPrefs.GetInt("width")*0.7f), (int)(PlayerPrefs.GetInt("height")*0.7f), true);
		} else if (PlayerPrefs.GetInt("graphic") == 2) {
			graphic_uilabel.text = "LOW";
			Screen.SetResolution((int)(PlayerPrefs.GetInt("width")*0.35f), (int)(PlayerPrefs.GetInt("height")*0.35f), true);
		}
		if (PlayerPrefs.GetInt("shadow") == 0)
			shadow_spirte.spriteName = "off";
		else
			shadow_spirte.spriteName = "on";
		contrl_uilabel.text = PlayerPrefs.GetFloat("control").ToString("f1");
	}

	/// <summary>
	/// Same backward tweens as go_help, but the two-second wait runs in the quit coroutine before
	/// Application.Quit.
	/// </summary>
	public virtual void ui_quit () {
		print("+++ ui_quit");
		TweenPosition TweenPosition = null;
		TweenPosition = (TweenPosition)dangban1.GetComponent("TweenPosition");
		TweenPosition.PlayReverse();
		TweenPosition = (TweenPosition)dangban2.GetComponent("TweenPosition");
		TweenPosition.PlayReverse();
		StartCoroutine(quit());
	}

	public virtual System.Collections.IEnumerator quit () {
		yield return new WaitForSeconds(2);
		Application.Quit();
	}

	public virtual void ui_music () {
		if (PlayerPrefs.GetInt("music") == 0) {
			PlayerPrefs.SetInt("music", 1);
			music_spirte.spriteName = "off";
		} else {
			PlayerPrefs.SetInt("music", 0);
			music_spirte.spriteName = "on";
		}
	}

	public virtual void ui_sound () {
		if (PlayerPrefs.GetInt("sound") == 0) {
			PlayerPrefs.SetInt("sound", 1);
			sound_spirte.spriteName = "off";
		} else {
			PlayerPrefs.SetInt("sound", 0);
			sound_spirte.spriteName = "on";
		}
	}

	/// <summary>
	/// Cycles 0 to 1 to 2 and back to 0, that is HIGH to MID to LOW to HIGH, applying the same
	/// scale factors as refresh_config.
	/// </summary>
	public virtual void ui_graphic () {
		if (PlayerPrefs.GetInt("graphic") == 0) {
			PlayerPrefs.SetInt("graphic", 1);
			Screen.SetResolution((int)(PlayerPrefs.GetInt("width")*0.7f), (int)(PlayerPrefs.GetInt("height")*0.7f), true);
			graphic_uilabel.text = "MID";
		} else if (PlayerPrefs.GetInt("graphic") == 1) {
			PlayerPrefs.SetInt("graphic", 2);
			Screen.SetResolution((int)(PlayerPrefs.GetInt("width")*0.35f), (int)(PlayerPrefs.GetInt("height")*0.35f), true);
			graphic_uilabel.text = "LOW";
		} else if (PlayerPrefs.GetInt("graphic") == 2) {
			PlayerPrefs.SetInt("graphic", 0);
			Screen.SetResolution(PlayerPrefs.GetInt("width")*1, PlayerPrefs.GetInt("height")*1, true);
			graphic_uilabel.text = "HIGH";
		}
	}

	public virtual void ui_shadow () {
		if (PlayerPrefs.GetInt("shadow") == 0) {
			PlayerPrefs.SetInt("shadow", 1);
			shadow_spirte.spriteName = "on";
		} else {
			PlayerPrefs.SetInt("shadow", 0);
			shadow_spirte.spriteName = "off";
		}
	}

	/// <summary>
	/// Steps by 0.1 while below 2, so it can reach about 2.0; ui_control_sub stops once the value
	/// is 0.1 or less. Float addition can leave values like 1.9999999, which the one-decimal label
	/// hides.
	/// </summary>
	public virtual void ui_control_add () {
		if (PlayerPrefs.GetFloat("control") < 2) {
			PlayerPrefs.SetFloat("control", PlayerPrefs.GetFloat("control")+0.1f);
			contrl_uilabel.text = PlayerPrefs.GetFloat("control").ToString("f1");
		}
	}

	public virtual void ui_control_sub () {
		if (PlayerPrefs.GetFloat("control") > 0.1f) {
			PlayerPrefs.SetFloat("control", PlayerPrefs.GetFloat("control")-0.1f);
			contrl_uilabel.text = PlayerPrefs.GetFloat("control").ToString("f1");
		}
	}

	/// <summary>
	/// Cost of the next level is ship_price * 0.075 * (level + 1): for a 10000 ship at level 2 that
	/// is 10000*0.075*3 = 2250. When money covers it, the money is reduced, the per-ship key
	/// "shiplv&lt;id&gt;speed" rises by one and refresh_ship redraws. Otherwise the refusal sound
	/// plays and the upgrade video icon is offered.
	/// </summary>
	public virtual void ui_upgrade_speed () {
		if (PlayerPrefs.GetInt("money") >= ship_data.dx[ship_id].ship_price*0.075f*(PlayerPrefs.GetInt("shiplv" + ship_id + "speed")+1)) {
			PlayerPrefs.SetInt("money", (int)(PlayerPrefs.GetInt("money")-ship_data.dx[ship_id].ship_price*0.075f*(PlayerPrefs.GetInt("shiplv" + ship_id + "speed")+1)+1));
			print((PlayerPrefs.GetInt("money")-ship_data.dx[ship_id].ship_price*0.075f*(PlayerPrefs.GetInt("shiplv" + ship_id + "speed")+1)));
			PlayerPrefs.SetInt("shiplv" + ship_id + "speed", PlayerPrefs.GetInt("shiplv" + ship_id + "speed")+1);
			refresh_ship();
		} else {
			AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1-PlayerPrefs.GetInt("sound"));
			Adunion4Unity.Instance.ShowVideoIcon("upgrade_icon");
		}
	}

	/// <summary>
	/// Same cost rule and flow as ui_upgrade_speed, on the armor level key.
	/// </summary>
	public virtual void ui_upgrade_armor () {
		if (PlayerPrefs.GetInt("money") >= ship_data.dx[ship_id].ship_price*0.075f*(PlayerPrefs.GetInt("shiplv" + ship_id + "armor")+1)) {
			PlayerPrefs.SetInt("money", (int)(PlayerPrefs.GetInt("money")-ship_data.dx[ship_id].ship_price*0.075f*(PlayerPrefs.GetInt("shiplv" + ship_id + "armor")+1)+1));
			PlayerPrefs.SetInt("shiplv" + ship_id + "armor", PlayerPrefs.GetInt("shiplv" + ship_id + "armor")+1);
			refresh_ship();
		} else {
			AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1-PlayerPrefs.GetInt("sound"));
			Adunion4Unity.Instance.ShowVideoIcon("upgrade_icon");
		}
	}

	public virtual void ui_upgrade_damage () {
		if (PlayerPrefs.GetInt("money") >= ship_data.dx[ship_id].ship_price*0.075f*(PlayerPrefs.GetInt("shiplv" + ship_id + "damage")+1)) {
			PlayerPrefs.SetInt("money", (int)(PlayerPrefs.GetInt("money")-ship_data.dx[ship_id].ship_price*0.075f*(PlayerPrefs.GetInt("shiplv" + ship_id + "damage")+1)+1));
			PlayerPrefs.SetInt("shiplv" + ship_id + "damage", PlayerPrefs.GetInt("shiplv" + ship_id + "damage")+1);
			refresh_ship();
		} else {
			AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1-PlayerPrefs.GetInt("sound"));
			Adunion4Unity.Instance.ShowVideoIcon("upgrade_icon");
		}
	}

	public virtual void ui_upgrade_reload () {
		if (PlayerPrefs.GetInt("money") >= ship_data.dx[ship_id].ship_price*0.075f*(PlayerPrefs.GetInt("shiplv" + ship_id + "reload")+1)) {
			PlayerPrefs.SetInt("money", (int)(PlayerPrefs.GetInt("money")-ship_data.dx[ship_id].ship_price*0.075f*(PlayerPrefs.GetInt("shiplv" + ship_id + "reload")+1)+1));
			PlayerPrefs.SetInt("shiplv" + ship_id + "reload", PlayerPrefs.GetInt("shiplv" + ship_id + "reload")+1);
			refresh_ship();
		} else {
			AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1-PlayerPrefs.GetInt("sound"));
			Adunion4Unity.Instance.ShowVideoIcon("upgrade_icon");
		}
	}

	/// <summary>
	/// Clamps at 8; browsing past owned ships is allowed, and refresh_ship then shows the lock and
	/// buy controls.
	/// </summary>
	public virtual void ui_next_ship () {
		ship_id ++;
		if (ship_id > 8)
			ship_id = 8;
		refresh_ship();
	}

	public virtual void ui_previouse_ship () {
		ship_id --;
		if (ship_id < 0)
			ship_id = 0;
		refresh_ship();
	}

	/// <summary>
	/// Buying stores the browsed index as the saved ship_id; because refresh_ship treats every
	/// index up to that value as owned, buying ship 5 while owning up to 2 also marks 3 and 4 as
	/// owned.
	/// </summary>
	public virtual void ui_buy_ship () {
		if (PlayerPrefs.GetInt("money") >= ship_data.dx[ship_id].ship_price) {
			PlayerPrefs.SetInt("ship_id", ship_id);
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money")-ship_data.dx[ship_id].ship_price);
			refresh_ship();
		} else
			AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1-PlayerPrefs.GetInt("sound"));
	}

	/// <summary>
	/// Returns from browsing an unowned ship to the highest owned one; an owned selection is kept.
	/// </summary>
	public virtual void ui_ship_back () {
		if (ship_id > PlayerPrefs.GetInt("ship_id"))
			ship_id = PlayerPrefs.GetInt("ship_id");
		refresh_ship();
	}

	/// <summary>
	/// Redraws the whole hangar panel from ship_data.dx[ship_id] and the four per-ship level keys,
	/// so it is called after any change to money, levels or the selection.
	/// </summary>
	public virtual void refresh_ship () {
		ship_info ship = ship_data.dx[ship_id];
		int speed_level = PlayerPrefs.GetInt("shiplv" + ship_id + "speed");
		int armor_level = PlayerPrefs.GetInt("shiplv" + ship_id + "armor");
		int damage_level = PlayerPrefs.GetInt("shiplv" + ship_id + "damage");
		int reload_level = PlayerPrefs.GetInt("shiplv" + ship_id + "reload");
		money_uilabel.text = PlayerPrefs.GetInt("money").ToString();
		ship_name_uilabel.text = ship.ship_name;
		// Each level adds 7% of the base value: speed 20 at level 3 shows 20 + 3*20*0.07 = 24.2.
		ship_speed_uilabel.text = (ship.ship_speed + speed_level*ship.ship_speed*0.07f).ToString("f1");
		ship_armor_uilabel.text = (ship.ship_armor + armor_level*ship.ship_armor*0.07f).ToString("f1");
		ship_damage_uilabel.text = (ship.ship_damage + damage_level*ship.ship_damage*0.07f).ToString("f1");
		// Reload falls by 7% of base per level instead: base 2.0 at level 5 shows 2.0 - 0.7 = 1.3.
		ship_reload_uilabel.text = (ship.ship_reload - reload_level*ship.ship_reload*0.07f).ToString("f1");
		speed_level_uilabel.text = speed_level.ToString();
		armor_level_uilabel.text = armor_level.ToString();
		damage_level_uilabel.text = damage_level.ToString();
		reload_level_uilabel.text = reload_level.ToString();
		// Price labels truncate the same cost formula the upgrade methods compare against.
		speed_price_uilabel.text = ((int)(ship.ship_price*0.075f*(speed_level+1))).ToString();
		armor_price_uilabel.text = ((int)(ship.ship_price*0.075f*(armor_level+1))).ToString();
		damage_price_uilabel.text = ((int)(ship.ship_price*0.075f*(damage_level+1))).ToString();
		reload_price_uilabel.text = ((int)(ship.ship_price*0.075f*(reload_level+1))).ToString();
		ship_price_uilabel.text = ship.ship_price.ToString();
		fire_count_uilabel.text = ship.ship_fire_count.ToString();
		missile_count_uilabel.text = ship.ship_missile_count.ToString();
		air_count_uilabel.text = ship.ship_aircraft_count.ToString();
		sheild_count_uilabel.text = ship.ship_sheild_count.ToString();
		// Ownership is by order: any ship index up to the saved ship_id counts as owned, which
		// shows upgrade controls and hides lock, buy, price and back.
		bool owned = ship_id <= PlayerPrefs.GetInt("ship_id");
		ship_upgrade_button.SetActive(owned);
		ship_upgrade_bar.SetActive(owned);
		speed_button.SetActive(owned);
		armor_button.SetActive(owned);
		damage_button.SetActive(owned);
		reload_button.SetActive(owned);
		ship_lock.SetActive(!owned);
		ship_buy_button.SetActive(!owned);
		ship_price_bar.SetActive(!owned);
		ship_back_button.SetActive(!owned);
	}

	/// <summary>
	/// Saved "mission" is read as a running count of cleared missions; stage s covers zero-based
	/// indices 12s to 12s+11.
	/// </summary>
	public virtual void refresh_mission () {
		mission_stage_uilabel.text = "STAGE 0" + (stage+1);
		for (int i = 0; i < 12; i++) {
			// Mission i is complete when the count exceeds its index and unlocked when the count
			// reaches it: with count 14 on stage 1, i=1 is complete (14 >= 14), i=2 is open but
			// not complete (it needs 14 to unlock, 15 to complete), and i=3 is locked.
			if (PlayerPrefs.GetInt("mission") >= i+stage*12+1)
				mission_complete[i].SetActive(true);
			else
				mission_complete[i].SetActive(false);
			if (PlayerPrefs.GetInt("mission") >= i+stage*12)
				mission_lock[i].SetActive(false);
			else
				mission_lock[i].SetActive(true);
		}
		for (int i = 0; i < 6; i++) {
			float x = 0;
			// Each stage's share of the count, clamped to 0..12 and shown as a percentage: count
			// 14 gives stage 0 100.00 %, stage 1 16.67 % and later stages 0.00 %.
			x = Mathf.Clamp(PlayerPrefs.GetInt("mission")-12*i, 0, 12);
			x = x/12*100;
			stage_complete[i].text = x.ToString("f2") + " %";
		}
	}

	/// <summary>
	/// Writes the chosen stage, mission and ship into ingame's static fields before the wait, so
	/// they carry across the scene change; ingame.player_ship_id also keeps the hangar on this ship
	/// on return.
	/// </summary>
	public virtual System.Collections.IEnumerator go_mission () {
		TweenPosition TweenPosition = null;
		print("+++ default");
		TweenPosition = (TweenPosition)dangban1.GetComponent("TweenPosition");
		TweenPosition.PlayReverse();
		TweenPosition = (TweenPosition)dangban2.GetComponent("TweenPosition");
		TweenPosition.PlayReverse();
		ingame.is_mission = true;
		ingame.cur_stage = stage;
		ingame.cur_mission = mission;
		ingame.player_ship_id = ship_id;
		yield return new WaitForSeconds(2);
		loading.levelname = "battlefield";
		print("+++ case 2");
		Application.LoadLevel("loading");
	}

	public virtual void ui_stage_01 () {
		stage = 0;
		refresh_mission();
	}

	public virtual void ui_stage_02 () {
		stage = 1;
		refresh_mission();
	}

	public virtual void ui_stage_03 () {
		stage = 2;
		refresh_mission();
	}

	public virtual void ui_stage_04 () {
		stage = 3;
		refresh_mission();
	}

	public virtual void ui_stage_05 () {
		stage = 4;
		refresh_mission();
	}

	public virtual void ui_stage_06 () {
		stage = 5;
		refresh_mission();
	}

	/// <summary>
	/// The lock marker set by refresh_mission decides access, so the current stage page must have
	/// been refreshed first. An open mission slides the mission and state bars away and starts
	/// go_mission with mission 1.
	/// </summary>
	public virtual void ui_mission_01 () {
		if (mission_lock[0].activeSelf)
			AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1-PlayerPrefs.GetInt("sound"));
		else {
			TweenPosition TweenPosition = null;
			TweenPosition = (TweenPosition)mission_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			TweenPosition = (TweenPosition)state_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			mission = 1;
			StartCoroutine(go_mission());
		}
	}

	public virtual void ui_mission_02 () {
		if (mission_lock[1].activeSelf)
			AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1-PlayerPrefs.GetInt("sound"));
		else {
			TweenPosition TweenPosition = null;
			TweenPosition = (TweenPosition)mission_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			TweenPosition = (TweenPosition)state_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			mission = 2;
			StartCoroutine(go_mission());
		}
	}

	public virtual void ui_mission_03 () {
		if (mission_lock[2].activeSelf)
			AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1-PlayerPrefs.GetInt("sound"));
		else {
			TweenPosition TweenPosition = null;
			TweenPosition = (TweenPosition)mission_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			TweenPosition = (TweenPosition)state_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			mission = 3;
			StartCoroutine(go_mission());
		}
	}

	public virtual void ui_mission_04 () {
		if (mission_lock[3].activeSelf)
			AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1-PlayerPrefs.GetInt("sound"));
		else {
			TweenPosition TweenPosition = null;
			TweenPosition = (TweenPosition)mission_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			TweenPosition = (TweenPosition)state_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			mission = 4;
			StartCoroutine(go_mission());
		}
	}

	public virtual void ui_mission_05 () {
		if (mission_lock[4].activeSelf)
			AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1-PlayerPrefs.GetInt("sound"));
		else {
			TweenPosition TweenPosition = null;
			TweenPosition = (TweenPosition)mission_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			TweenPosition = (TweenPosition)state_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			mission = 5;
			StartCoroutine(go_mission());
		}
	}

	public virtual void ui_mission_06 () {
		if (mission_lock[5].activeSelf)
			AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1-PlayerPrefs.GetInt("sound"));
		else {
			TweenPosition TweenPosition = null;
			TweenPosition = (TweenPosition)mission_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			TweenPosition = (TweenPosition)state_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			mission = 6;
			StartCoroutine(go_mission());
		}
	}

	public virtual void ui_mission_07 () {
		if (mission_lock[6].activeSelf)
			AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1-PlayerPrefs.GetInt("sound"));
		else {
			TweenPosition TweenPosition = null;
			TweenPosition = (TweenPosition)mission_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			TweenPosition = (TweenPosition)state_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			mission = 7;
			StartCoroutine(go_mission());
		}
	}

	public virtual void ui_mission_08 () {
		if (mission_lock[7].activeSelf)
			AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1-PlayerPrefs.GetInt("sound"));
		else {
			TweenPosition TweenPosition = null;
			TweenPosition = (TweenPosition)mission_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			TweenPosition = (TweenPosition)state_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			mission = 8;
			StartCoroutine(go_mission());
		}
	}

	public virtual void ui_mission_09 () {
		if (mission_lock[8].activeSelf)
			AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1-PlayerPrefs.GetInt("sound"));
		else {
			TweenPosition TweenPosition = null;
			TweenPosition = (TweenPosition)mission_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			TweenPosition = (TweenPosition)state_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			mission = 9;
			StartCoroutine(go_mission());
		}
	}

	public virtual void ui_mission_10 () {
		if (mission_lock[9].activeSelf)
			AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1-PlayerPrefs.GetInt("sound"));
		else {
			TweenPosition TweenPosition = null;
			TweenPosition = (TweenPosition)mission_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			TweenPosition = (TweenPosition)state_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			mission = 10;
			StartCoroutine(go_mission());
		}
	}

	public virtual void ui_mission_11 () {
		if (mission_lock[10].activeSelf)
			AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1-PlayerPrefs.GetInt("sound"));
		else {
			TweenPosition TweenPosition = null;
			TweenPosition = (TweenPosition)mission_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			TweenPosition = (TweenPosition)state_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			mission = 11;
			StartCoroutine(go_mission());
		}
	}

	/// <summary>
	/// Last slot on a stage page; with refresh_mission's indexing it is index 12s+11 overall, while
	/// mission here stays 12.
	/// </summary>
	public virtual void ui_mission_12 () {
		if (mission_lock[11].activeSelf)
			AudioSource.PlayClipAtPoint(no_audio, Vector3.zero, 1-PlayerPrefs.GetInt("sound"));
		else {
			TweenPosition TweenPosition = null;
			TweenPosition = (TweenPosition)mission_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			TweenPosition = (TweenPosition)state_bar.GetComponent("TweenPosition");
			TweenPosition.PlayReverse();
			mission = 12;
			StartCoroutine(go_mission());
		}
	}

	/// <summary>
	/// Adds a fixed amount of money for purchase type 0 to 8 or 10; type 9 or any other value adds
	/// nothing. refresh_ship runs either way, which also updates the money label.
	/// </summary>
	public virtual void finish_iab (int type) {
		if (type == 0)
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money")+10000);
		else if (type == 1)
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money")+29000);
		else if (type == 2)
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money")+60000);
		else if (type == 3)
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money")+125000);
		else if (type == 4)
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money")+310000);
		else if (type == 5)
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money")+650000);
		else if (type == 6)
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money")+250000);
		else if (type == 7)
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money")+1000000);
		else if (type == 8)
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money")+2500000);
		else if (type == 10)
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money")+2000);
		refresh_ship();
	}

	public virtual void Main () {
	}

	/// <summary>
	/// Hands the shown ship_id to Adunion4Unity.ShipCallback, then redraws from PlayerPrefs so any
	/// change there shows in the hangar.
	/// </summary>
	public void VideoCallback_Ship() {
		Adunion4Unity.Instance.ShipCallback(this.ship_id);
		this.refresh_ship();
	}
	
	/// <summary>
	/// Pays 5000 for the upgrade video and hides the video icon that the upgrade methods show when
	/// money is short.
	/// </summary>
	public void VideoCallback_Upgrade() {
		PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 5000);
		this.money_uilabel.text = PlayerPrefs.GetInt("money").ToString();
		Adunion4Unity.Instance.HiddenVideoIcon();
		Adunion4Unity.Instance.Toast("Congratulation! Get 5000 gears !");
		this.refresh_ship();
	}

	/// <summary>
	/// Serves both First and Buy requests: AdVedioCallBack.type equal to First pays 5000, any other
	/// type pays 50000. Unlike the other callbacks it updates only the money label, not the rest of
	/// the hangar.
	/// </summary>
	public void VideoCallback_First() {
		if (AdVedioCallBack.type == AdVedioCallBack.Video.First)
		{
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 5000);
			this.money_uilabel.text = PlayerPrefs.GetInt("money").ToString();
			Adunion4Unity.Instance.HiddenVideoIcon();
			Adunion4Unity.Instance.Toast("Congratulation! Get 5000 gears !");
		}else
		{
			PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 50000);
			this.money_uilabel.text = PlayerPrefs.GetInt("money").ToString();
			Adunion4Unity.Instance.HiddenVideoIcon();
			Adunion4Unity.Instance.Toast("Congratulation! Get 50000 gears !");
		}
	}
}
