// Stand-in for NGUI, the UI plug-in: the widgets, the click listener and the event delegates the scripts use.
// A touch reaches them through OnClick, as NGUI sends it to the components of the object touched.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIButton : MonoBehaviour
{
}

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}

/// <summary>A click flips the value and then runs onChange.</summary>
public class UIToggle : MonoBehaviour
{
    public bool value;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    void OnClick()
    {
        value = !value;
        onChange.ToList().ForEach(d => d.callback());
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick() => onClick?.Invoke(gameObject);

    public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}

public class EventDelegate
{
    public delegate void Callback();

    internal Callback callback;

    /// <summary>Adds the callback unless the list holds it already.</summary>
    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (list.Any(d => d.callback == callback)) return;
        list.Add(new EventDelegate { callback = callback });
    }
}
