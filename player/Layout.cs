// Helpers that lay out a scene: objects, UI elements, the buttons a scene wires to its scripts'
// handlers, and the inspector references the scripts are given.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Layout
{
    /// <summary>The canvas of the scene being laid out; UI elements go under it.</summary>
    public static Transform Root;

    public static GameObject Obj(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    public static GameObject UI(string name, Transform parent = null)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent ?? Root, false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = IsUI(typeof(T)) || parent is RectTransform ? UI(name, parent) : Obj(name, parent);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static bool IsUI(Type t) => t.Namespace == "UnityEngine.UI";

    /// <summary>A new scene: a camera and a canvas.</summary>
    public static void Scene()
    {
        Camera cam = Obj("Main Camera").AddComponent<Camera>();
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.AddComponent<Canvas>();
        canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        Root = canvas.transform;
        Obj("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
    }

    public static Button Button(string name, Transform parent, UnityAction onClick) => Button(UI(name, parent), onClick);

    public static Button Button(GameObject go, UnityAction onClick)
    {
        Button b = go.GetComponent<Button>() ?? go.AddComponent<Button>();
        if (go.GetComponent<Image>() == null) go.AddComponent<Image>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>
    /// A button for each handler the scene wires to this script: every public OnButton_X() (and,
    /// with the prefix given, On_X()) without parameters, named X. A field of the script named
    /// xButton or buttonX is that button.
    /// </summary>
    public static void Buttons(MonoBehaviour script, Transform parent, string prefix = "OnButton_", params string[] skip)
    {
        foreach (MethodInfo m in script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                     .Where(m => m.Name.StartsWith(prefix) && m.GetParameters().Length == 0 && m.ReturnType == typeof(void) && !skip.Contains(m.Name)))
        {
            string name = m.Name.Substring(prefix.Length);
            FieldInfo field = script.GetType().GetField(char.ToLower(name[0]) + name.Substring(1) + "Button") ?? script.GetType().GetField("button" + name);
            GameObject existing = field?.GetValue(script) switch { GameObject g => g, Component c => c.gameObject, _ => null };
            var call = (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), script, m);
            if (existing != null) { Button(existing, call); continue; }
            Button b = Button(name, parent, call);
            if (field != null) field.SetValue(script, field.FieldType == typeof(GameObject) ? b.gameObject : (object)b.GetComponent(field.FieldType));
        }
    }

    /// <summary>
    /// Gives a script what its inspector would: missing art becomes a blank placeholder, and each
    /// empty object or engine component field gets a child of that name. Panels start hidden.
    /// </summary>
    public static T Fill<T>(T script) where T : Component
    {
        bool ui = script.transform is RectTransform;
        for (Type t = script.GetType(); t != null && t.Assembly == script.GetType().Assembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || (f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsDefined(typeof(HideInInspector))) continue;
                object current = f.GetValue(script);
                if (current is UnityEngine.Object o ? o : current != null && !(current is UnityEngine.Object)) continue;
                object value = Make(f.FieldType, f.Name, script.transform, ui);
                if (value != null) f.SetValue(script, value);
            }
        return script;
    }

    static object Make(Type type, string name, Transform parent, bool ui)
    {
        if (type == typeof(Sprite)) return Sprite.Blank(name);
        if (type == typeof(AudioClip)) return AudioClip.Blank(name, 2);
        if (type == typeof(Texture2D) || type == typeof(Texture)) return Texture2D.Blank(name);
        if (type == typeof(Material)) return new Material((Shader)null);
        if (type == typeof(AnimationCurve)) return new AnimationCurve(new Keyframe(0, 1));
        // The inspector's arrays and lists are empty, never null.
        if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) return Activator.CreateInstance(type);
        bool uiChild = ui || IsUI(type) || type == typeof(RectTransform);
        if (type == typeof(GameObject))
        {
            GameObject go = uiChild ? UI(name, parent) : Obj(name, parent);
            if (name.IndexOf("panel", StringComparison.OrdinalIgnoreCase) >= 0) go.SetActive(false);
            if (name.EndsWith("Button")) Button(go, null);
            return go;
        }
        if (type == typeof(Transform) || type == typeof(RectTransform)) return (uiChild ? UI(name, parent) : Obj(name, parent)).transform;
        if (typeof(Component).IsAssignableFrom(type) && type.Namespace != null && type.Namespace.StartsWith("UnityEngine") && !type.IsAbstract)
        {
            GameObject go = uiChild ? UI(name, parent) : Obj(name, parent);
            return go.GetComponent(type) ?? go.AddComponent(type);
        }
        return null;
    }

    /// <summary>Where an object is on the screen: UI elements are in screen space, others seen by the main camera.</summary>
    public static Vector2 ScreenPoint(GameObject go)
    {
        if (go.transform is RectTransform) return go.transform.position;
        Camera cam = Camera.main;
        return cam == null ? new Vector2(Screen.width / 2f, Screen.height / 2f) : (Vector2)cam.WorldToScreenPoint(go.transform.position);
    }
}
