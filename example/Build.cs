using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers the scene builders share: objects, children, texts, images and buttons, as a scene file would hold them.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    public static Image Image(string name, Transform parent, bool active = true)
    {
        Image image = Add<Image>(name, parent, active);
        image.sprite = new Sprite();
        return image;
    }

    /// <summary>A button with its image; the listener stands for the call the scene file wires to onClick.</summary>
    public static Button Button(string name, Transform parent, UnityAction onClick = null, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        go.AddComponent<Image>().sprite = new Sprite();
        Button button = go.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }
}
