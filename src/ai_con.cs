/*
 * Drives an enemy ship by writing an aim direction and a travel direction into its ship_con every
 * frame. ai, repeated on a timer started by Main, picks the course and randomly fires, and it
 * takes the player ship from the main camera's cam_con whenever none is known.
 */
using UnityEngine;

[System.Serializable]
public class ai_con : MonoBehaviour {
	public float ai_level;
	public float attack_chance;
	public bool is_boss;

	public ship_con ship_con;
	public GameObject player;
	public Vector3 aim_dir;
	public Vector3 ship_dir;

	public cam_con cam_con;
	// Use this for initialization
    public virtual void Start () {
		ship_con = (ship_con)gameObject.GetComponent("ship_con");
		aim_dir = transform.forward;

		cam_con = (cam_con)Camera.main.GetComponent("cam_con");
		if(cam_con && cam_con.ship_con)player = cam_con.ship_con.gameObject;
	}
	
    public virtual void ai(){
        
    	if (player){
    	// Example: ai_level 18 gives 0.9 - 18/72 = 0.65 per ai call, and level 36 gives 0.4, so
    	// higher levels fire less often.
    	attack_chance = 0.9f- ai_level/36/2;
    	
    	// Within 50 units it heads straight for the player; farther away it wanders with a random
    	// sideways swerve of up to twice its forward vector.
    	if(Vector3.Distance(transform.position,player.transform.position) <= 50 ) ship_dir = (player.transform.position - transform.position).normalized;
    	else ship_dir = (transform.forward + transform.right*(Random.value*2-1)*2).normalized;
	    	ship_dir.y = 0;
	    	
	    	if(Random.value <= attack_chance && this.enabled)StartCoroutine(ship_con.ship_fire());
    	}else if(cam_con.ship_con)player = cam_con.ship_con.gameObject;
    }
    public void Update () {
    if (player){
    	aim_dir = (player.transform.position - transform.position).normalized;
    	aim_dir.y = 0;
    }
    	ship_con.cam_dir = aim_dir;
    	ship_con.ship_dir = ship_dir;
    }

	public virtual void Main(){
		// The random interval keeps ships spawned together from deciding in step.
		InvokeRepeating("ai",3.0f,Random.Range(1.6f,3.7f));
	}
}
