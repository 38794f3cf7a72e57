// Stand-in for iTween, the animation add-on: CameraFadeAdd puts the fade's picture before the
// camera as an object of the scene, and prints it.
using UnityEngine;

public class iTween
{
    public static GameObject CameraFadeAdd(Texture2D texture)
    {
        var fade = new GameObject("iTween Camera Fade");
        fade.AddComponent<Renderer>().material.mainTexture = texture;
        PlayerLoop.Log("fade " + (texture ? texture.name : "(no picture)"));
        return fade;
    }
}
