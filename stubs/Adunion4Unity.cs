// Stand-in for the ad SDK (Adunion4Unity and AdVedioCallBack): its video icons are objects of the
// scene that the player can click, a click asks for a video of the icon's type, and a video ends as
// soon as it plays, so the callback handed over next is called at once. Everything else is printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Adunion4Unity
{
    public static Adunion4Unity Instance { get; } = new Adunion4Unity();
    public static int score;
    readonly Dictionary<string, GameObject> icons = new Dictionary<string, GameObject>();

    public void ShowFirstIcon() => show_icon("first_icon", AdVedioCallBack.Video.First);

    public void ShowEndIcon() => show_icon("end_icon", AdVedioCallBack.Video.End);

    public void ShowVideoIcon(string name) => show_icon(name, AdVedioCallBack.Video.Upgrade);

    void show_icon(string name, AdVedioCallBack.Video video)
    {
        if (!icons.TryGetValue(name, out var icon) || !icon)
        {
            icons[name] = icon = new GameObject(name);
            icon.AddComponent<VideoIcon>().video = video;
        }
        icon.SetActive(true);
        PlayerLoop.Log("icon " + name);
    }

    public void HiddenVideoIcon()
    {
        foreach (var icon in icons.Values)
            if (icon) icon.SetActive(false);
    }

    public void ShowVideoAd(string id)
    {
        PlayerLoop.Log("video ad " + id);
        AdVedioCallBack.Instance.ended = true;
    }

    public void Toast(string text) => PlayerLoop.Log("toast " + text);

    public void ShipCallback(int ship_id) => PlayerLoop.Log("ship callback " + ship_id);

    public void EndCallback() => PlayerLoop.Log("end callback " + score);

    public void HideGameAd() => PlayerLoop.Log("hide game ad");

    public void CloseBanner() => PlayerLoop.Log("close banner");
}

public class AdVedioCallBack
{
    public enum Video { Free, End, Ship, Upgrade, First, Buy }

    public static AdVedioCallBack Instance { get; } = new AdVedioCallBack();
    public static Video type;
    Video? requested;
    internal bool ended;

    /// <summary>The player asks for a video of this type.</summary>
    public void Request(Video video)
    {
        requested = video;
        PlayerLoop.Log("video request " + video);
    }

    /// <summary>True once for the video asked for, which becomes the type.</summary>
    public bool CheckVideo(Video video)
    {
        if (requested != video) return false;
        requested = null;
        type = video;
        return true;
    }

    public void SetCallback(Action callback)
    {
        if (!ended) return;
        ended = false;
        callback();
    }

    public void DoDelay(string seconds) => PlayerLoop.Log("video delay " + seconds);
}

/// <summary>An icon of the SDK's: a click asks for its video.</summary>
public class VideoIcon : MonoBehaviour
{
    public AdVedioCallBack.Video video;

    public void OnClick() => AdVedioCallBack.Instance.Request(video);
}
