/*
 * Drives one networked ship. Start clones the shield, fetches hp_con, ai_con and the uLink view,
 * sets hp from ship_armor, and collects paotai_root's children into paotai_all and its collider
 * objects into paodan_all. Update steers toward ship_dir, eases speed, aims turrets and moves;
 * LateUpdate flattens heading and bobs height, or sinks and tumbles once cur_hp drops to 0 or
 * below. player_fire starts the ship_fire volley coroutine behind a reload gate; do_missile and
 * do_sheild are coroutines gated by their own timer or charge count.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class ship_con : MonoBehaviour
	{
		public GameObject sheild;
		public GameObject sheild_clone;
		public bool in_sheild;
		public int sheild_count;
		public GameObject missile;
		public int missile_count;
		public float lastmissile;
		public GameObject paotai_root;
		public float max_ship_speed;
		public float ship_damage;
		public float ship_armor;
		public float ship_reload;
		public float max_ship_rotate;
		public float ship_float;
		public float ship_float_speed;
		public AudioClip ship_fire_audio;
		public float ship_cur_speed;
		public Vector3 ship_dir;
		public Vector3 cam_dir;
		public GameObject[] paotai_all;
		public GameObject[] paodan_all;
		public bool fireing;
		public hp_con hp_con;
		public Vector3 chengmo_dir;
		public Vector3 fire_dir;
		public bool ismine;
		public uLink.NetworkView ulinknetworkview;
		public ai_con ai_con;
		public float last_fire;

		public ship_con()
			{
				// Constructor defaults; Unity replaces them with any values serialized on the
				// component.
				max_ship_speed = 3;
				max_ship_rotate = 0.3f;
				ship_float = 0.06f;
				ship_float_speed = 2;
			}

		public void Start()
			{
				sheild_clone = (GameObject) Instantiate(sheild, transform.position, sheild.transform.rotation);
				sheild_clone.transform.parent = transform;
				sheild_clone.SetActive(false);
				// Starting at -20 lets the first shot through at once: at Time.time 0 with
				// ship_reload 2, 0 - (-20) = 20 is at least 2.
				last_fire = -20;
				lastmissile = -20;
				ai_con = (ai_con) gameObject.GetComponent("ai_con");
				hp_con = (hp_con) gameObject.GetComponent("hp_con");
				ulinknetworkview = (uLink.NetworkView) gameObject.GetComponent(typeof(uLink.NetworkView));
				// Armor is truncated to int, so 7.9 gives 7 hp.
				hp_con.max_hp = (int) ship_armor;
				hp_con.cur_hp = (int) ship_armor;
				ismine = ulinknetworkview.isMine;
				cam_dir = Vector3.forward;
				// Each ship bobs at 0.91 to 1.11 times the base rate, so ships drift out of step.
				ship_float_speed *= UnityEngine.Random.Range(0.91f, 1.11f);
				if (paotai_root)
					{
						paotai_all = new GameObject[paotai_root.transform.childCount];
						int Index = 0;
						foreach (Transform child in paotai_root.transform)
							{
								paotai_all[Index] = child.gameObject;
								Index++;
							}

						Component[] paodans = null;
						// Every collider object under paotai_root, at any depth, becomes a shot
						// template: moved to the ship's layer, hidden, with its collider enabled
						// so the clones collide.
						paodans = paotai_root.transform.GetComponentsInChildren(typeof (Collider));
						paodan_all = new GameObject[paodans.Length];
						int index = 0;
						foreach (Collider paodan in paodans)
							{
								paodan.gameObject.layer = gameObject.layer;
								paodan_all[index] = paodan.gameObject;
								paodan_all[index].SetActive(false);
								paodan_all[index].GetComponent<Collider>().enabled = true;
								index++;
							}
					}

				// Tumble rate in degrees per second on x and z, used only while sinking.
				chengmo_dir = new Vector3(UnityEngine.Random.Range(-3.2f, 3.2f), 0, UnityEngine.Random.Range(-3.2f, 3.2f));
			}

		public void Update()
			{
				if (hp_con.cur_hp > 0)
					{
						if (in_sheild)
							{
								sheild_clone.transform.position = new Vector3(sheild_clone.transform.position.x, 0.1f,
									sheild_clone.transform.position.z);
							}

						if (ship_dir == Vector3.zero) ship_cur_speed = Mathf.Lerp(ship_cur_speed, 0, Time.deltaTime * 0.5f);
						else
							{
								// Turn rate scales with ship_cur_speed/max_ship_speed: at speed
								// 1.5 of 3 with rotate 0.3 the lerp factor is 0.15*deltaTime, and
								// a stopped ship barely turns.
								transform.forward = Vector3.Lerp(transform.forward, ship_dir,
									Time.deltaTime*max_ship_rotate*(ship_cur_speed/max_ship_speed));
								ship_cur_speed = Mathf.Lerp(ship_cur_speed, max_ship_speed, Time.deltaTime * 0.5f);
							}

						if (paotai_root)
							{
								foreach (GameObject paotai in paotai_all)
									{
										// During a volley every turret holds the aim captured when
										// it began.
										if (fireing) cam_dir = fire_dir;
										paotai.transform.forward = Vector3.Lerp(paotai.transform.forward,
											cam_dir,
											Time.deltaTime*15);
									}
							}

						transform.Translate(transform.forward*ship_cur_speed*Time.deltaTime, Space.World);
					}
			}

		public void LateUpdate()
			{
				if (hp_con.cur_hp > 0)
					{
						var flat_forward = transform.forward;
						flat_forward.y = 0;
						transform.forward = flat_forward;
						// With ship_float 0.06 the height swings between -0.11 and 0.01.
						var newy = Mathf.Sin(Time.time*ship_float_speed)*ship_float - 0.05f;
						transform.position = new Vector3(transform.position.x, newy, transform.position.z);
					}
				else
					{
						// A dead ship sinks 0.2 units per second.
						transform.position = new Vector3(transform.position.x, transform.position.y - Time.deltaTime*0.2f,
							transform.position.z);
						transform.localEulerAngles = transform.localEulerAngles + Time.deltaTime*chengmo_dir;
					}
			}

		public IEnumerator ship_fire()
			{
				GameObject clone_paodan = null;
				// Only one volley runs at a time; a call during a volley ends with nothing fired.
				if (!fireing)
					{
						if (hp_con.cur_hp > 0)
							{
								fireing = true;
								fire_dir = cam_dir;
								int index = 0;
								GameObject[] paos = paodan_all;
								int count = paos.Length;
								while (index < count)
									{
										// Each shot spawns 4 units ahead of its template, carries
										// ship_damage as int, and emits one smoke particle, with a
										// random 0.01 to 0.15 s pause so the volley spreads out.
										clone_paodan =
											(GameObject) Instantiate(paos[index], (paos[index].transform.position) + (paos[index].transform.forward*4),
												paos[index].transform.rotation);
										clone_paodan.layer = gameObject.layer;
										clone_paodan.SetActive(true);
										paodan_con paodan_con = null;
										paodan_con = (paodan_con) clone_paodan.GetComponent("paodan_con");
										paodan_con.damage = (int) ship_damage;
										paotai_root.GetComponent<ParticleEmitter>().Emit(paos[index].transform.position, Vector3.zero,
											UnityEngine.Random.Range(2.2f, 5.1f), UnityEngine.Random.Range(0.18f, 0.33f), Color.white,
											UnityEngine.Random.Range(0, 360), 0);
										if (ship_fire_audio && UnityEngine.Random.value > 0)
											AudioSource.PlayClipAtPoint(ship_fire_audio, transform.position, 1 - PlayerPrefs.GetInt("sound"));
										yield return new WaitForSeconds(UnityEngine.Random.Range(0.01f, 0.15f));
										index++;
									}

								fireing = false;
							}
					}
			}

		public virtual void player_fire()
			{
				if ((Time.time - last_fire) >= ship_reload)
					{
						last_fire = Time.time;
						StartCoroutine_Auto(ship_fire());
					}
			}

		public IEnumerator do_missile()
			{
				// Missiles need ship_reload plus 3 seconds since the last salvo.
				if (Time.time >= (lastmissile + ship_reload + 3) && hp_con.cur_hp > 0)
					{
						lastmissile = Time.time;
						GameObject clone_paodan = null;
						// Collects "air" then "Player" tagged objects on other layers, then copies
						// only the filled slots into clearAllEnemys.
						var enemeys = GameObject.FindGameObjectsWithTag("Player");
						GameObject[] air_enemys = GameObject.FindGameObjectsWithTag("air");
						GameObject[] allEnemys = new GameObject[enemeys.Length + air_enemys.Length];
						int index = 0;
						foreach (GameObject air_enemy in air_enemys)
							if (air_enemy.layer != gameObject.layer)
								{
									allEnemys[index] = air_enemy;
									index++;
								}

						foreach (GameObject enemy in enemeys)
							if (enemy.layer != gameObject.layer)
								{
									allEnemys[index] = enemy;
									index++;
								}

						var clearAllEnemys = new GameObject[index];
						int i = 0;
						for (; i < index; i++) clearAllEnemys[i] = allEnemys[i];
						for (int missileIndex = 0; missileIndex < missile_count; missileIndex++)
							{
								clone_paodan =
									(GameObject) Instantiate(missile,
										missile.transform.position + new Vector3(0, 1, 0),
										missile.transform.rotation);
								clone_paodan.layer = gameObject.layer;
								Vector3 angles = clone_paodan.transform.localEulerAngles;
								// Fans the salvo by 18 degrees per missile: index 0 turns -180,
								// index 10 keeps 0, index 11 turns +18.
								angles.y = angles.y + 18*(missileIndex - 10);
								clone_paodan.transform.localEulerAngles = angles;
								clone_paodan.SetActive(true);
								paodan_con paodan_con = null;
								paodan_con = (paodan_con) clone_paodan.GetComponent("paodan_con");
								paodan_con.damage = (int) ship_damage;
								// Missile i locks onto enemy i while enemies last, then onto
								// random ones; with no enemies the target is left unset.
								if (clearAllEnemys.Length > 0)
									if (missileIndex < clearAllEnemys.Length)
										paodan_con.target = clearAllEnemys[missileIndex];
									else
										paodan_con.target = clearAllEnemys[UnityEngine.Random.Range(0, clearAllEnemys.Length)];
								yield return new WaitForSeconds(0.05f);
							}
					}
			}

		public IEnumerator do_sheild()
			{
				// Spends one charge for 5 seconds of shield; the flag blocks stacking.
				if (!in_sheild && sheild_count > 0 && hp_con.cur_hp > 0)
					{
						sheild_count--;
						sheild_clone.SetActive(true);
						in_sheild = true;
						yield return new WaitForSeconds(5);
						// The shield switches off after the wait even if the ship died meanwhile.
						in_sheild = false;
						sheild_clone.SetActive(false);
					}
			}

		public void Main()
			{
			}
	}
