/*
 * Waits two seconds, then opens the help scene with control set to 1 while "help" is 0, else
 * mainbar.
 */
using UnityEngine;

[System.Serializable]
public class logo : MonoBehaviour {

	public virtual System.Collections.IEnumerator Start () {
		yield return new WaitForSeconds(2);
		if (PlayerPrefs.GetInt("help") == 0) {
			PlayerPrefs.SetFloat("control", 1);
			Application.LoadLevel("help");
		} else {
			Application.LoadLevel("mainbar");
		}
	}

	public virtual void Main () {
	}
}
