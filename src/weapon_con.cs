/*
 * Fires projectile patterns from this object, cloning the template picked by index from
 * ammo_type_all. Each pattern first turns the transform to the given direction flattened onto the
 * horizontal plane. Each clone then gets this object's layer, is activated, and has damage
 * (truncated to int) and speed copied into its paodan_con. Spread patterns pass each clone, a slot
 * index, a slot count and an angle to ammo_rot. The IEnumerator patterns do nothing unless
 * iterated, as by StartCoroutine, and shots after a wait use whatever position and facing the
 * transform has by then.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class weapon_con : MonoBehaviour
{
    public GameObject[] ammo_type_all;
    public weapon_con()
    {
    }
    public virtual void Start()
    {
        for (int i = 0; i < ammo_type_all.Length; i++)
        {
            // Templates take the root object's layer and are deactivated, so only activated clones
            // take part; every entry must be assigned.
            ammo_type_all[i].layer = transform.root.gameObject.layer;
            ammo_type_all[i].SetActive(false);
        }
    }
    public virtual void Update()
    {
    }
    public virtual void ammo_rot(GameObject ammo_in, int id_in, int total_id_in, float angle_in)
    {
    }
    public virtual void do_weapon_a(int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in)
    {
        // Setting forward and then zeroing y keeps only the horizontal heading: dir (0,1,1) gives
        // forward (0,0.707,0.707), flattened to (0,0,0.707), so the shooter faces +z.
        transform.forward = dir_in;
        GameObject clone_ammo;
        paodan_con ammo_con;
        Vector3 flat_forward = transform.forward;
        flat_forward.y = 0;
        transform.forward = flat_forward;
        // Nine shots in one frame, slots 0 to 8 of 9 over 360 degrees.
        for (int i = 0; i < 9; i++)
        {
            // ammo_type must be a valid index, and the template must carry a paodan_con, or the
            // cast yields null and the damage assignment throws.
            clone_ammo = (GameObject)Instantiate(ammo_type_all[ammo_type], transform.position, transform.rotation);
            clone_ammo.layer = gameObject.layer;
            clone_ammo.SetActive(true);
            ammo_rot(clone_ammo, i, 9, 360);
            ammo_con = (paodan_con)clone_ammo.GetComponent(typeof(paodan_con));
            // The cast truncates toward zero, so 12.9 damage becomes 12.
            ammo_con.damage = (int)damage_in;
            ammo_con.speed = speed_in;
        }
    }

    public virtual IEnumerator do_weapon_b(int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in)
    {
        transform.forward = dir_in;
        Vector3 flat_forward = transform.forward;
        flat_forward.y = 0;
        transform.forward = flat_forward;
        
		// 36 shots at one per 0.1 s, about 3.6 seconds in all.
		for (int group = 0; group < 6; group++)
		{
			for(int i = 0; i < 6; i++){
		        var clone_ammo = (GameObject)Instantiate(ammo_type_all[ammo_type], transform.position, transform.rotation);
		        clone_ammo.layer = gameObject.layer;
		        clone_ammo.SetActive(true);
		        // group, not i, selects the slot, so the six shots of a group leave stacked on one
		        // heading.
		        ammo_rot(clone_ammo, group, 6, 360);
		        paodan_con paodan_con = (paodan_con)clone_ammo.GetComponent(typeof(paodan_con));
		        paodan_con.damage = (int)damage_in;
		        paodan_con.speed = speed_in;
				yield return new WaitForSeconds(0.1f);
			}
		}
    }
    public virtual IEnumerator do_weapon_c(int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in)
    {
		transform.forward = dir_in;
		Vector3 flat_forward = transform.forward;
		flat_forward.y = 0;
		transform.forward = flat_forward;
	
		// Five groups of four, with the slot set by group out of 5 over 90 degrees: 20 shots at
		// 0.1 s each, about 2 seconds.
		for (int group = 0; group < 5; group++)
		{
			for(int i = 0; i < 4; i++){
		        var clone_ammo = (GameObject)Instantiate(ammo_type_all[ammo_type], transform.position, transform.rotation);
		        clone_ammo.layer = gameObject.layer;
		        clone_ammo.SetActive(true);
		        ammo_rot(clone_ammo, group, 5, 90);
		        paodan_con paodan_con = (paodan_con)clone_ammo.GetComponent(typeof(paodan_con));
		        paodan_con.damage = (int)damage_in;
		        paodan_con.speed = speed_in;
				yield return new WaitForSeconds(0.1f);
			}
		}
	}
		
    public virtual IEnumerator do_weapon_d(int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in)
    {
		transform.forward = dir_in;
		Vector3 flat_forward = transform.forward;
		flat_forward.y = 0;
		transform.forward = flat_forward;

        // 30 shots, each in its own slot of 30 over 180 degrees, one per 0.05 s, about 1.5
        // seconds.
        for (int i = 0; i < 30; i++)
        {
				var clone_ammo = (GameObject)Instantiate(ammo_type_all[ammo_type], transform.position, transform.rotation);
				clone_ammo.layer = gameObject.layer;
				clone_ammo.SetActive(true);
				ammo_rot(clone_ammo, i, 30, 180);
				paodan_con paodan_con = (paodan_con)clone_ammo.GetComponent(typeof(paodan_con));
				paodan_con.damage = (int)damage_in;
				paodan_con.speed = speed_in;
				yield return new WaitForSeconds(0.05f);
			}
	}
    public virtual void do_weapon_e(int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in)
    {
        transform.forward = dir_in;
        GameObject clone_ammo;
        paodan_con ammo_con;
        Vector3 flat_forward = transform.forward;
        flat_forward.y = 0;
        transform.forward = flat_forward;
        for (int i = 0; i < 10; i++)
        {
            // Each of the ten shots starts at a random integer offset from -30 to 29 on each axis,
            // since the int Range excludes its maximum. All share the flattened heading and skip
            // ammo_rot.
            clone_ammo = (GameObject)Instantiate(ammo_type_all[ammo_type], transform.position + new Vector3(Random.Range(-30, 30), Random.Range(-30, 30), Random.Range(-30, 30)), transform.rotation);
            clone_ammo.layer = gameObject.layer;
            clone_ammo.SetActive(true);
            ammo_con = (paodan_con)clone_ammo.GetComponent(typeof(paodan_con));
            ammo_con.damage = (int)damage_in;
            ammo_con.speed = speed_in;
        }
    }

    public virtual IEnumerator do_weapon_f(int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in)
    {
		transform.forward = dir_in;
		Vector3 flat_forward = transform.forward;
		flat_forward.y = 0;
		transform.forward = flat_forward;
		
		// Only one projectile is made. The loop then hands that same projectile to ammo_rot 60
		// times with slots 0 to 59 of 60 over 360 degrees, about 1/60 s apart, so the steps span
		// roughly one second.
		var clone_ammo = (GameObject)Instantiate(ammo_type_all[ammo_type], transform.position, transform.rotation);
		clone_ammo.layer = gameObject.layer;
		clone_ammo.SetActive(true);
		paodan_con paodan_con = (paodan_con)clone_ammo.GetComponent(typeof(paodan_con));
		paodan_con.damage = (int)damage_in;
		paodan_con.speed = speed_in;
		for (int i = 0; i < 60; i++)
		{
			ammo_rot(clone_ammo, i, 60, 360);
			yield return new WaitForSeconds(0.016638935f);
		}
	}

    /// <summary>
    /// One shot along the flattened heading, with no ammo_rot call.
    /// </summary>
    public virtual void do_weapon_g(int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in)
    {
        transform.forward = dir_in;
        GameObject clone_ammo;
        paodan_con ammo_con;
        Vector3 flat_forward = transform.forward;
        flat_forward.y = 0;
        transform.forward = flat_forward;
        clone_ammo = (GameObject)Instantiate(ammo_type_all[ammo_type], transform.position, transform.rotation);
        clone_ammo.layer = gameObject.layer;
        clone_ammo.SetActive(true);
        ammo_con = (paodan_con)clone_ammo.GetComponent(typeof(paodan_con));
        ammo_con.damage = (int)damage_in;
        ammo_con.speed = speed_in;
    }
    public virtual IEnumerator do_weapon_h(int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in)
    {
        transform.forward = dir_in;
        Vector3 flat_forward = transform.forward;
        flat_forward.y = 0;
        transform.forward = flat_forward;

		// Same schedule as do_weapon_b: six groups of six, with the slot chosen by group.
		for (int group = 0; group < 6; group++)
		{
			for(int i = 0; i < 6; i++){
				var clone_ammo = (GameObject)Instantiate(ammo_type_all[ammo_type], transform.position, transform.rotation);
				clone_ammo.layer = gameObject.layer;
				clone_ammo.SetActive(true);
				ammo_rot(clone_ammo, group, 6, 360);
				paodan_con paodan_con = (paodan_con)clone_ammo.GetComponent(typeof(paodan_con));
				paodan_con.damage = (int)damage_in;
				paodan_con.speed = speed_in;
				yield return new WaitForSeconds(0.1f);
			}
		}	
    }
    /// <summary>
    /// Same single-shot steps as do_weapon_g.
    /// </summary>
    public virtual void do_weapon_i(int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in)
    {
        transform.forward = dir_in;
        GameObject clone_ammo;
        paodan_con ammo_con;
        Vector3 flat_forward = transform.forward;
        flat_forward.y = 0;
        transform.forward = flat_forward;
        clone_ammo = (GameObject)Instantiate(ammo_type_all[ammo_type], transform.position, transform.rotation);
        clone_ammo.layer = gameObject.layer;
        clone_ammo.SetActive(true);
        ammo_con = (paodan_con)clone_ammo.GetComponent(typeof(paodan_con));
        ammo_con.damage = (int)damage_in;
        ammo_con.speed = speed_in;
    }

    public virtual void Main()
    {
    }
}
