// Helpers for the scene builders: make named objects, add the game's components with their serialized fields set,
// make prefabs, and fill the serialized engine-type fields that a builder leaves null with blank objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class SceneKit
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly List<GameObject> prefabs = new List<GameObject>();

    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>A UI object (with a RectTransform).</summary>
    public static GameObject UI(string name, Transform parent, bool active = true)
    {
        var go = Obj(name, parent, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        var c = go.AddComponent<T>();
        foreach (var (f, v) in fields) Set(c, f, v);
        return c;
    }

    /// <summary>An object already built in this scene (active or not), by name; another builder's part is found this way.</summary>
    public static GameObject Named(string name) =>
        Engine.AllObjects().FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object named " + name);

    /// <summary>Sets a serialized field (public or private, in the class or its bases) as the scene file would.</summary>
    public static void Set(object target, string field, object value)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, Convert(value, f.FieldType)); return; }
            var p = t.GetProperty(field, Fields | BindingFlags.DeclaredOnly);
            if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType)); return; }
        }
        throw new ArgumentException(target.GetType().Name + " has no field " + field);
    }
    static object Convert(object v, Type t)
    {
        if (v == null || t.IsInstanceOfType(v)) return v;
        if (v is IEnumerable items && !(v is string))
        {
            var elem = t.IsArray ? t.GetElementType() : t.GetGenericArguments().FirstOrDefault();
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
            foreach (var i in items) list.Add(Convert(i, elem));
            if (!t.IsArray) return list;
            var arr = Array.CreateInstance(elem, list.Count); list.CopyTo(arr, 0); return arr;
        }
        if (v is GameObject g && typeof(Component).IsAssignableFrom(t)) return g.GetComponent(t);
        if (v is Component c && t == typeof(GameObject)) return c.gameObject;
        if (v is Component c2 && typeof(Component).IsAssignableFrom(t)) return c2.GetComponent(t);
        return System.Convert.ChangeType(v, t);
    }

    /// <summary>Makes an object a prefab: out of the scene, instantiated by the game.</summary>
    public static GameObject Prefab(GameObject go)
    {
        Engine.MakePrefab(go);
        prefabs.Add(go);
        return go;
    }

    public static Camera MainCamera()
    {
        var go = Obj("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        return go.AddComponent<Camera>();
    }

    /// <summary>The UI root: a Canvas with an EventSystem beside it.</summary>
    public static Transform Canvas()
    {
        var go = UI("Canvas", null);
        go.AddComponent<Canvas>();
        go.AddComponent<CanvasScaler>();
        go.AddComponent<GraphicRaycaster>();
        Obj("EventSystem").AddComponent<EventSystem>();
        return go.transform;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick = null, string label = null)
    {
        var go = UI(name, parent);
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        if (label != null) Text(label, go.transform, label);
        return b;
    }

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        var go = UI(name, parent);
        var t = go.AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// After a builder: each serialized field of the game's components that is still null gets what the engine's
    /// serializer would give: an empty list or array, an empty string, a new data object, or a blank engine object
    /// named after the field (a child of the component's object for GameObjects and components).
    /// </summary>
    public static void FillNulls()
    {
        var gameAssembly = typeof(SceneLoadController).Assembly;
        var objects = Engine.AllObjects().Concat(prefabs.SelectMany(p => p.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject))).Distinct().ToList();
        prefabs.Clear();
        foreach (var go in objects)
            foreach (var comp in go.GetComponents<MonoBehaviour>().Where(c => c.GetType().Assembly == gameAssembly))
                for (var t = comp.GetType(); t != null && t.Assembly == gameAssembly; t = t.BaseType)
                    foreach (var f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsStatic || f.IsInitOnly || f.GetValue(comp) != null) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                        if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        var v = Blank(f.FieldType, f.Name, go);
                        if (v != null) f.SetValue(comp, v);
                    }
    }

    static object Blank(Type t, string name, GameObject owner)
    {
        if (t == typeof(string)) return "";
        if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
        if (t == typeof(GameObject)) return Obj(name, owner.transform);
        if (typeof(Component).IsAssignableFrom(t))
        {
            if (t.Assembly == typeof(SceneLoadController).Assembly || t.IsAbstract) return null;
            var child = Obj(name, owner.transform);
            if (typeof(Graphic).IsAssignableFrom(t) || t == typeof(RectTransform)) child.AddComponent<RectTransform>();
            return t == typeof(Transform) ? child.transform : child.AddComponent(t);
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
        {
            var o = (UnityEngine.Object)Activator.CreateInstance(t);
            o.name = name;
            return o;
        }
        if (t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null && t.Assembly == typeof(SceneLoadController).Assembly)
            return Activator.CreateInstance(t);
        return null;
    }
}
