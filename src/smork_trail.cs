/*
 * Throws a randomized smoke puff: Start randomizes the rigidbody drag and the trail widths and
 * lifetime, pushes the body with a random force and destroys the object a few seconds later.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class smork_trail : MonoBehaviour
{
	public float force;
	
	public TrailRenderer trailRenderer;
	
	public smork_trail()
	{
	}
	
	public virtual void Start()
	{
		GetComponent<Rigidbody>().drag = Random.Range(0f, 1f);
		trailRenderer.endWidth = 0.5f + Random.value;
		trailRenderer.startWidth = 0.1f + Random.value * 0.1f;
		trailRenderer.time = 0.3f + Random.value;
		GetComponent<Rigidbody>().useGravity = true;
		trailRenderer.enabled = true;
		// x and z fall within ±force and y within 0 to force, so the push never points downward,
		// and the whole vector is scaled by 0.5 to 1.5.
		GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-force, force), Random.Range(0, force), Random.Range(-force, force)) * (0.5f + Random.value));
		// endWidth is 0.5 to 1.5, so the object lives 2.5 to 3.5 seconds.
		Destroy(gameObject, trailRenderer.endWidth + 2);
	}
	
	public virtual void Main()
	{
	}
}
