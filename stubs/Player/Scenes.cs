// Stand-in for the Unity player's scene files: the scenes are built in code, one method a scene
// (Lobby, Game, Cloud), with these helpers. Art is a blank placeholder; a prefab is an object
// kept out of the scene until it is instantiated.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The words after the scene's name on the command line.</summary>
    public static string[] Arguments = new string[0];

    /// <summary>An object in the scene, under parent, with these components.</summary>
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, false);
        foreach (var t in components) go.AddComponent(t);
        if (parent != null) go.transform.SetParent(parent, false);
        else go.Register();
        return go;
    }

    public static GameObject Make(string name, params Type[] components)
    {
        return Make(name, null, components);
    }

    /// <summary>A prefab: an object the scene keeps, outside the world until instantiated.</summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        var go = new GameObject(name, false);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    public static GameObject Tagged(this GameObject go, string tag)
    {
        go.tag = tag;
        return go;
    }

    public static GameObject At(this GameObject go, float x, float y, float z)
    {
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static GameObject Inactive(this GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>A UI object with a text.</summary>
    public static Text Label(string name, Transform parent, string text = "")
    {
        var label = Make(name, parent, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>The canvas: a screen-space rectangle centred on the screen.</summary>
    public static Transform Canvas()
    {
        var canvas = Make("Canvas", typeof(RectTransform), typeof(Canvas)).At(Screen.width / 2, Screen.height / 2, 0);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        return canvas.transform;
    }

    public static AudioSource Sound(GameObject go, string clip)
    {
        var source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip);
        return source;
    }
}
