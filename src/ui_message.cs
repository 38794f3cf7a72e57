using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ui_message : MonoBehaviour
{
	public GameObject target;
	
	public string message_name;
	
	public int values;
	
	public ui_message()
	{
	}
	
	public virtual void OnClick()
	{
		target.SendMessage(message_name, values, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void Main()
	{
	}
}
