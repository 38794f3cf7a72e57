/*
 * Applies saved settings to an optional audio source and light: the music flag sets volume and the
 * shadow flag picks no or hard shadows. Start applies them once; Main schedules reapplication
 * every second after a one-second delay.
 */
using UnityEngine;

[System.Serializable]
public class config_contrl : MonoBehaviour
{
    public AudioSource audiosource;
    public Light lights;
    public config_contrl()
    {
    }
    public virtual void Start()
    {
        refresh();
    }
    public virtual void refresh()
    {
        if (audiosource)
            audiosource.volume = 1 - PlayerPrefs.GetInt("music");

        if (lights)
            if (PlayerPrefs.GetInt("shadow") == 0)
                lights.shadows = LightShadows.None;
            else
                lights.shadows = LightShadows.Hard;
    }
    public virtual void Main()
    {
        InvokeRepeating("refresh", 1, 1);
    }
}
