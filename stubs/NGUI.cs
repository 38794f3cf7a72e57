// Stand-in for NGUI, the user-interface add-on: labels, sprites, tweens and the UI camera, as plain
// components. A label prints each new text, and a tween prints the way it plays.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    string label_text = "";

    public string text
    {
        get => label_text;
        set
        {
            if (value == label_text) return;
            label_text = value;
            PlayerLoop.Log($"label {gameObject.name}: {value}");
        }
    }
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
}

public class UITweener : MonoBehaviour
{
    public void PlayForward() => PlayerLoop.Log($"tween {gameObject.name} forward");

    public void PlayReverse() => PlayerLoop.Log($"tween {gameObject.name} reverse");
}

public class TweenPosition : UITweener
{
}

/// <summary>Sends NGUI's clicks; while it is disabled, nothing on the screen can be clicked.</summary>
public class UICamera : MonoBehaviour
{
}
