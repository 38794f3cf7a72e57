/*
 * Flies an aircraft that chases the nearest target on another layer, shoots it with short hitscan
 * bursts, spirals down when destroyed and respawns at mother five seconds later. Main starts two
 * timers: ai chooses the target and action, and aim sets fire when the nose points at the target.
 * Update then turns, levels, fires and falls each frame from those values. Damage arrives through
 * GetDamage, which OnTriggerEnter calls for projectiles and ai calls itself when mother is missing
 * or sunk.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class air_ai : MonoBehaviour {
    public float damage;
    public float speed;
    public float max_hp;
    public float cur_hp;
    public float rot;
    public Vector3 dir;
    /// <summary>
    /// Update steers only for 0 (toward enemy plus rand_height) and 1 (toward 6 units above
    /// mother); any other value holds the current heading.
    /// </summary>
    public int action;
    public float rand_height;
    public GameObject enemy;
    public GameObject mother;

    public bool fire;
    public float lastfire;
    public GameObject[] weapon_fire;

    public explosion_manager explosion_manager;
    public hp_con hp_con;
    public GameObject body;
    //action=0跟随
    //action=1靠近
    //action=2飞走
    //action=3坠落
    public bool in_reborn;
    public air_ai()
    {
    }

    // Use this for initialization
    public virtual void Start()
    {
        // Each plane gets up to 20% extra speed and a random heading from 0 to 180 degrees.
        speed *= 1 + Random.value * 0.2f;
        var angles = transform.eulerAngles;
        angles.y = Random.Range(0, 180);
        transform.eulerAngles = angles;
        cur_hp = max_hp;
        foreach (var fi in weapon_fire)
            fi.GetComponent<Renderer>().enabled = false;
        var go_explo = GameObject.FindWithTag("explo");
        if (go_explo)
            explosion_manager = (explosion_manager)go_explo.GetComponent("explosion_manager");
    }

    // Update is called once per frame
    public void Update()
    {
        if (cur_hp > 0)
        {
            transform.Translate(transform.forward * Time.deltaTime * speed, Space.World);
            if (action == 0 && enemy)
            {
                dir = (enemy.transform.position + new Vector3(0, rand_height, 0) - transform.position).normalized;
                // Lerp by Time.deltaTime*rot eases the nose toward dir; a rot of 0 never turns.
                transform.forward = Vector3.Lerp(transform.forward, dir, Time.deltaTime * rot);

            }
            else if (action == 1)
            {
                dir = (mother.transform.position + new Vector3(0, 6, 0) - transform.position).normalized;
                transform.forward = Vector3.Lerp(transform.forward, dir, Time.deltaTime * rot);
            }
            // Above 2 units the nose's vertical part is eased back toward level every frame; at or
            // below 2 it forces action 3 and changes the local x angle by -90 degrees per second.
            if (transform.position.y > 2)
            {
                var y = Mathf.Lerp(transform.forward.y, 0, Time.deltaTime * rot);
                Vector3 dir_tmp = transform.forward;
                dir_tmp.y = y;
                transform.forward = dir_tmp;
            }
            else
            {
                action = 3;
                var x = transform.localEulerAngles.x - Time.deltaTime * 90;
                var angles = transform.localEulerAngles;
                angles.x = x;
                transform.localEulerAngles = angles;
            }
            // do_fire starts every frame while fire holds; its own 0.2 s check limits the actual
            // shots.
            if (fire)
            {
                StartCoroutine(do_fire());
                body.GetComponent<AudioSource>().volume = 1;
            }
            else
            {
                body.GetComponent<AudioSource>().volume = 0;
            }
        }
        else
        {


            // A dead plane pitches 30 degrees/s, rolls 600 degrees/s, sinks 1 unit/s and keeps
            // gliding until y reaches -10, then stays still until reborn.
            if (transform.position.y > -10)
            {
                var x = transform.eulerAngles.x + Time.deltaTime * 30;
                var angles = transform.eulerAngles;
                angles.x = x;
                transform.eulerAngles = angles;
                var z = transform.localEulerAngles.z + Time.deltaTime * 600;
                var local_angles = transform.localEulerAngles;
                local_angles.z = z;
                transform.localEulerAngles = local_angles;
                var y = transform.position.y - Time.deltaTime;
                var position = transform.position;
                position.y = y;
                transform.position = position;

                transform.Translate(transform.forward * Time.deltaTime * speed, Space.World);
            }
        }
    }

    /// <summary>
    /// lastfire is set before the yield, so at most one shot starts per 0.2 s. Muzzle renderers
    /// show for 0.05 s, then a 50.1-unit ray along the nose damages only a Player-tagged object on
    /// another layer, and none while its ship_con reports in_sheild.
    /// </summary>
    public virtual IEnumerator do_fire()
    {
        if (Time.time > lastfire + 0.2f)
        {
            lastfire = Time.time;
            foreach (var fi in weapon_fire)
                fi.GetComponent<Renderer>().enabled = true;
            yield return new WaitForSeconds(0.05f);
            foreach (var fi in weapon_fire)
                fi.GetComponent<Renderer>().enabled = false;

            RaycastHit hit = new RaycastHit();

            if (Physics.Raycast(transform.position, transform.forward, out hit, 50.0f + 0.1f))
            {
                if (hit.transform.tag == "Player" && (hit.transform.gameObject.layer != gameObject.layer))
                {
                    // The hit effect lands within ±2 in x and z and between 1 and 3 above the hit
                    // object's position.
                    explosion_manager.do_hit_small(hit.transform.position + new Vector3(2 - Random.value * 4, 3 - Random.value * 2, 2 - Random.value * 4));//后面一行尽量靠上些，和面板的高度 
                    hp_con = (hp_con)hit.transform.GetComponent("hp_con");
                    if (hp_con && !hp_con.ship_con.in_sheild)
                        hp_con.GetDamage((int)damage);
                }
            }
        }

    }
    /// <summary>
    /// Finds the nearest Player-tagged object not on this plane's layer; same-layer entries are
    /// nulled only in the local array. With a target it always chases (action 0): 70% of the time
    /// 0.5 to 1.5 above it, otherwise 3 to 13 above. Without one it returns toward mother until
    /// within 30 units, then breaks away with action 2.
    /// </summary>
    public virtual void ai()
    {
        var targets = GameObject.FindGameObjectsWithTag("Player");
        var min_distance = 99999.0f;
        enemy = null;
        for (var t = 0; t < targets.Length; t++)
        {
            var ta = targets[t];
            if (ta.layer == gameObject.layer)//我控制自己的阵营
            {
                targets[t] = null;
            }
            else
            {
                var distance_tmp = Vector3.Distance(ta.transform.position, transform.position);
                if (distance_tmp < min_distance)
                {
                    enemy = ta;
                    min_distance = distance_tmp;
                }
            }
        }
        if (enemy)
        {
            if (Random.value > 0.3f)
            {
                action = 0;
                rand_height = 0.5f + Random.value * 1;
            }
            else
            {
                action = 0;
                rand_height = 3 + Random.value * 10;
            }
        }
        else if (mother)
        {
            var d_with_mother = Vector3.Distance(mother.transform.position, transform.position);
            if (d_with_mother < 30)
            {
                dir = (transform.forward + transform.right * Random.Range(-3.6f, 3.6f)).normalized;
                dir.y = Random.value;
                action = 2;
            }
            else action = 1;

        }
        else
        {
            // With neither target nor mother it takes 500 here and 500 again below, so a plane
            // with max_hp of 1000 or less dies in a single call.
            dir = (transform.forward + transform.right * Random.Range(-3.6f, 3.6f)).normalized;
            dir.y = Random.value;
            action = 2;
            GetDamage(500);
        }
        // A mother below y -4 or missing deals 500 damage on every ai call.
        if (mother) { if (mother.transform.position.y < -4) GetDamage(500); }
        else GetDamage(500);
        // Below 2 units the decision is overridden with action 3, the same state Update sets near
        // the ground.
        if (transform.position.y < 2)
        {
            dir = (transform.forward + transform.right * Random.Range(-3.6f, 3.6f)).normalized;
            dir.y = 1;
            action = 3;
        }
    }
    public virtual void aim()
    {
        fire = false;

        if (cur_hp > 0 && enemy)
        {
            // A dot product above 0.95 means the target is within about 18 degrees of the nose.
            if (Vector3.Dot(transform.forward, (enemy.transform.position - transform.position).normalized) > 0.95f)
            {
                fire = true;
                foreach (var fi in weapon_fire)
                    fi.GetComponent<ParticleEmitter>().emit = true;
            }
        }

        if (!fire)
        {
            foreach (var fi in weapon_fire)
                fi.GetComponent<ParticleEmitter>().emit = false;
        }
    }
    public virtual void GetDamage(float damage_in)
    {
        // Once hp is at or below 0 further hits are ignored, so dead runs once per life.
        if (cur_hp > 0)
        {//dead中的时候就不能被攻击了
            cur_hp -= damage_in;
            if (cur_hp <= 0)
                dead();
        }
    }
    public virtual void dead()
    {
        explosion_manager.do_smoke_trail_small(3, transform.position);
        // Disabling the collider stops OnTriggerEnter hits, and the "dead" tag replaces the tag
        // "air"; reborn later restores both.
        GetComponent<Collider>().enabled = false;
        gameObject.tag = "dead";
        if (!in_reborn)
            StartCoroutine(reborn());
    }
    /// <summary>
    /// After 5 s it moves to mother's position with a random heading and full hp; Update resumes
    /// flying on the next frame because cur_hp is above 0. A plane whose mother is gone stays down.
    /// </summary>
    public virtual IEnumerator reborn()
    {
        in_reborn = true;
        yield return new WaitForSeconds(5);
        if (in_reborn && mother)
        {
            GetComponent<Collider>().enabled = true;
            gameObject.tag = "air";
            transform.position = mother.transform.position;
            transform.eulerAngles = new Vector3(0, Random.value * 180, 0);
            cur_hp = max_hp;
            in_reborn = false;
        }
    }
    public virtual void OnTriggerEnter(Collider other)
    {
        // Only objects carrying paodan_con from another layer count; such a projectile is
        // destroyed even when the plane is already dead, and the explosion is placed halfway
        // between the plane and the projectile.
        if (other.gameObject.layer != gameObject.layer)
        {
            var paodan_con = (paodan_con)other.GetComponent("paodan_con");

            if (paodan_con && paodan_con.gameObject.layer != gameObject.layer)
            {
                var damage = paodan_con.damage;
                if (cur_hp > 0)
                {
                    GetDamage(damage);
                    explosion_manager.do_explosion_small((other.transform.position + transform.position) / 2);//要取自身和子弹的平均值看起来才对。
                }
                Destroy(other.gameObject);
            }
        }
    }

    public virtual void Main()
    {
        // Random intervals keep planes spawned together from deciding and aiming in step.
        InvokeRepeating("ai", 1.0f, Random.Range(1.3f, 2.7f));
        InvokeRepeating("aim", 1.0f, Random.Range(0.25f, 0.5f));
    }
}
