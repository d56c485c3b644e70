// Stand-in for NGUI's UICamera: the event camera's statics, and Notify, NGUI's way of sending an
// event (OnPress(bool), OnDragStart(), OnDrag(Vector2), OnDragEnd(), OnClick()...) to an object.
using System.Reflection;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static bool ignoreAllEvents;
    public static GameObject hoveredObject;
    public static Camera currentCamera;

    void Awake()
    {
        currentCamera = GetComponent<Camera>();
    }

    /// <summary>
    /// Calls the method named funcName on every MonoBehaviour of an active object, as SendMessage
    /// does: with obj when it takes one argument, without when it takes none.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return;
        }
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = FindMethod(mb.GetType(), funcName);
            if (method != null)
            {
                object[] args = method.GetParameters().Length == 0 ? null : new object[] { obj };
                method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }

    static MethodInfo FindMethod(System.Type type, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (System.Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name == name && m.GetParameters().Length <= 1)
                {
                    return m;
                }
            }
        }
        return null;
    }
}
