using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Makes each game's scene when UIManager.SwitchGame loads it: the view component and the objects
/// the code finds by name, under the "Canvas". The scenes themselves are not shipped; these
/// builders stand for them.
/// </summary>
public static partial class GameScenes
{
    public static GameObject Load(UIManager.GameType type)
    {
        switch (type)
        {
            case UIManager.GameType.TC1: return BuildTC1();
            case UIManager.GameType.GameS2W: return BuildSTW1();
            case UIManager.GameType.DOUBLE_CHANCE: return BuildDC1();
            case UIManager.GameType.GameJJ1: return BuildJJ1();
            case UIManager.GameType.Game16C: return BuildSC1();
            case UIManager.GameType.Game52C: return BuildFC1();
            default: return BuildRT1();
        }
    }

    public static GameObject Make(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    public static T Make<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Make<Text>(name, parent);
        label.text = text;
        return label;
    }

    public static Button Btn(string name, Transform parent, UnityAction onClick = null, string text = "")
    {
        Button button = Make<Button>(name, parent);
        Label("Text", button.transform, text);
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }
}
