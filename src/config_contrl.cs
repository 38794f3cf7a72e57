using UnityEngine;

[System.Serializable]
public class config_contrl : UnityEngine.MonoBehaviour
{
    public UnityEngine.AudioSource audiosource;
    public UnityEngine.Light lights;
    public config_contrl()
    {
    }
    public virtual void Start()
    {
        this.refresh();
    }
    /// <summary>
    /// The saved settings are read as flags. Music 0 means full volume and 1 means silent. Shadow 0
    /// turns shadows off, and any other value gives hard shadows. A missing key reads as 0.
    /// </summary>
    public virtual void refresh()
    {
        if ((bool)((UnityEngine.Object)this.audiosource))
            this.audiosource.volume = (float)(1 - UnityEngine.PlayerPrefs.GetInt("music"));

        if ((bool)((UnityEngine.Object)this.lights))
            if (UnityEngine.PlayerPrefs.GetInt("shadow") == (int)0)
                this.lights.shadows = UnityEngine.LightShadows.None;
            else
                this.lights.shadows = UnityEngine.LightShadows.Hard;
    }
    public virtual void Main()
    {
        // Settings are re-read every second, starting one second after this is called, so a change
        // made in a menu takes effect without a reload.
        this.InvokeRepeating("refresh", (float)1, (float)1);
    }
}
