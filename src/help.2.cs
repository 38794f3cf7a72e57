using UnityEngine;

public class help : MonoBehaviour {

	public virtual System.Collections.IEnumerator Start () {
		RenderSettings.fog = false;
		if (PlayerPrefs.GetInt("portrait") == 0)
			iTween.CameraFadeAdd(Resources.Load<Texture2D>(Boo.Lang.Runtime.RuntimeServices.op_Addition("help", PlayerPrefs.GetInt("language").ToString())));
		else
			iTween.CameraFadeAdd(Resources.Load<Texture2D>(Boo.Lang.Runtime.RuntimeServices.op_Addition("helpp", PlayerPrefs.GetInt("language").ToString())));
		if (PlayerPrefs.GetInt("music") == 1 && PlayerPrefs.GetInt("mute") != 1)
			GameObject.Find("music_script").BroadcastMessage("Play");
		yield return new WaitForSeconds(2);
	}

	public virtual void Main () {
	}
}
