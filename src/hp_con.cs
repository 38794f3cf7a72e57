/*
 * Tracks a ship's hit points and reacts to hits from enemy projectiles. OnTriggerEnter takes
 * damage from a paodan_con on another layer, or shows a shield spark while ship_con.in_sheild is
 * set, and removes the projectile. GetDamage lowers cur_hp and switches the smoke emitters by
 * health band. At zero or below it reports the death to ingame through ship_dead and plays the
 * explosion effects.
 */
using UnityEngine;
[System.Serializable]
	
public class hp_con : MonoBehaviour
{
    public GameObject smork_small,smork_big;
    public int max_hp;
    public int cur_hp;
    public explosion_manager explosion_manager;
    public ship_con ship_con;
    public ingame ingame;
    public bool is_player;
    public ai_con ai_con;
    
    public void Start ()
    {
        cur_hp = max_hp;
        // Sibling components are looked up by type name; explosion_manager comes from the object
        // tagged "explo" and stays null when none exists.
        ai_con = (ai_con)gameObject.GetComponent("ai_con");
        ship_con = (ship_con)gameObject.GetComponent("ship_con");
        var go_explo = GameObject.FindWithTag("explo");
        if(go_explo)explosion_manager = (explosion_manager)go_explo.GetComponent("explosion_manager");
    }
    
    public void Update ()
    {
    }
    
    public void GetDamage( int damage_in  )
    {
        cur_hp -= damage_in;
        // Bands for max_hp 100: above 65 no smoke, 31 to 65 small smoke, 1 to 30 big smoke, and 0
        // or less means dead.
        if(cur_hp> max_hp*0.65f)
        {
            smork_small.SetActive(true);
            smork_big.SetActive(true);
            smork_small.GetComponent<ParticleEmitter>().emit = false;
            smork_big.GetComponent<ParticleEmitter>().emit = false;
            GetComponent<Collider>().enabled = true;
        }
        else if(cur_hp <= max_hp*0.65f && cur_hp > max_hp*0.3f)
        {
            smork_small.GetComponent<ParticleEmitter>().emit = true;
            smork_big.GetComponent<ParticleEmitter>().emit = false;
            GetComponent<Collider>().enabled = true;
        }
        else if(cur_hp <= max_hp*0.3f && cur_hp > 0)
        {
            smork_small.GetComponent<ParticleEmitter>().emit = false;
            smork_big.GetComponent<ParticleEmitter>().emit = true;
            GetComponent<Collider>().enabled = true;
        }
        else if(cur_hp <= 0)
        {
            ship_dead();
            smork_small.GetComponent<ParticleEmitter>().emit = false;
            smork_big.GetComponent<ParticleEmitter>().emit = false;
            explosion_manager.do_explosion_mid(transform.position);
            explosion_manager.do_smoke_big(transform.position);
            explosion_manager.do_smoke_trail(10, transform.position);
            GetComponent<Collider>().enabled = false;
        }
    }
	
    public void  ship_dead ()
    {
        if ( is_player){
            if (ingame) ingame.player_dead();
        }
        else{
            // AI deaths count only while ai_con is enabled; ship_born disables it on the player's
            // ship.
            if( ai_con.enabled && ingame) StartCoroutine( ingame.ai_dead() );
		
        }
        gameObject.tag = "dead";
    }
	
    public void  OnTriggerEnter ( Collider other  )
    {
        if (other.gameObject.layer != gameObject.layer){
            var paodan_con = (paodan_con)other.GetComponent("paodan_con");
            if (paodan_con && paodan_con.gameObject.layer != gameObject.layer){
                var damage_in = paodan_con.damage;
                // Only a ship with hp left reacts; a hit on a dead ship just removes the
                // projectile. Impact effects appear halfway between the two objects.
                if (cur_hp > 0 && ! ship_con.in_sheild){
                    GetDamage(damage_in);
                    explosion_manager.do_explosion_small(( other.transform.position + transform.position )/2);
                }
                else if (cur_hp > 0 && ship_con.in_sheild){
                    explosion_manager.do_hit_sheild(( other.transform.position + transform.position )/2+Vector3.up);
                }
                Destroy(other.gameObject);
            }
        }
	
    }

    public void Main(){}
}
