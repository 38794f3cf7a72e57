/*
 * Bridges scenes: Start hides the video icon, waits one second, then loads the scene named by the
 * static levelname, which the caller sets before loading this scene.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class loading : MonoBehaviour
{
	[NonSerialized]
	public static string levelname;
	
	[NonSerialized]
	public static bool showad;
	
	public loading()
	{
	}
	
	public virtual IEnumerator Start()
	{
		Debug.Log("+++ loading");
		Adunion4Unity.Instance.HiddenVideoIcon();
		// Returning the inner enumerator makes Unity run load_next_level as Start's coroutine.
		return load_next_level();
	}
	
	private IEnumerator load_next_level()
	{
		yield return new WaitForSeconds(1);
		Application.LoadLevel(levelname);
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void Main()
	{
	}
}
