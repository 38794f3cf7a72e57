/*
 * Holds per-ship stats as an inspector-editable array of ship_info records in dx; ship_data's
 * Unity lifecycle methods are empty, so it does nothing at runtime by itself.
 */
using System;
using UnityEngine;

[Serializable]
public class ship_info
	{
		public string ship_name;
		public float ship_speed;
		public float ship_armor;
		public float ship_damage;
		public float ship_reload;
		public int ship_price;
		public int ship_missile_count;
		public int ship_sheild_count;
		public int ship_aircraft_count;
		public int ship_fire_count;

		public ship_info()
			{
			}
	}

[Serializable]
public class ship_data : MonoBehaviour
	{
		public ship_info[] dx;

		public ship_data()
			{
			}

		public void Start()
			{
			}

		public void Update()
			{
			}

		public void Main()
			{
			}
	}
