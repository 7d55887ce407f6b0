// Part of the host program that plays the Unity player: the commands a person (or a test) uses to
// see and drive the game between frames: tree, click, type, call, drag, key, touch, wait, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>Runs one command line; returns false for quit. Output goes to the console.</summary>
    public static bool Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return true;
        string verb = line.Split(' ')[0];
        string rest = line.Substring(verb.Length).Trim();
        try
        {
            switch (verb)
            {
                case "tree": Console.Write(Tree(rest)); break;
                case "click": Click(Find(rest)); break;
                case "type": TypeText(rest); break;
                case "call": Call(rest); break;
                case "drag": Drag(rest); break;
                case "key": Input.keyDown = Enum.Parse<KeyCode>(rest); Engine.RunFrame(); Input.keyDown = KeyCode.None; break;
                case "touch": Input.touchCount = int.Parse(rest); Engine.RunFrame(); Input.touchCount = 0; break;
                case "wait": Engine.RunFor(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "load": UnityEngine.SceneManagement.SceneManager.LoadScene(rest); break;
                case "quit": return false;
                default: Console.WriteLine("unknown command: " + verb + " (tree, click, type, call, drag, key, touch, wait, quit)"); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("! " + verb + ": " + (e is TargetInvocationException t ? t.InnerException : e).Message);
        }
        return true;
    }

    /// <summary>An active object by its path from a root ("Title/Canvas/LoginBtn"); the first match.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Trim('/').Split('/');
        foreach (var (root, _) in Engine.RootObjects())
        {
            if (root.name != parts[0] || !root.activeSelf) continue;
            GameObject found = Walk(root.transform, parts, 1);
            if (found != null) return found;
        }
        throw new ArgumentException("no active object at " + path);
    }

    /// <summary>A path part "name[n]" takes the n-th (from 0) active child of that name.</summary>
    static GameObject Walk(Transform t, string[] parts, int i)
    {
        if (i == parts.Length) return t.gameObject;
        Match nth = Regex.Match(parts[i], @"^(.+)\[(\d+)\]$");
        string name = nth.Success ? nth.Groups[1].Value : parts[i];
        int skip = nth.Success ? int.Parse(nth.Groups[2].Value) : -1;
        for (int c = 0; c < t.childCount; c++)
        {
            Transform child = t.GetChild(c);
            if (child.name != name || !child.gameObject.activeSelf || skip > 0 && skip-- > 0) continue;
            GameObject found = Walk(child, parts, i + 1);
            if (found != null || skip == 0) return found;
        }
        return null;
    }

    /// <summary>"name[n]" is the n-th (from 0) of the objects or components of that name.</summary>
    static (string, int) Nth(string name) =>
        name.EndsWith("]") && name.LastIndexOf('[') is int at && at > 0 && int.TryParse(name.Substring(at + 1, name.Length - at - 2), out int n)
            ? (name.Substring(0, at), n) : (name, 0);

    public static string Tree(string path)
    {
        var sb = new StringBuilder();
        if (path.Length > 0) Print(Find(path).transform, 0, sb);
        else
        {
            string last = null;
            foreach (var (root, scene) in Engine.RootObjects())
                if (root.activeSelf)
                {
                    if (scene != last) sb.AppendLine("[" + (last = scene) + "]");
                    Print(root.transform, 0, sb);
                }
        }
        return sb.ToString();
    }

    static void Print(Transform t, int depth, StringBuilder sb)
    {
        sb.Append(' ', depth * 2).Append(t.name);
        foreach (Component c in t.GetComponents<Component>())
            switch (c)
            {
                case InputField f: sb.Append(" [input \"" + f.text + "\"" + (f.interactable ? "" : " disabled") + "]"); break;
                case Text x when x.text.Length > 0: sb.Append(" \"" + x.text.Replace("\n", "\\n") + "\""); break;
                case Toggle g: sb.Append(g.isOn ? " [x]" : " [ ]"); break;
                case Button b: sb.Append(b.interactable && b.enabled ? " [button]" : " [button disabled]"); break;
                case Slider s: sb.Append(" [slider " + s.value.ToString(CultureInfo.InvariantCulture) + "]"); break;
                case Dropdown d: sb.Append(" [dropdown " + d.value + "]"); break;
            }
        sb.AppendLine();
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) Print(t.GetChild(i), depth + 1, sb);
    }

    static PointerEventData Pointer(GameObject at) => new PointerEventData(null) { position = at.transform.position };

    /// <summary>Clicks as a pointer would: the click handlers (Button, Toggle, EventTrigger), else OnMouseDown/OnMouseUp.</summary>
    public static void Click(GameObject go)
    {
        Input.mousePosition = go.transform.position;
        var handlers = go.GetComponents<IPointerClickHandler>();
        var downs = go.GetComponents<IPointerDownHandler>();
        foreach (var h in downs) h.OnPointerDown(Pointer(go));
        foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(Pointer(go));
        foreach (var h in handlers) h.OnPointerClick(Pointer(go));
        if (handlers.Length == 0 && downs.Length == 0)
        {
            Message(go, "OnMouseDown");
            Message(go, "OnMouseUpAsButton");
            Message(go, "OnMouseUp");
        }
    }

    static void Message(GameObject go, string name)
    {
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            mb.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null)?.Invoke(mb, null);
    }

    /// <summary>type path text: into an InputField (then its end of edit); a Dropdown takes an index, a Slider a value.</summary>
    static void TypeText(string rest)
    {
        int space = rest.IndexOf(' ');
        string path = space < 0 ? rest : rest.Substring(0, space);
        string text = space < 0 ? "" : rest.Substring(space + 1);
        GameObject go = Find(path);
        if (go.GetComponents<Dropdown>().FirstOrDefault() is Dropdown d) { d.value = int.Parse(text); return; }
        if (go.GetComponents<Slider>().FirstOrDefault() is Slider sl) { sl.value = float.Parse(text, CultureInfo.InvariantCulture); return; }
        InputField field = go.GetComponent<InputField>();
        if (!field.interactable) throw new InvalidOperationException(path + " is not interactable");
        field.text = text;
        field.onEndEdit.Invoke(text);
    }

    /// <summary>
    /// call [path] Component.Method args... (or Component[n].Method: the n-th live one): a public method of
    /// the live component (the one on the object at the path, if given), as an inspector-wired button would
    /// call it; also of a plain singleton's Instance, or a static method of a game class. Prints a result.
    /// </summary>
    static void Call(string rest)
    {
        string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // "call <path> Component.Method ...": the component on that object, one of several alike
        GameObject at = words[0].Contains('/') ? Find(words[0]) : null;
        if (at != null) words = words.Skip(1).ToArray();
        int dot = words[0].LastIndexOf('.');
        var (typeName, nth) = Nth(words[0].Substring(0, dot));
        string method = words[0].Substring(dot + 1);
        object target = (object)(at != null ? at.GetComponents<MonoBehaviour>() : UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            .Where(m => m.GetType().Name == typeName).Skip(nth).FirstOrDefault() ?? Singleton(typeName);
        System.Type type = target?.GetType() ?? typeof(GameMain).Assembly.GetType(typeName) ?? throw new ArgumentException("no live " + typeName);
        string[] args = words.Skip(1).ToArray();
        MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
            .Where(x => x.IsStatic || target != null)
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length >= args.Length && x.GetParameters().Count(p => !p.IsOptional) <= args.Length)
            ?? throw new ArgumentException(typeName + " has no public " + method + " taking " + args.Length + " arguments");
        object[] values = m.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        object result = m.Invoke(m.IsStatic ? null : target, values);
        if (m.ReturnType != typeof(void) && !(result is System.Collections.IEnumerator)) Console.WriteLine(result);
        if (result is System.Collections.IEnumerator co) ((MonoBehaviour)target).StartCoroutine(co);
    }

    /// <summary>The game's plain singletons (such as Network.Instance), for what no component holds.</summary>
    static object Singleton(string typeName) =>
        typeof(GameMain).Assembly.GetType(typeName)?.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static)?.GetValue(null);

    static object Convert(string s, System.Type t)
    {
        if (t.IsEnum) return Enum.Parse(t, s);
        if (t == typeof(string)) return s;
        return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// drag from to: the drag handlers of the dragged object, moved over the target (found once the
    /// drag has begun: it may show a drop zone), then the drop.
    /// </summary>
    static void Drag(string rest)
    {
        string[] paths = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameObject from = Find(paths[0]);
        Vector3 start = from.transform.position;
        var data = new PointerEventData(null) { position = start };
        Input.mousePosition = start;
        foreach (var h in from.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
        foreach (var h in from.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
        Message(from, "OnMouseDown");
        Engine.RunFrame();
        GameObject to = Find(paths[1]);
        Vector3 end = to.transform.position;
        data.delta = (Vector2)(end - start);
        data.position = end;
        Input.mousePosition = end;
        foreach (var h in from.GetComponents<IDragHandler>()) h.OnDrag(data);
        foreach (var h in to.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(data);
        Message(to, "OnMouseEnter");
        Engine.RunFrame();
        foreach (var h in to.GetComponents<IDropHandler>()) h.OnDrop(data);
        foreach (var h in from.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        foreach (var h in from.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
        Message(to, "OnMouseUp");
        foreach (var h in to.GetComponents<IPointerExitHandler>()) h.OnPointerExit(data);
        Message(to, "OnMouseExit");
    }
}
