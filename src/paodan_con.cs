/*
 * Flies a projectile forward, bending toward a point one unit above any target. It takes its
 * root's layer so hp_con can tell whose shot it is. It dies below y -0.5 or 1 + dead_time seconds
 * after spawning.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class paodan_con : MonoBehaviour
{
    public GameObject target;
    public int damage;
    public float speed = 50;
    public float rot = 4;
    public float dead_time = 5;
    
    public IEnumerator Start (){
        if (transform.root) gameObject.layer = transform.root.gameObject.layer;
        // Each shot is up to 30% faster; a speed of 50 becomes 50 to 65.
        speed *= 1 + Random.value * 0.3f;
        yield return new WaitForSeconds(1);
        Destroy(gameObject, dead_time);
    }
    
    public void  Update ()
    {
        if (target) transform.forward = Vector3.MoveTowards(transform.forward, target.transform.position + new Vector3(0,1,0) - transform.position, Time.deltaTime * rot);
        transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
        if (transform.position.y < - 0.5f) Destroy(gameObject);
    }

    public void Main(){}
}
