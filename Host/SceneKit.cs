// The Host's scene-building kit: what a Unity scene file does for the builders (objects, their
// components and the serialized references between them).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class SceneKit
{
    /// <summary>GameObjects that a component holds as a panel; `show` lists the active ones.</summary>
    public static readonly HashSet<GameObject> Panels = new HashSet<GameObject>();

    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        GameObject go = Go(name, parent, active);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static GameObject Panel(string name, Transform parent, bool active = false)
    {
        GameObject go = Go(name, parent, active);
        Panels.Add(go);
        return go;
    }

    /// <summary>A GameObject with a RectTransform, as every UI object has.</summary>
    public static GameObject UIObject(string name, Transform parent, bool active = true)
    {
        GameObject go = Go(name, parent, active);
        go.AddComponent<RectTransform>();
        return go;
    }

    public static T UI<T>(string name, Transform parent, bool active = true) where T : Component
    {
        GameObject go = UIObject(name, parent, active);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static GameObject UIPanel(string name, Transform parent, bool active = false)
    {
        GameObject go = UIObject(name, parent, active);
        Panels.Add(go);
        return go;
    }

    /// <summary>A button whose onClick only shows or hides a panel, as a persistent SetActive listener of a scene file does.</summary>
    public static Button SetActiveButton(string name, Transform parent, GameObject panel, bool active)
    {
        Button button = UI<Button>(name, parent);
        button.onClick.AddListener(() => panel.SetActive(active));
        return button;
    }

    public static T Asset<T>(string name) where T : UnityEngine.Object
    {
        return (T)Asset(typeof(T), name);
    }

    /// <summary>A blank asset (sprite, clip, material...) of that type, as missing art is.</summary>
    public static UnityEngine.Object Asset(Type type, string name)
    {
        UnityEngine.Object asset;
        if (typeof(ScriptableObject).IsAssignableFrom(type))
            asset = ScriptableObject.CreateInstance(type);
        else if (type == typeof(Material))
            asset = new Material((Shader)null);
        else if (type.GetConstructor(Type.EmptyTypes) != null)
            asset = (UnityEngine.Object)Activator.CreateInstance(type);
        else
            asset = (UnityEngine.Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        asset.name = name;
        return asset;
    }

    /// <summary>
    /// Fills every serialized reference still empty on the components of the given roots: with an
    /// object of that type already in the scene, or else a new blank one under the component
    /// (GameObjects as hidden panels, components on new children, assets as blank assets, arrays
    /// with <paramref name="arraySize"/> such entries).
    /// </summary>
    public static void Wire(IEnumerable<GameObject> roots, int arraySize = 5)
    {
        List<Component> all = new List<Component>();
        foreach (GameObject root in roots)
            all.AddRange(root.GetComponentsInChildren<Component>(true));
        foreach (Component c in all)
        {
            if (!(c is MonoBehaviour) || c.GetType().Assembly == typeof(GameObject).Assembly)
                continue;
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.GetValue(c) != null)
                        continue;
                    if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
                        f.SetValue(c, Blank(f.FieldType, f.Name, c, all));
                    else if (f.FieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        Type e = f.FieldType.GetElementType();
                        Array a = Array.CreateInstance(e, arraySize);
                        for (int i = 0; i < arraySize; i++)
                            a.SetValue(Blank(e, f.Name + i, c, null), i);
                        f.SetValue(c, a);
                    }
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)
                             && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                        f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
            }
        }
    }

    private static bool IsSerialized(FieldInfo f)
    {
        if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(HideInInspector), true))
            return false;
        return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
    }

    private static object Blank(Type type, string name, Component owner, List<Component> scene)
    {
        if (type == typeof(GameObject))
            return Panel(name, owner.transform);
        if (typeof(Component).IsAssignableFrom(type))
        {
            if (scene != null && type != typeof(Transform) && type != typeof(RectTransform))
            {
                foreach (Component c in scene)
                    if (type.IsInstanceOfType(c) && c != owner)
                        return c;
            }
            if (type == typeof(RectTransform))
                return Go(name, owner.transform).AddComponent<RectTransform>();
            if (type == typeof(Transform))
                return Go(name, owner.transform).transform;
            if (type.IsAbstract)
                return null;
            GameObject go = Go(name, owner.transform);
            return go.GetComponent(type) ?? go.AddComponent(type);
        }
        if (type.IsAbstract)
            return null;
        return Asset(type, name);
    }
}
