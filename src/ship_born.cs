/*
 * Spawns the player's ship, the AI enemies and their carried aircraft, and fills in each ship's
 * stats. solve_ai turns a stage_info entry into a list of ship ids for a mission. born_ai spawns
 * about 40% of that list near the start, and born_ai_last spawns the rest farther away. Both go
 * through born_ship, which leaves the newest ship in current_ship. On missions 6 and 12 the last
 * id is an enlarged boss with raised armor and ai_level. Player ships go on layer 8 and enemies on
 * layer 9, which hp_con and paodan_con compare.
 */
using UnityEngine;
[System.Serializable]
public class stage_info {
    public string stage;
    public int ship_type_low;
    public int ship_count_low;
    public int ship_level_low;
    public int ship_boss_mid;
    public int ship_boss_end;
    public int ship_boss_mid_level;
    public int ship_boss_end_level;
}


[System.Serializable]
public class ship_born : MonoBehaviour {
    public GameObject[] aircraft_all;
    
    /// <summary>
    /// Index in ai_ship_id where born_ai_last starts.
    /// </summary>
    public int first_wave = 0;
    
    public GameObject player;
    public int[] ai_ship_id;
    public GameObject[] ship_all;
    public GameObject current_ship;
    public ship_data ship_data;
    public stage_info[] stage_info;
    public ingame ingame;

    public void Start (){
    }
    
    public void Update (){
    }
    
    public void  born_player (){
            player = (GameObject)Instantiate(ship_all[ingame.player_ship_id], Vector3.zero,transform.rotation);
            player.layer = 8;
            var hp = (hp_con)player.GetComponent("hp_con");
            hp.ingame = ingame;
            hp.is_player = true;
            var ship = (ship_con)player.GetComponent("ship_con");
            // Each upgrade level adds 7% of the base stat; speed 10 at level 3 gives 12.1. A
            // missing key such as "shiplv2speed" reads 0 and keeps the base.
            ship.max_ship_speed = ship_data.dx[ingame.player_ship_id].ship_speed + PlayerPrefs.GetInt("shiplv" + ingame.player_ship_id + "speed") * ship_data.dx[ingame.player_ship_id].ship_speed*0.07f;
            ship.ship_damage = ship_data.dx[ingame.player_ship_id].ship_damage + PlayerPrefs.GetInt("shiplv" + ingame.player_ship_id + "damage") * ship_data.dx[ingame.player_ship_id].ship_damage*0.07f;
            ship.ship_armor = ship_data.dx[ingame.player_ship_id].ship_armor + PlayerPrefs.GetInt("shiplv" + ingame.player_ship_id + "armor") * ship_data.dx[ingame.player_ship_id].ship_armor*0.07f;
            // Reload shrinks instead: base 2 at level 5 gives 2 - 5*0.14 = 1.3.
            ship.ship_reload = ship_data.dx[ingame.player_ship_id].ship_reload - PlayerPrefs.GetInt("shiplv" + ingame.player_ship_id + "reload") * ship_data.dx[ingame.player_ship_id].ship_reload*0.07f;
            ship.missile_count = ship_data.dx[ingame.player_ship_id].ship_missile_count;
            ship.sheild_count = ship_data.dx[ingame.player_ship_id].ship_sheild_count;
            var ai = player.GetComponent<ai_con>();
            // Disabling the prefab's AI controller leaves the ship to player input, and hp_con
            // checks this flag to tell AI deaths apart.
            ai.enabled = false;
            var cam = Camera.main.GetComponent<cam_con>();
            // Gives the camera the ship it follows and steers.
            cam.ship_con = ship;
	
            for(var i=0; i < ship_data.dx[ingame.player_ship_id].ship_aircraft_count;i++){
                // Aircraft prefabs are indexed one below the ship id; each one is linked to its
                // mother ship and shares its layer.
                var air = (GameObject)Instantiate(aircraft_all[ingame.player_ship_id - 1], player.transform.position, transform.rotation);
                air.layer = player.layer;
                var aircom = air.GetComponent<air_ai>();
                aircom.mother = player;
                air.SetActive(true);
            }
    }
    
    public void  born_ship ( int  id_in, Vector3  pos_in, Quaternion  rotation_in  ){
        // current_ship is overwritten on every call, so dead_ship only removes the most recent
        // spawn.
        current_ship = (GameObject)Instantiate(ship_all[id_in], pos_in,rotation_in);
        current_ship.layer = 9;
        var hp = current_ship.GetComponent<hp_con>();
        hp.ingame = ingame;
        var ship = current_ship.GetComponent<ship_con>();
		
        if(ingame.is_mission){
            var ai = current_ship.GetComponent<ai_con>();
            // Stage 1, mission 5 gives ai_level 17; mission enemies get a fifth of their listed
            // armor.
            ai.ai_level = ingame.cur_stage * 12 + ingame.cur_mission;
            ship.max_ship_speed = ship_data.dx[id_in].ship_speed;
            ship.ship_damage = ship_data.dx[id_in].ship_damage;
            ship.ship_armor = ship_data.dx[id_in].ship_armor * 0.2f;
        }
    }
    
    public void  dead_ship (){
        Destroy(current_ship);
    }
    
