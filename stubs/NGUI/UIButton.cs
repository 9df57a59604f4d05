// Stand-in for NGUI's UIButton and EventDelegate: a click runs the button's onClick list,
// unless the button is disabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public Color defaultColor = Color.white;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    // Sent by the host, as NGUI's UICamera does when the button is touched.
    public void OnClick()
    {
        if (isEnabled)
            EventDelegate.Execute(onClick);
    }
}

// Calls a public method of its target by name.
public class EventDelegate
{
    private readonly MonoBehaviour m_target;
    private readonly string m_methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        m_target = target;
        m_methodName = methodName;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray())
            del.m_target.GetType().GetMethod(del.m_methodName, System.Type.EmptyTypes).Invoke(del.m_target, null);
    }
}
