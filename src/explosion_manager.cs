using UnityEngine;
using Boo.Lang;

/// <summary>
/// Shared effects spawner. Small hits, shield hits and small explosions come from emitters that
/// stay in place. Large effects are cloned from inactive templates.
/// </summary>
[System.Serializable]
public class explosion_manager : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject hit_sheild;
    public UnityEngine.GameObject hit_small;
    public UnityEngine.GameObject explosion_big;
    public UnityEngine.GameObject explosion_mid;
    public UnityEngine.GameObject explosion_small;
    public UnityEngine.GameObject smoke_big;
    public UnityEngine.GameObject smoke_trail;
    public UnityEngine.GameObject smoke_trail_small;
    public UnityEngine.GameObject spark;
    public UnityEngine.AudioClip hitsound;
    public UnityEngine.AudioClip hitSound_b;
    public UnityEngine.AudioClip sheildsound;
    public explosion_manager()
    {
    }
    /// <summary>
    /// Every direct child is switched off, so the templates never play on their own. The three
    /// emitters are then switched back on because Emit needs them active. This assumes those three
    /// are children or are otherwise inactive.
    /// </summary>
    public virtual void Start()
    {
        UnityEngine.Transform child;
        System.Collections.IEnumerator children = UnityScript.Lang.UnityRuntimeServices.GetEnumerator((object)((UnityEngine.Component)this).transform);
        while (children.MoveNext())
        {
            object current = children.Current;
            if (!(current is UnityEngine.Transform))
                current = Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(UnityEngine.Transform));
            child = (UnityEngine.Transform)current;
            child.gameObject.SetActive((bool)false);
            UnityScript.Lang.UnityRuntimeServices.Update(children, (object)child);
        }
        this.explosion_small.SetActive((bool)true);
        this.hit_small.SetActive((bool)true);
        this.hit_sheild.SetActive((bool)true);
    }
    public virtual void do_hit_sheild(UnityEngine.Vector3 pos)
    {
        // Emits one particle that does not move, with a random size of 1.6 to 3.1 and a lifetime
        // of 0.2 to 0.4 s. This effect plays no sound.
        this.hit_sheild.GetComponent<UnityEngine.ParticleEmitter>().Emit(pos, UnityEngine.Vector3.zero, UnityEngine.Random.Range(1.6f, 3.1f), UnityEngine.Random.Range(0.2f, 0.4f), UnityEngine.Color.white);
    }

    public virtual void do_hit_small(UnityEngine.Vector3 pos)
    {
        this.hit_small.GetComponent<UnityEngine.ParticleEmitter>().Emit(pos, UnityEngine.Vector3.zero, UnityEngine.Random.Range(0.9f, 1.7f), UnityEngine.Random.Range(0.2f, 0.4f), UnityEngine.Color.white, (float)UnityEngine.Random.Range(0, 360), (float)0);
        // A saved sound flag of 1 mutes the clip and 0 plays it at full volume.
        UnityEngine.AudioSource.PlayClipAtPoint(hitSound_b, pos, (float)(1 - UnityEngine.PlayerPrefs.GetInt("sound")));
    }

    public virtual void do_explosion_big(UnityEngine.Vector3 pos)
    {
        UnityEngine.GameObject effect;
        // Each call makes a new clone of the template and switches it on. Nothing here destroys
        // the clone, so the template's own components must remove it.
        effect = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)this.explosion_big, (UnityEngine.Vector3)pos, (UnityEngine.Quaternion)((UnityEngine.Component)this.transform).rotation);
        ((UnityEngine.GameObject)effect).SetActive((bool)true);
    }

    public virtual void do_explosion_mid(UnityEngine.Vector3 pos)
    {
        UnityEngine.GameObject effect;
        effect = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)this.explosion_mid, (UnityEngine.Vector3)pos, (UnityEngine.Quaternion)((UnityEngine.Component)this.transform).rotation);
        ((UnityEngine.GameObject)effect).SetActive((bool)true);
    }

    public virtual void do_explosion_small(UnityEngine.Vector3 pos)
    {
        // The particle's rotation is a whole number of degrees from 0 to 359, because the integer
        // Range overload excludes 360.
        this.explosion_small.GetComponent<UnityEngine.ParticleEmitter>().Emit(pos, UnityEngine.Vector3.zero, UnityEngine.Random.Range(1.5f, 6.1f), UnityEngine.Random.Range(0.2f, 0.9f), UnityEngine.Color.white, (float)UnityEngine.Random.Range(0, 360), (float)0);
        UnityEngine.AudioSource.PlayClipAtPoint(hitsound, pos, (float)(1 - UnityEngine.PlayerPrefs.GetInt("sound")));
    }

    public virtual void do_smoke_big(UnityEngine.Vector3 pos)
    {
        UnityEngine.GameObject effect;
        effect = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)this.smoke_big, (UnityEngine.Vector3)pos, (UnityEngine.Quaternion)((UnityEngine.Component)this.transform).rotation);
        ((UnityEngine.GameObject)effect).SetActive((bool)true);
    }

    public virtual void do_spark(UnityEngine.Vector3 pos)
    {
        UnityEngine.GameObject effect;
        effect = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)this.spark, (UnityEngine.Vector3)pos, (UnityEngine.Quaternion)((UnityEngine.Component)this.transform).rotation);
        ((UnityEngine.GameObject)effect).SetActive((bool)true);
    }

    /// <summary>
    /// Spawns num separate clones at the same point. A zero or negative num spawns nothing.
    /// </summary>
    public virtual void do_smoke_trail(int num, UnityEngine.Vector3 pos)
    {
        for (int i = (int)0; i < num; i++)
        {
            UnityEngine.GameObject effect;
            effect = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)this.smoke_trail, (UnityEngine.Vector3)pos, (UnityEngine.Quaternion)((UnityEngine.Component)this.transform).rotation);
            ((UnityEngine.GameObject)effect).SetActive((bool)true);
        }
    }

    public virtual void do_smoke_trail_small(int num, UnityEngine.Vector3 pos)
    {
        for (int i = (int)0; i < num; i++)
        {
            UnityEngine.GameObject effect;
            effect = (UnityEngine.GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)this.smoke_trail_small, (UnityEngine.Vector3)pos, (UnityEngine.Quaternion)((UnityEngine.Component)this.transform).rotation);
            ((UnityEngine.GameObject)effect).SetActive((bool)true);
        }
    }
    public virtual void Main()
    {
    }
}
