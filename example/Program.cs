// The host's part (see README): what the Unity editor and player do for the game's scripts.
// It loads a scene and plays frames on commands typed one a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Hosts the game from the console. Main registers the scenes, plays the scene named by the first
/// argument or "Logo", and then runs one command per input line until input ends or
/// Engine.QuitRequested is set. Run splits a line into a command word and the rest: wait steps
/// frames at 60 a second, press, hold and release set key state, click invokes a visible button,
/// scene plays another scene and show prints objects. A failing command prints its error after the
/// command name and the loop goes on. Show prints the active tree or one object, and Describe and
/// Value print its public fields through reflection.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Invariant culture keeps float parsing and the printed vectors using "." for decimals
        // whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        // Registration builds the assets and the scene table, so it must come before the first
        // Play.
        Scenes.Register();
        Engine.Play(args.Length > 0 ? args[0] : "Logo");
        string line;
        // Quit is checked before each read, so no line is read once a quit has been requested.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Run(string line)
    {
        // Splitting into at most two parts keeps names with spaces whole: "show Recipe Controller"
        // gives "show" and "Recipe Controller".
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # do nothing.
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        // Null when there is no argument. Show takes null as the tree request; wait passes it to
        // float.Parse, which throws ArgumentNullException.
        string argument = words.Length > 1 ? words[1].Trim() : null;
        try
        {
            switch (words[0])
            {
                case "wait":
                    // Seconds times 60, rounded: "wait 0.5" steps 30 frames and "wait 0.01" steps
                    // 1. Zero or a negative number steps none.
                    for (int frames = (int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) * 60); frames > 0 && !Engine.QuitRequested; frames--)
                    {
                        Engine.Step();
                    }
                    break;
                case "press":
                    // The key is down for one frame and up for the next, so a press always takes
                    // two frames.
                    Engine.SetKey(Key(argument), true);
                    Engine.Step();
                    Engine.SetKey(Key(argument), false);
                    Engine.Step();
                    break;
                case "hold":
                case "release":
                    // Hold and release step no frame; a following wait lets the scripts see the
                    // change.
                    Engine.SetKey(Key(argument), words[0] == "hold");
                    break;
                case "click":
                    // All loaded buttons are searched, but only one active in the hierarchy
                    // matches. This picks the right "Quit" when another button with that name sits
                    // on a hidden panel.
                    var button = Resources.FindObjectsOfTypeAll<Button>().FirstOrDefault(b => b.name == argument && b.gameObject.activeInHierarchy);
                    if (button == null)
                    {
                        throw new ArgumentException("no button named " + argument);
                    }
                    // Selected before the click runs. The ?. covers scenes with no event system,
                    // such as Logo.
                    EventSystem.current?.SetSelectedGameObject(button.gameObject);
                    button.onClick.Invoke();
                    Engine.Step();
                    break;
                case "scene":
                    Engine.Play(argument);
                    break;
                case "show":
                    Show(argument);
                    break;
                default:
                    throw new ArgumentException("unknown command");
            }
        }
        catch (Exception e)
        {
            // ArgumentException, ArgumentNullException and FormatException come from bad commands
            // and print only their message; any other exception prints in full.
            Console.WriteLine(words[0] + ": " + (e is ArgumentException || e is FormatException || e is ArgumentNullException ? e.Message : e.ToString()));
        }
    }

    static KeyCode Key(string name)
    {
        // The parse ignores case and also accepts numbers, so a number naming no key, such as
        // "999", is turned away by IsDefined.
        if (!Enum.TryParse(name, true, out KeyCode key) || !Enum.IsDefined(typeof(KeyCode), key))
        {
            throw new ArgumentException("unknown key " + name);
        }
        return key;
    }

    /// <summary>
    /// With no name, the active objects indented under their parents; with a name, one object
    /// or asset and what its components hold.
    /// </summary>
    static void Show(string name)
    {
        if (name == null)
        {
            Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
            foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                Tree(root.transform, "");
            }
            return;
        }
        // Searches loaded objects, inactive ones and assets included, and takes the first
        // GameObject or ScriptableObject with exactly that name.
        var found = Resources.FindObjectsOfTypeAll<UnityEngine.Object>().FirstOrDefault(o => (o is GameObject || o is ScriptableObject) && o.name == name);
        if (found == null)
        {
            throw new ArgumentException("no object named " + name);
        }
        if (found is GameObject go)
        {
            Console.WriteLine(go.name + (go.activeSelf ? " active" : " inactive") + " at " + go.transform.position);
            // The position is printed in the header, so Transform is left out of the component
            // list.
            foreach (var component in go.GetComponents<Component>().Where(c => !(c is Transform)))
            {
                Console.WriteLine("  " + Describe(component));
            }
        }
        else
        {
            Console.WriteLine(Describe(found));
        }
    }

    static void Tree(Transform t, string indent)
    {
        // An inactive object and all of its children are skipped; positions are printed in world
        // space.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        Console.WriteLine(indent + t.name + " [" + t.tag + "] " + t.position);
        for (int i = 0; i < t.childCount; i++)
        {
            Tree(t.GetChild(i), indent + "  ");
        }
    }

    static string Describe(UnityEngine.Object o)
    {
        var type = o.GetType();
        // Public instance fields are printed for every type. Game scripts show only these, since
        // properties are added only for types from the assembly that defines UnityEngine.Object.
        var values = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + " " + Value(f.GetValue(o)));
        if (type.Assembly == typeof(UnityEngine.Object).Assembly)
        {
            values = values.Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object) && p.GetIndexParameters().Length == 0)
                .Select(p => p.Name + " " + Value(p.GetValue(o))));
        }
        return type.Name + ": " + string.Join(", ", values);
    }

    static string Value(object value)
    {
        switch (value)
        {
            case null:
                return "null";
            case UnityEngine.Object o:
                // A destroyed Unity object compares false, so it prints "null" as well.
                return o ? o.name : "null";
            // Checked before IEnumerable because a string is enumerable and would otherwise print
            // as a list of characters.
            case string s:
                return s;
            case IEnumerable items:
                // Lists and arrays recurse through Value, so a list of assets prints their names.
                return "[" + string.Join(", ", items.Cast<object>().Select(Value)) + "]";
            default:
                return value.ToString();
        }
    }
}
