/*
 * Spawns hit, explosion, smoke and spark effects at world positions on request. The shield hit,
 * small hit and small explosion each emit single particles from one shared emitter object with a
 * random size and lifetime. The small hit and small explosion also play a sound scaled by the
 * sound flag. Every other effect clones its template at the position with this manager's rotation
 * and activates the copy, so each call adds a new object.
 */
using UnityEngine;

[System.Serializable]
public class explosion_manager : MonoBehaviour
{
    public GameObject hit_sheild;
    public GameObject hit_small;
    public GameObject explosion_big;
    public GameObject explosion_mid;
    public GameObject explosion_small;
    public GameObject smoke_big;
    public GameObject smoke_trail;
    public GameObject smoke_trail_small;
    public GameObject spark;
    public AudioClip hitsound;
    public AudioClip hitSound_b;
    public AudioClip sheildsound;
    public explosion_manager()
    {
    }
    public virtual void Start()
    {
        // Every child is switched off, then the three emitters used in place are switched back on,
        // since they are emitted from directly rather than cloned.
        foreach (Transform child in transform)
            child.gameObject.SetActive(false);
        explosion_small.SetActive(true);
        hit_small.SetActive(true);
        hit_sheild.SetActive(true);
    }
    public virtual void do_hit_sheild(Vector3 pos)
    {
        // One particle at pos with zero velocity, size 1.6 to 3.1 and a lifetime of 0.2 to 0.4
        // seconds.
        hit_sheild.GetComponent<ParticleEmitter>().Emit(pos, Vector3.zero, Random.Range(1.6f, 3.1f), Random.Range(0.2f, 0.4f), Color.white);
    }

    public virtual void do_hit_small(Vector3 pos)
    {
        hit_small.GetComponent<ParticleEmitter>().Emit(pos, Vector3.zero, Random.Range(0.9f, 1.7f), Random.Range(0.2f, 0.4f), Color.white, Random.Range(0, 360), 0);
        // Volume is 1 minus the stored sound flag: 0 or a missing key plays at full volume, 1
        // plays silently.
        AudioSource.PlayClipAtPoint(hitSound_b, pos, 1 - PlayerPrefs.GetInt("sound"));
    }

    public virtual void do_explosion_big(Vector3 pos)
    {
        // The clone takes the manager's rotation, not one tied to the hit, and is activated
        // explicitly so it runs even if its template is inactive.
        GameObject effect = (GameObject)Instantiate(explosion_big, pos, transform.rotation);
        effect.SetActive(true);
    }

    public virtual void do_explosion_mid(Vector3 pos)
    {
        GameObject effect = (GameObject)Instantiate(explosion_mid, pos, transform.rotation);
        effect.SetActive(true);
    }

    public virtual void do_explosion_small(Vector3 pos)
    {
        explosion_small.GetComponent<ParticleEmitter>().Emit(pos, Vector3.zero, Random.Range(1.5f, 6.1f), Random.Range(0.2f, 0.9f), Color.white, Random.Range(0, 360), 0);
        AudioSource.PlayClipAtPoint(hitsound, pos, 1 - PlayerPrefs.GetInt("sound"));
    }

    public virtual void do_smoke_big(Vector3 pos)
    {
        GameObject effect = (GameObject)Instantiate(smoke_big, pos, transform.rotation);
        effect.SetActive(true);
    }

    public virtual void do_spark(Vector3 pos)
    {
        GameObject effect = (GameObject)Instantiate(spark, pos, transform.rotation);
        effect.SetActive(true);
    }

    /// <summary>
    /// Puts num copies at the same point; zero or a negative num spawns nothing.
    /// </summary>
    public virtual void do_smoke_trail(int num, Vector3 pos)
    {
        for (int i = 0; i < num; i++)
        {
            GameObject effect = (GameObject)Instantiate(smoke_trail, pos, transform.rotation);
            effect.SetActive(true);
        }
    }

    public virtual void do_smoke_trail_small(int num, Vector3 pos)
    {
        for (int i = 0; i < num; i++)
        {
            GameObject effect = (GameObject)Instantiate(smoke_trail_small, pos, transform.rotation);
            effect.SetActive(true);
        }
    }
    public virtual void Main()
    {
    }
}
