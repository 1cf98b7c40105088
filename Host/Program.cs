// The start: a console program that stands in for the Unity player (scenes, frames, clicks).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class HostProgram
{
    /// <summary>
    /// Runs Start once, then feeds each line of standard input to Execute until input ends or
    /// Execute returns false, which only the "quit" command does; all the work happens in the loop
    /// condition, so the body stays empty.
    /// </summary>
    public static void Main(string[] args)
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && Execute(line))
        {
        }
    }

    /// <summary>Registers the scenes and loads the first one, as the player does at launch.</summary>
    public static void Start()
    {
        // Registration has to come before LoadScene(0), because the scene is looked up by the
        // build index given at registration (0 is GameInit); two frames then run before the first
        // command is read.
        GameScenes.Register();
        SceneManager.LoadScene(0);
        Engine.RunFrames(2);
    }

    /// <summary>Runs one command line; false once the run should end.</summary>
    public static bool Execute(string line)
    {
        // The line is split into at most three parts with empty entries dropped: the command, its
        // first argument, and the rest of the line left whole. For example, "click Foo.Bar a b"
        // gives ["click", "Foo.Bar", "a b"], so the third part may hold spaces.
        string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with '#' are skipped and keep the run going.
        if (parts.Length == 0 || parts[0].StartsWith("#"))
            return true;
        // Every failure is printed and the loop goes on. A missing argument throws
        // IndexOutOfRangeException and a bad number throws FormatException, and both are reported
        // by the catch below.
        try
        {
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "wait":
                    // Seconds are parsed with the invariant culture, so "0.5" always uses a dot;
                    // the frame count below uses int.Parse with the current culture.
                    Engine.RunSeconds(float.Parse(parts[1], CultureInfo.InvariantCulture));
                    break;
                case "frames":
                    Engine.RunFrames(int.Parse(parts[1]));
                    break;
                case "tap":
                    // The tap always uses the screen centre as its position; given a goal zone
                    // name, it is also aimed at that zone's collider. Two frames then run before
                    // the next command.
                    Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
                    if (parts.Length > 1)
                        Input.SimulateTap(centre, Zone(parts[1]));
                    else
                        Input.SimulateTap(centre);
                    Engine.RunFrames(2);
                    break;
                case "pause":
                case "resume":
                    // Both commands share one call: the flag is true only for "pause".
                    Engine.SetPaused(parts[0] == "pause");
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                case "click":
                    // Click, press and pick are each followed by a single Engine.Step, so the
                    // call's effects run before the next command is read.
                    Click(parts[1], parts.Length > 2 ? parts[2] : null);
                    Engine.Step();
                    break;
                case "press":
                    // The optional third part is an index among buttons sharing the name,
                    // defaulting to 0.
                    Press(parts[1], parts.Length > 2 ? int.Parse(parts[2]) : 0);
                    Engine.Step();
                    break;
                case "pick":
                    Pick(parts[1], parts[2]);
                    Engine.Step();
                    break;
                default:
                    Console.WriteLine("unknown command: " + parts[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            // MethodInfo.Invoke in Click wraps exceptions thrown by the called method in
            // TargetInvocationException, so the inner exception is printed to name the real
            // failure.
            Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
        }
        return true;
    }

    /// <summary>Calls a public method of the active component of that type, as a UI button does.</summary>
    public static void Click(string target, string arg)
    {
        // The target is "Type.Method", split at the last dot. Without a dot, the index is -1 and
        // Substring(0, -1) throws, which Execute reports as an error.
        int dot = target.LastIndexOf('.');
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        // An active, enabled component whose type's short Name matches wins. Otherwise any
        // matching component under the active scene's roots is used, inactive children included,
        // so a method can be clicked on a hidden object's component.
        MonoBehaviour component = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
            .FirstOrDefault(c => c.GetType().Name == typeName && c.isActiveAndEnabled)
            ?? SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(g => g.GetComponentsInChildren<MonoBehaviour>(true))
                .FirstOrDefault(c => c.GetType().Name == typeName);
        if (component == null)
            throw new InvalidOperationException("no " + typeName + " in scene " + SceneManager.GetActiveScene().name);
        object[] args = null;
        // This picks the first public instance method with that name that takes no parameters when
        // there is no argument, or one parameter the argument converts to. TryConvert fills args
        // inside the predicate, and First stops at the match, so args holds the value converted
        // for the chosen overload. If nothing matches, First throws InvalidOperationException.
        MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .First(m => m.Name == methodName && m.GetParameters().Length == (arg == null ? 0 : 1)
                && (arg == null || TryConvert(arg, m.GetParameters()[0].ParameterType, out args)));
        // With no argument, Invoke gets an empty array.
        args = args ?? new object[0];
        Console.WriteLine("click " + target + (arg == null ? "" : " " + arg));
        method.Invoke(component, args);
    }

    /// <summary>The collider of the goal zone's InputTarget (a GOAL_TARGET name), for a tap that lands on it.</summary>
    private static Collider Zone(string name)
    {
        // The name is parsed ignoring case; Enum.Parse also accepts a numeric string such as "5".
        // An unknown name throws ArgumentException.
        GOAL_TARGET zone = (GOAL_TARGET)Enum.Parse(typeof(GOAL_TARGET), name, true);
        // The gameplay scenes build one InputTarget per zone value 1 to 9, so a match is found
        // only in those scenes.
        InputTarget target = UnityEngine.Object.FindObjectsOfType<InputTarget>().FirstOrDefault(t => t.target == zone);
        if (target == null)
            throw new InvalidOperationException("no goal zone " + name + " in scene " + SceneManager.GetActiveScene().name);
        return target.GetComponent<Collider>();
    }

    /// <summary>Presses the visible, interactable Button of that GameObject name (the index-th of them in the hierarchy), as a finger does.</summary>
    public static void Press(string name, int index)
    {
        // The full filtered list is kept as well, because the error message lists the distinct
        // names of every pressable button.
        Button[] buttons = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.enabled && b.interactable && Visible(b.transform)).ToArray();
        Button[] named = buttons.Where(b => b.name == name).ToArray();
        if (index >= named.Length)
            throw new InvalidOperationException("no visible button " + name + (index > 0 ? " " + index : "") + "; visible buttons: "
                + string.Join(", ", buttons.Select(b => b.name).Distinct()));
        Console.WriteLine("press " + name + (index > 0 ? " " + index : ""));
        // Listeners are invoked directly through onClick; the button's own state is not changed.
        named[index].onClick.Invoke();
    }

    /// <summary>Picks an entry (its text, or its index) of the visible, interactable dropdown of that GameObject name, as a finger does.</summary>
    public static void Pick(string name, string entry)
    {
        Selectable dropdown = UnityEngine.Object.FindObjectsOfType<Selectable>()
            .FirstOrDefault(s => (s is Dropdown || s is TMP_Dropdown) && s.name == name && s.enabled && s.interactable && Visible(s.transform));
        if (dropdown == null)
            throw new InvalidOperationException("no visible dropdown " + name);
        // Both the legacy Dropdown and TMP_Dropdown are handled; their entry texts are copied into
        // one list.
        List<string> options = dropdown is Dropdown d ? d.options.Select(o => o.text).ToList() : ((TMP_Dropdown)dropdown).options.Select(o => o.text).ToList();
        // Text matching comes first and ignores case; only when no text matches is the entry read
        // as an index. With entries ["A", "B"], both "b" and "1" select 1, while "5" is out of
        // range and the error lists the entries.
        int i = options.FindIndex(o => string.Equals(o, entry, StringComparison.OrdinalIgnoreCase));
        if (i < 0 && !int.TryParse(entry, out i) || i < 0 || i >= options.Count)
            throw new InvalidOperationException("no entry " + entry + " in " + name + "; entries: " + string.Join(", ", options));
        Console.WriteLine("pick " + name + " " + options[i]);
        // The selection is made by assigning value, the same property the user's choice sets,
        // rather than by calling listeners by hand.
        if (dropdown is Dropdown ui)
            ui.value = i;
        else
            ((TMP_Dropdown)dropdown).value = i;
    }

    /// <summary>Active in the hierarchy and under no disabled Canvas.</summary>
    private static bool Visible(Transform t)
    {
        // activeInHierarchy already covers inactive parents; the loop adds disabled Canvas
        // components on the object or any ancestor, which hide children that stay active, as under
        // SceneLoader's loading canvas.
        if (!t.gameObject.activeInHierarchy)
            return false;
        for (; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Enums are parsed by name ignoring case, and other types go through Convert.ChangeType with
    /// the invariant culture, so "1.5" becomes 1.5f for a float parameter. Only the four listed
    /// exception types count as a failed conversion, leaving args null so that overload is skipped.
    /// </summary>
    private static bool TryConvert(string value, Type type, out object[] args)
    {
        args = null;
        try
        {
            object v = type.IsEnum ? Enum.Parse(type, value, true) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            args = new[] { v };
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
        {
        }
        return args != null;
    }

    /// <summary>The active scene, its active panels and every active text, as the screen would show them.</summary>
    public static string Show()
    {
        // The output holds the scene name, then visible panels registered in SceneKit.Panels with
        // null entries skipped, then every enabled, visible, non-empty TMP text followed by every
        // legacy Text.
        StringWriter w = new StringWriter();
        w.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (GameObject panel in SceneKit.Panels.Where(p => p != null && Visible(p.transform)))
            w.WriteLine("panel: " + panel.name);
        foreach (TMP_Text t in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
            if (t.enabled && Visible(t.transform) && !string.IsNullOrEmpty(t.text))
                w.WriteLine("text: " + t.name + ": " + t.text);
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
            if (t.enabled && Visible(t.transform) && !string.IsNullOrEmpty(t.text))
                w.WriteLine("text: " + t.name + ": " + t.text);
        return w.ToString();
    }
}