    public void  born_ai ( int  stage_in, int  mission_in  )
    {
        ai_ship_id = solve_ai(stage_in, mission_in);
        // 7 ids give (int)2.8 = 2 in the first wave; 1 or 2 ids give 0, which is raised to 1 so at
        // least one ship appears.
        first_wave = (int)(0.4f * ai_ship_id.Length);
        if (first_wave < 1) first_wave = 1;
        for (var i=0;i<first_wave;i++){
            // First-wave ships appear 30 to 110 units ahead and later ones 150 to 200, both within
            // ±200 sideways.
            born_ship( ai_ship_id[i], new Vector3(Random.Range(-200, 200),0,Random.Range(30, 110)), transform.rotation );
            if(ingame.cur_mission == 6){
                // The boss index is the last in the whole list, so this branch applies only when
                // the first wave spans all of ai_ship_id.
                if( i == (ai_ship_id.Length -1) ){
                    var ai = (ai_con)current_ship.GetComponent("ai_con");
                    ai.is_boss = true;
                    ai.ai_level = ai.ai_level  + 20;
                    var ship = (ship_con)current_ship.GetComponent("ship_con");
                    ship.ship_armor = ship_data.dx[ai_ship_id[i]].ship_armor * 1;
                    current_ship.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
                }
            } else if(ingame.cur_mission == 12){
                if( i == (ai_ship_id.Length -1) ){
                    var ai1 = (ai_con)current_ship.GetComponent("ai_con");
                    ai1.is_boss = true;
                    ai1.ai_level = ai1.ai_level  + 30;
                    var ship1 = (ship_con)current_ship.GetComponent("ship_con");
                    ship1.ship_armor = ship_data.dx[ai_ship_id[i]].ship_armor * 1.4f;
                    current_ship.transform.localScale = new Vector3(2,2,2);
                }
            }

        }
    }

    public void  born_ai_last (){
        for (var i=first_wave;i<ai_ship_id.Length;i++){
            born_ship( ai_ship_id[i], new Vector3(Random.Range(-200, 200),0,Random.Range(150, 200) ), transform.rotation );
            if(ingame.cur_mission == 6){
                if( i == (ai_ship_id.Length -1) ){
                    var ai = (ai_con)current_ship.GetComponent("ai_con");
                    ai.is_boss = true;
                    ai.ai_level = ai.ai_level  + 20;
                    var ship = (ship_con)current_ship.GetComponent("ship_con");
                    ship.ship_armor = ship_data.dx[ai_ship_id[i]].ship_armor * 1;
                    current_ship.transform.localScale = new Vector3(1.5f,1.5f,1.5f);
					
                    GameObject air;
                    for(var j=0; j < ship_data.dx[ai_ship_id[i]].ship_aircraft_count;j++){
                        // Aircraft are spawned here only for the boss.
                        air = (GameObject)Instantiate(aircraft_all[ai_ship_id[i] - 1], current_ship.transform.position, transform.rotation);
                        air.layer = current_ship.layer;
                        air_ai aircom = (air_ai)air.GetComponent("air_ai");
                        aircom.mother = current_ship;
                        air.SetActive(true);
                    }
                }
            } else if(ingame.cur_mission == 12){
                if( i == (ai_ship_id.Length -1) ){
                    var ai1 = (ai_con)current_ship.GetComponent("ai_con");
                    ai1.is_boss = true;
                    ai1.ai_level = ai1.ai_level  + 30;
                    var ship1 = (ship_con)current_ship.GetComponent("ship_con");
                    ship1.ship_armor = ship_data.dx[ai_ship_id[i]].ship_armor * 1.4f;
                    current_ship.transform.localScale = new Vector3(2,2,2);
					
                    GameObject air1;
                    for(var j1=0; j1 < ship_data.dx[ai_ship_id[i]].ship_aircraft_count;j1++){
                        air1 = (GameObject)Instantiate(aircraft_all[ai_ship_id[i] - 1], current_ship.transform.position, transform.rotation);
                        air1.layer = current_ship.layer;
                        air_ai aircom1 = (air_ai)air1.GetComponent("air_ai");
                        aircom1.mother = current_ship;
                        air1.SetActive(true);
                    }
                }
            }

        }
    }
    
    public int[] solve_ai( int stage_in, int mission_in){
        int amount;
        if(mission_in == 1){
            // Mission 1 uses ship_count_low; other missions add mission/3 + 1, plus one more on
            // boss missions. Low 3 on mission 6 gives 3 + 2 + 1 + 1 = 7.
            amount = stage_info[stage_in].ship_count_low;
        } else {
            amount = stage_info[stage_in].ship_count_low + mission_in / 3 + 1;
            if(mission_in == 6 || mission_in == 12) amount ++;
        }
        int[] result = new int[amount];
        for(var i=0;i<result.Length;i++){
            if(mission_in == 1){
                result[i] = stage_info[stage_in].ship_type_low;
            }
            else if(mission_in < 7){
                // Integer Random.Range excludes its top, so missions 2 to 6 pick type_low or
                // type_low+1, and later missions pick type_low+1 to type_low+3, capped at 8.
                result[i] = Random.Range(stage_info[stage_in].ship_type_low, stage_info[stage_in].ship_type_low + 2);
            }
            else{
                result[i] = Random.Range(stage_info[stage_in].ship_type_low + 1, stage_info[stage_in].ship_type_low + 4);
                if (result[i] > 8) result[i] = 8;
            }
			
			
        }
        if (mission_in == 6 || mission_in == 12){
            // Boss missions replace the last id with 4 + stage, capped at 8; stage 2 gives 6.
            result[result.Length-1] = 4 + stage_in;
            if( result[result.Length-1] > 8 ) result[result.Length-1] = 8;
        }
	
        return result;
    }

    public void Main(){}
}
