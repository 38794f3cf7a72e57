using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class sheild_con : MonoBehaviour
{
	public GameObject sheild_obj;
	
	public sheild_con()
	{
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
		sheild_obj.transform.RotateAround(transform.position, Vector3.up, (float) 20 * Time.deltaTime);
		float num = Mathf.Cos(Time.time) * 0.5f + 0.5f;
		Vector3 position = sheild_obj.transform.position;
		position.y = num;
		sheild_obj.transform.position = position;
	}
	
	public virtual void Main()
	{
	}
}
