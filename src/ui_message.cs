/*
 * On click, sends message_name with the int values to target, and does nothing if target has no
 * receiver.
 */
using System;
using UnityEngine;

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
