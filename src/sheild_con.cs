/*
 * Each frame, orbits sheild_obj around this object's position at 20 degrees per second about the
 * world up axis and bobs its height between 0 and 1.
 */
using System;
using UnityEngine;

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
		sheild_obj.transform.RotateAround(transform.position, Vector3.up, 20 * Time.deltaTime);
		// Cos spans -1 to 1, so the height ranges from 0 to 1 and repeats about every 6.28
		// seconds.
		float height = Mathf.Cos(Time.time) * 0.5f + 0.5f;
		Vector3 position = sheild_obj.transform.position;
		position.y = height;
		sheild_obj.transform.position = position;
	}
	
	public virtual void Main()
	{
	}
}
