/*
 * Keeps markers over ships and aircraft as seen through this object's camera. Start fills three
 * pools of twenty markers, each parented to this object. check_all, scheduled from Main, refreshes
 * the tagged unit lists every half second. Each frame, Update projects each listed unit into the
 * viewport and puts a marker at that screen spot 0.35 units in front of the camera. Markers with
 * nothing to show are parked at this object's local origin.
 */
using System;
using UnityEngine;
[System.Serializable]
public class mark_con : MonoBehaviour
{
  /// <summary>
  /// Player aircraft (layer 8) in view this frame; it can exceed the pool size, and slots from this
  /// count upward are parked.
  /// </summary>
  public int b;
  /// <summary>
  /// The same count for aircraft on any other layer, used with the enemy aircraft pool.
  /// </summary>
  public int c;
  public GameObject boss_mark;
  public GameObject enemy_air_mark;
  public GameObject player_air_mark;
  public GameObject enemy_mark;
  public GameObject[] enemy_mark_all;
  public GameObject[] enemy_air_mark_all;
  public GameObject[] player_air_mark_all;
  /// <summary>
  /// Snapshots from check_all; an entry may be destroyed before the next refresh, so each is tested
  /// before use.
  /// </summary>
  public GameObject[] all_ship;
  public GameObject[] all_air;
  public Vector3 view_pos;
  public virtual void Start()
  {
    // Pool sizes cap what can be shown: past 20 visible aircraft of one side, the rest get no
    // marker.
    enemy_mark_all = new GameObject[20];
    enemy_air_mark_all = new GameObject[20];
    player_air_mark_all = new GameObject[20];
    GameObject enemyMarkObj;
    GameObject airMarkObj;
    GameObject playerMarkObj;
    int enemyIndex = 0;
    var enemyMarks = enemy_mark_all;
    int enemyCount;
    for (enemyCount = enemyMarks.Length; enemyIndex < enemyCount; enemyIndex++)
    {
      // A marker is parented here, so setting its local position to zero brings it back to this
      // object.
      enemyMarkObj = (GameObject)UnityEngine.Object.Instantiate(enemy_mark, transform.position, enemy_mark.transform.rotation);
      enemyMarks[enemyIndex] = enemyMarkObj;
      enemyMarkObj.transform.parent = transform;
    }
    int airIndex = 0;
    var airMarks = enemy_air_mark_all;
    int airCount;
    for (airCount = airMarks.Length; airIndex < airCount; airIndex++)
    {
      airMarkObj = (GameObject)UnityEngine.Object.Instantiate(enemy_air_mark, transform.position, enemy_air_mark.transform.rotation);
      airMarks[airIndex] = airMarkObj;
      airMarkObj.transform.parent = transform;
    }
    int playerIndex = 0;
    var playerMarks = player_air_mark_all;
    for (int playerCount = playerMarks.Length; playerIndex < playerCount; playerIndex++)
    {
      playerMarkObj = (GameObject)UnityEngine.Object.Instantiate(player_air_mark, transform.position, player_air_mark.transform.rotation);
      playerMarks[playerIndex] = playerMarkObj;
      playerMarkObj.transform.parent = transform;
    }
  }

  public virtual void check_all()
  {
    all_ship = GameObject.FindGameObjectsWithTag("Player");
    all_air = GameObject.FindGameObjectsWithTag("air");
  }

  public virtual void move_mark()
  {
  }

  public virtual void Update()
  {
    int markIndex = 0;
    // Reset every frame, so the boss marker stays parked unless the loop below finds a boss.
    boss_mark.transform.localPosition = Vector3.zero;
    // Until check_all first runs, one second after Main, nothing is placed.
    if (all_ship == null || all_air == null)
      return;
    int shipIndex = 0;
    for (; shipIndex < all_ship.Length; shipIndex++)
      if (all_ship[shipIndex] && all_ship[shipIndex].layer == 9)
      {
        view_pos = GetComponent<Camera>().WorldToViewportPoint(all_ship[shipIndex].transform.position);
        // Only points more than one unit in front of the camera get a marker; points behind it
        // have negative z.
        if (!(view_pos.z <= 1))
        {
          enemy_mark_all[markIndex].transform.position = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(view_pos.x, view_pos.y, 0.35f));
          // Any ship whose x scale is not 1 is treated as the boss.
          if (all_ship[shipIndex].transform.localScale.x != 1)
            boss_mark.transform.position = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(view_pos.x, view_pos.y, 0.35f));
        }
        else
        {
          enemy_mark_all[markIndex].transform.localPosition = UnityEngine.Vector3.zero;
        }
      }

    int markSlot = 0;
    // Slot i follows ship i of the snapshot, so with 25 tagged ships only the first 20 can be
    // marked.
    for (; markSlot < enemy_mark_all.Length; markSlot++)
      if (markSlot < all_ship.Length)
        if (all_ship[markSlot] && all_ship[markSlot].layer == 9)
        {
          view_pos = GetComponent<Camera>().WorldToViewportPoint(all_ship[markSlot].transform.position);
          if (!(view_pos.z <= 1))
            enemy_mark_all[markSlot].transform.position = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(view_pos.x, view_pos.y, 0.35f));
          else
            enemy_mark_all[markSlot].transform.localPosition = UnityEngine.Vector3.zero;
        }
        else
          enemy_mark_all[markSlot].transform.localPosition = UnityEngine.Vector3.zero;
      else
        enemy_mark_all[markSlot].transform.localPosition = UnityEngine.Vector3.zero;
    b = 0;
    c = 0;
    GameObject air;
    int enemyAirSlot;
    int playerAirSlot;
    int airIndex = 0;
    var airs = all_air;
    int airCount;
    for (airCount = airs.Length; airIndex < airCount; airIndex++)
    {
      air = airs[airIndex];
      // A unit destroyed since the last refresh is skipped.
      if (!air)
        continue;
      view_pos = GetComponent<Camera>().WorldToViewportPoint(air.transform.position);
      if (!(view_pos.z <= 1))
        if (air.layer == 8)
        {
          if (b < player_air_mark_all.Length)
            player_air_mark_all[b].transform.position = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(view_pos.x, view_pos.y, 0.35f));
          b++;
        }
        else
        {
          if (c < enemy_air_mark_all.Length)
            enemy_air_mark_all[c].transform.position = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(view_pos.x, view_pos.y, 0.35f));
          c++;
        }
    }

    // With c at 3, slots 3 to 19 go back to the origin.
    enemyAirSlot = default(int);
    for (; enemyAirSlot < enemy_air_mark_all.Length; enemyAirSlot++)
      if (enemyAirSlot >= c)
        enemy_air_mark_all[enemyAirSlot].transform.localPosition = Vector3.zero;
    playerAirSlot = default(int);
    for (; playerAirSlot < player_air_mark_all.Length; playerAirSlot++)
      if (playerAirSlot >= b)
        player_air_mark_all[playerAirSlot].transform.localPosition = Vector3.zero;
  }

  public virtual void Main()
  {
    // Runs check_all one second after Main, then every 0.5 seconds.
    InvokeRepeating("check_all", 1f, 0.5f);
  }
}
