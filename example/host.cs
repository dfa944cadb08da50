/*
 * Carries out one typed command per call: run splits the line, dispatches on its first word and
 * drives Engine frames, Input, UI fields and buttons or the clipboard, writing any reply or error
 * to the given writer. Objects are addressed as NAME or NAME#N. find resolves that by counting
 * active objects of the name in Engine.Objects order, and label prints the same form, so a name
 * shown by show can be typed back into type or click.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The typed commands of the host: frames, keys, the mouse, typing into a field, clicking a
/// button, the clipboard and show. A NAME that several active objects share takes #N.
/// </summary>
public static class host
{
    public static void run(string line, TextWriter output)
    {
        // The line splits into at most three words, and the third keeps the rest of the line with
        // its spaces, so "type note a b" types "a b".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
        switch (words[0])
        {
            case "frames":
                // Arguments are not checked: a missing word or an unparsable number throws out of
                // run, here and in the other cases.
                for (int i = int.Parse(words[1]); i > 0; i--) Engine.Step();
                break;
            case "hold":
                Input.Hold(key(words[1]));
                break;
            case "release":
                Input.Release(key(words[1]));
                break;
            case "press":
                Input.Press(key(words[1]));
                break;
            case "mouse":
                Input.mousePosition = new Vector3(number(words[1]), number(words[2]), 0);
                break;
            case "look":
                Input.Look(number(words[1]), number(words[2]));
                break;
            case "scroll":
                Input.Scroll(number(words[1]));
                break;
            case "type":
                // A literal backslash followed by n in the typed text becomes a newline.
                type(words[1], words.Length > 2 ? words[2].Replace("\\n", "\n") : "", output);
                break;
            case "click":
                GameObject target = find(words[1]);
                Button b = target == null ? null : target.GetComponent<Button>();
                // An object without a Button gets the same reply as a missing one; a button that
                // is not interactable is skipped silently.
                if (b == null) output.WriteLine("no button " + words[1]);
                else if (b.interactable) b.onClick.Invoke();
                break;
            case "clipboard":
                if (rest == "") output.WriteLine(GUIUtility.systemCopyBuffer);
                else GUIUtility.systemCopyBuffer = rest.Replace("\\n", "\n");
                break;
            case "show":
                show(output);
                break;
            default:
                output.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    static float number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// The name must match a KeyCode member exactly, case included, or Enum.Parse throws.
    /// </summary>
    static KeyCode key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name);

    /// <summary>Types into the InputField of the object, selecting it, then ends the edit; a Dropdown takes the index.</summary>
    static void type(string name, string value, TextWriter output)
    {
        GameObject target = find(name);
        InputField field = target == null ? null : target.GetComponent<InputField>();
        Dropdown dropdown = target == null ? null : target.GetComponent<Dropdown>();
        if (field == null && dropdown == null)
        {
            output.WriteLine("no field " + name);
            return;
        }
        // With no current EventSystem the ?. skips the selection, and the value is still set.
        EventSystem.current?.SetSelectedGameObject(target);
        if (dropdown != null)
        {
            // A Dropdown takes precedence over an InputField on the same object, and the value
            // must be an integer index.
            dropdown.value = int.Parse(value);
            return;
        }
        field.text = value;
        // Setting text does not end the edit, so onEndEdit is invoked by hand with the same value.
        field.onEndEdit.Invoke(value);
    }

    /// <summary>The active object of that name, or its N-th in creation order with NAME#N.</summary>
    public static GameObject find(string name)
    {
        int n = 1;
        int hash = name.LastIndexOf('#');
        // hash > 0 keeps a name that starts with # whole; LastIndexOf splits "a#b#2" into "a#b"
        // and 2.
        if (hash > 0)
        {
            n = int.Parse(name.Substring(hash + 1));
            name = name.Substring(0, hash);
        }
        foreach (GameObject g in Engine.Objects)
            if (g.name == name && g.activeInHierarchy && --n == 0) return g;
        return null;
    }

    /// <summary>The name, with #N when other active objects share it.</summary>
    static string label(GameObject g)
    {
        int index = 0, count = 0;
        foreach (GameObject o in Engine.Objects)
            if (o.name == g.name && o.activeInHierarchy)
            {
                count++;
                if (o == g) index = count;
            }
        // Three active wheels with g the second give "wheel#2"; a name no other active object
        // shares stays bare.
        return count > 1 ? g.name + "#" + index : g.name;
    }

    static string fmt(float v)
    {
        double r = Math.Round(v, 2);
        // -0.004 rounds to -0, which r == 0 replaces with 0 so it prints "0"; "0.##" drops
        // trailing zeros, so 1.5 prints "1.5".
        return (r == 0 ? 0 : r).ToString("0.##", CultureInfo.InvariantCulture);
    }

    static string fmt(Vector3 v) => fmt(v.x) + " " + fmt(v.y) + " " + fmt(v.z);

    public static void show(TextWriter output)
    {
        output.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Camera program = null;
        foreach (GameObject g in Engine.Objects)
        {
            Camera c = g.GetComponent<Camera>();
            // The program camera is kept by name even while it is inactive, so screen points can
            // be given whenever that object exists.
            if (g.name == "programcamera") program = c;
            if (c != null && c.enabled && g.activeInHierarchy) output.WriteLine("camera " + g.name + " " + fmt(g.transform.position));
        }
        foreach (GameObject g in Engine.Objects)
        {
            if (!g.activeInHierarchy) continue;
            Text t = g.GetComponent<Text>();
            TextMesh m = g.GetComponent<TextMesh>();
            InputField f = g.GetComponent<InputField>();
            // An enabled Text wins, then a TextMesh, then an InputField; a disabled Text falls
            // through to the others.
            string value = t != null && t.enabled ? t.text : m != null ? m.text : f != null ? f.text : null;
            if (value != null) output.WriteLine("text " + label(g) + ": " + value.Replace("\n", "\\n"));
        }
        foreach (GameObject g in Engine.Objects)
        {
            if (!g.activeInHierarchy || g.tag != "robotblock" && g.tag != "part" && g.tag != "programblock" && g.tag != "newprogramblock") continue;
            string line = "object " + g.tag + " " + g.name + " " + fmt(g.transform.position);
            // EndsWith matches both the programblock and newprogramblock tags; screen coordinates
            // are rounded to whole pixels.
            if (program != null && g.tag.EndsWith("programblock"))
            {
                Vector3 s = program.WorldToScreenPoint(g.transform.position);
                line += " screen " + Math.Round(s.x) + " " + Math.Round(s.y);
            }
            output.WriteLine(line);
        }
    }
}
