// Stand-in for NGUI (Asset Store UI kit): only the members the scripts call.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
    public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
    public Color color = Color.white;
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}

public class UIInput : MonoBehaviour
{
    public Color caretColor;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public bool isSelected { get; set; }
    public UILabel label;
    private string mValue = string.Empty;

    public string value
    {
        get { return mValue; }
        set
        {
            if (value == mValue) return;
            mValue = value;
            if (label != null) label.text = value;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private string mValue;

    public string value
    {
        get { return mValue; }
        set
        {
            if (value == mValue) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }

    void Start()
    {
        if (mValue == null && items.Count > 0) value = items[0];
    }
}

public class UIToggle : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    private bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (value == mValue) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }

    void Start()
    {
        EventDelegate.Execute(onChange);
    }

    void OnClick()
    {
        value = !value;
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    /// <summary>
    /// Fires only on click; NGUI's version lets the trigger also be hover, press, release or
    /// double-click.
    /// </summary>
    void OnClick()
    {
        (target != null ? target : gameObject).SendMessage(functionName, gameObject);
    }
}

public class UICamera : MonoBehaviour
{
    public bool useMouse = true;
}

public class EventDelegate
{
    public delegate void Callback();
    private Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public static void Add(List<EventDelegate> list, Callback call)
    {
        list.Add(new EventDelegate(call));
    }

    public static void Execute(List<EventDelegate> list)
    {
        for (int i = 0; i < list.Count; i++) list[i].mCallback();
    }
}

public static class NGUITools
{
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        BoxCollider box = go.GetComponent<BoxCollider>();
        // Returns an existing or new BoxCollider as it is, without sizing it to the widget as NGUI
        // does.
        return box != null ? box : go.AddComponent<BoxCollider>();
    }
}
