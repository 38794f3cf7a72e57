/*
 * Drives the third-person camera and turns the player's input into ship commands. Start hides the
 * action buttons and asks ship_born to spawn the player, which fills ship_con. It then shows only
 * the buttons the ship can use. Update turns keyboard or touch input into a flat world direction
 * that ship_con.ship_dir eases toward, and hands the camera's flat forward to the ship. LateUpdate
 * then places the camera behind the ship and orbits it by the aim drag. The do_ methods fire the
 * ship's weapons and hide each button for its cooldown.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
	
public class cam_con : MonoBehaviour
{
    public UILabel sheild_count_uilabel;
    public Material[] skybox_all;
    public GameObject button_fire,button_missile,button_sheild;
	
    public IEnumerator Start ()
    {
        // Random.Range with ints excludes the upper bound, so any skybox in the array can be
        // picked and none past its end.
        RenderSettings.skybox = skybox_all[Random.Range(0,skybox_all.Length)];
        button_fire.SetActive(false);
        button_missile.SetActive(false);
        button_sheild.SetActive(false);
        // PlayerPrefs returns 0 when "control" was never saved, which makes the aim orbit in
        // LateUpdate zero.
        config_speed = PlayerPrefs.GetFloat("control");
        // Integer division: a 1080-pixel-high screen gives 216, the largest aim drag counted on
        // each axis.
        touch_range = Screen.height / 5;
        yield return new WaitForSeconds(0.1f);
		
        // ship_born.born_player assigns ship_con on this camera, so the button checks below read
        // the freshly spawned ship.
        born_player();		
        yield return new WaitForSeconds(0.5f);
		
        button_fire.SetActive(true);
        if(ship_con.missile_count > 0)
            button_missile.SetActive(true);
        if (ship_con.sheild_count > 0)
            button_sheild.SetActive(true);
        sheild_count_uilabel.text = ship_con.sheild_count.ToString();
    }

    public void  born_player ()
    {
        ship_born.born_player();
    }
    public float dis = 8;
    public float rot_speed = 10;
    public ship_con ship_con;
    public Vector3 move_dir;
    public Vector3 cam_dir_out;
    public bool shake;
    public ship_born ship_born;
    public Vector2 move_org;
    public Vector2 move_dir2d;
    public bool move;	
    public Vector2 aim_org;
    public Vector2 aim_dir;
    public bool aim;
    public float touch_range;
    public float config_speed;
    
    public void  Update ()
    {
        if (ship_con){
            if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsWebPlayer){
                move_dir.z = Input.GetAxis("Vertical");
                move_dir.x = Input.GetAxis("Horizontal");
                if(Input.GetKeyDown("space"))
                    ship_con.player_fire();
                if(Input.GetKeyDown("q"))
                    StartCoroutine(ship_con.do_sheild());
            }
            else{
                for (var i = 0; i < Input.touchCount; ++i) {
                    // Touches on the left half of the screen steer and the rest aim; each touch is
                    // handled on its own, so one finger can do each.
                    if (Input.touches[i].position.x < Screen.width / 2) {
                        if (Input.touches[i].phase == TouchPhase.Began)
                            move_org = Input.touches[i].position;

                        move_dir2d = move_org - Input.touches[i].position;
                        // The origin creeps toward the finger by a tenth of the frame time each
                        // frame, so a held drag slowly loses strength.
                        move_org = Vector2.Lerp(move_org, Input.touches[i].position, Time.deltaTime * 0.1f);
                        move_dir2d = move_org - Input.touches[i].position;
						
                        move = true;

                        if (Input.touches[i].phase == TouchPhase.Ended )
                            move = false;
                    } else {

                        if (Input.touches[i].phase == TouchPhase.Began)
                            aim_org = Input.touches[i].position;
						
						
                        aim_org = Vector2.Lerp(aim_org, Input.touches[i].position, Time.deltaTime*0.1f);
						
						
                        aim_dir = aim_org - Input.touches[i].position;
                        aim = true;

                        // Each axis is clamped to ±touch_range; with 216, a drag of 300 counts as
                        // 216.
                        if(Mathf.Abs(aim_dir.x) > touch_range)
                        {
                            if(aim_dir.x > touch_range)
                                aim_dir.x = touch_range;
                            else if(aim_dir.x < -touch_range)
                                aim_dir.x = -touch_range;
                        }

                        if(Mathf.Abs(aim_dir.y) > touch_range)
                        {
                            if( aim_dir.y > touch_range)
                                aim_dir.y = touch_range;
                            else if(aim_dir.y < -touch_range)
                                aim_dir.y = -touch_range;
                        }
                        if (Input.touches[i].phase == TouchPhase.Ended )
                            aim = false;
                    }
                }
                // With no fingers down both flags drop, covering touches whose Ended phase was not
                // seen.
                if(Input.touchCount == 0)
                {
                    move = false;
                    aim = false;
                }


                // Negated because the vector points from finger back to origin; screen y maps to
                // world z. Once the steering finger is up the ship gets no more input.
                move_dir = move ? -new Vector3(move_dir2d.x,0,move_dir2d.y) : Vector3.zero;
            }
			
            // Camera-relative input becomes world space, and y is zeroed so the ship only steers
            // on the plane. ship_dir eases toward it at 0.3 of the frame time.
            move_dir = transform.TransformDirection(move_dir);
            move_dir.y = 0;
            ship_con.ship_dir = Vector3.Lerp(ship_con.ship_dir, move_dir, Time.deltaTime * 0.3f);
            cam_dir_out = transform.forward;
            cam_dir_out.y = 0;
            ship_con.cam_dir = cam_dir_out;
            shake = ship_con.fireing;
        }
    }
	
    public void  LateUpdate ()
    {
        if (ship_con){
            // Start three units above the ship and back off dis along the camera's current
            // forward, which keeps the previous frame's orbit angle.
            transform.position = ship_con.transform.position + new Vector3(0,3,0);
            transform.position = transform.position - transform.forward * dis;
            if(aim)
                transform.RotateAround(ship_con.transform.position, Vector3.up, -1 * Time.deltaTime * aim_dir.x * rot_speed * config_speed);
            transform.LookAt(ship_con.transform.position + new Vector3(0,3,0));
        }
        // Jitter goes on after LookAt: up to ±0.044 per axis, plus -0.2 to 0.1 along forward.
        if (shake) transform.position = transform.position + (new Vector3(Random.Range(-1.1f,1.1f),Random.Range(-1.1f,1.1f),Random.Range(-1.1f,1.1f))*0.04f + transform.forward * Random.Range(-0.2f,0.1f));
    }
    public void do_fire()
    {
        ship_con.player_fire();
        // The fire button stays hidden for the ship's reload time.
        StartCoroutine(fire_setup());
    }

    public IEnumerator fire_setup ()
    {
        button_fire.SetActive(false);
        yield return new WaitForSeconds(ship_con.ship_reload);
        button_fire.SetActive(true);
    }
    
    public void do_missile()
    {
        StartCoroutine(ship_con.do_missile());
        StartCoroutine(missile_setup());
    }
    
    public IEnumerator missile_setup ()
    {
        button_missile.SetActive(false);
        // The missile button returns three seconds after the reload time.
        yield return new WaitForSeconds(ship_con.ship_reload + 3);
        button_missile.SetActive(true);
    }
    
    public void do_sheild()
    {
        StartCoroutine(ship_con.do_sheild());	
        // StartCoroutine runs do_sheild up to its first yield before returning, so the label shows
        // the count as of that point.
        sheild_count_uilabel.text = ship_con.sheild_count.ToString();
        StartCoroutine(sheild_setup());	
    }
    
    public IEnumerator sheild_setup ()
    {
        button_sheild.SetActive(false);
        // The shield button comes back after seven seconds, and only while charges remain.
        yield return new WaitForSeconds(7);
        if(ship_con.sheild_count > 0)
            button_sheild.SetActive(true);
    }
    
    public void Main(){}
}
