// Stand-in for NGUI: widgets (label, sprites) as plain data, a font asset, and a button that the
// host presses with UIButton.Press.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha { get => color.a; set => color.a = value; }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
}

public class UIFont : UnityEngine.Object
{
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    // Runs the onClick handlers, only while the button is enabled and active in the hierarchy.
    public void Press()
    {
        if (!isEnabled || !gameObject.activeInHierarchy)
            return;
        foreach (EventDelegate d in onClick.ToArray())
        {
            try
            {
                d.callback?.Invoke();
            }
            catch (Exception e)
            {
                EngineHost.LogException(e);
            }
        }
    }
}

public class EventDelegate
{
    internal readonly Callback callback;

    public EventDelegate(Callback call) => callback = call;

    public delegate void Callback();

    public static void Add(List<EventDelegate> list, Callback callback) => list.Add(new EventDelegate(callback));
}
