// Stands in for the engine's player: loads the scenes, runs frames and passes on typed commands as touches, keys and control changes.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayer
{
    /// <summary>
    /// Each frame advances time by this fixed step, where the engine's player follows real time.
    /// </summary>
    public const float FrameTime = 1f / 30;

    public GamePlayer()
    {
        Host.sceneNames = Scenes.Names;
        Host.sceneBuilder = name =>
        {
            Console.WriteLine("Scene: " + name);
            Scenes.Build(name);
        };
    }

    public bool Quit => Host.quitRequested;

    // Loads the first scene and shows its first frame.
    public void Start(string scene)
    {
        Host.LoadScene(scene);
        Host.Frame(FrameTime);
    }

    // Runs one command, then one frame (wait: frames for its seconds; tap: a frame pressed, then one lifted).
    public void Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string rest = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            switch (words[0])
            {
                case "wait":
                    // Seconds become whole frames at 30 a second, so wait 0.5 runs 15 frames and
                    // any shorter wait still runs one; a quit stops the loop early.
                    int frames = Math.Max(1, (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / FrameTime));
                    for (int i = 0; i < frames && !Quit; i++)
                        Host.Frame(FrameTime);
                    return;
                case "click":
                    Click(rest);
                    break;
                case "set":
                    Set(rest);
                    break;
                case "tap":
                    string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (xy.Length != 2)
                        throw new FormatException("write tap X Y");
                    Host.Feed(null, true, new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0), null);
                    Host.Frame(FrameTime);
                    break;
                case "key":
                    Host.Feed((KeyCode)Enum.Parse(typeof(KeyCode), rest, true), false, Input.mousePosition, null);
                    break;
                case "gui":
                    Host.Feed(null, false, Input.mousePosition, rest);
                    Host.Frame(FrameTime);
                    if (!Host.guiClicked)
                        Console.WriteLine("No button labelled " + rest);
                    return;
                case "show":
                    Console.Write(Show(rest));
                    break;
                default:
                    Console.WriteLine("Unknown command " + words[0] + " (wait, click, set, tap, key, gui, show)");
                    return;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidOperationException)
        {
            Console.WriteLine("Cannot do \"" + line.Trim() + "\": " + e.Message);
            return;
        }
        Host.Frame(FrameTime);
    }

    static GameObject Find(string name) =>
        Host.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy) ?? throw new ArgumentException("no active object named " + name);

    // Calls a public method on a component of the named object, as a button, toggle or slider bound to it would.
    static void Click(string text)
    {
        string[] words = text.Split(' ', 2);
        string[] target = words[0].Split('.');
        if (target.Length != 2)
            throw new FormatException("write click Object.Method [argument]");
        GameObject go = Find(target[0]);
        foreach (Component c in go.components)
        {
            // The first public method with that name and at most one parameter is called directly.
            // Unlike a click through the engine's UI, the call happens even when the control is
            // disabled or not interactable; a component without the method is passed over.
            MethodInfo method = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == target[1] && m.GetParameters().Length <= 1);
            if (method == null)
                continue;
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length == 1 && words.Length < 2)
                throw new FormatException(target[1] + " takes a " + parameters[0].ParameterType.Name);
            try
            {
                // The argument text is converted to the parameter's type: enums by name, ignoring
                // case, and other types with the invariant culture, so 0.5 always reads as a half.
                method.Invoke(c, parameters.Length == 0 ? null : new[] { Convert(words[1], parameters[0].ParameterType) });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Exception in " + target[1] + ": " + e.InnerException);
            }
            return;
        }
        throw new ArgumentException(target[0] + " has no method " + target[1]);
    }

    // Sets a field or property along a path; a name that is no object is an engine type, whose static member is set.
    static void Set(string text)
    {
        string[] words = text.Split(' ', 2);
        if (words.Length < 2)
            throw new FormatException("write set Object.member value");
        string[] path = words[0].Split('.');
        object owner;
        GameObject go = Host.objects.FirstOrDefault(o => o.name == path[0] && o.activeInHierarchy);
        if (go != null)
            owner = go.components.FirstOrDefault(c => Member(c.GetType(), path[1], false) != null) ?? (object)go;
        else
        {
            Type type = Host.FindType(path[0]);
            if (type == null || type.Namespace != "UnityEngine")
                throw new ArgumentException("no active object or engine type named " + path[0]);
            owner = type;
        }
        for (int i = 1; i < path.Length; i++)
        {
            bool isStatic = owner is Type;
            Type type = isStatic ? (Type)owner : owner.GetType();
            MemberInfo member = Member(type, path[i], isStatic) ?? throw new ArgumentException(type.Name + " has no member " + path[i]);
            object target = isStatic ? null : owner;
            if (i < path.Length - 1)
                owner = member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);
            else if (member is FieldInfo field)
                field.SetValue(target, Convert(words[1], field.FieldType));
            else
                ((PropertyInfo)member).SetValue(target, Convert(words[1], ((PropertyInfo)member).PropertyType));
        }
    }

    static MemberInfo Member(Type type, string name, bool isStatic)
    {
        BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
        return (MemberInfo)type.GetField(name, flags) ?? type.GetProperty(name, flags);
    }

    static object Convert(string value, Type type)
    {
        if (type.IsEnum)
            return Enum.Parse(type, value, true);
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    // The active objects as an indented tree, each with what it shows.
    public static string Show(string name)
    {
        StringBuilder text = new StringBuilder();
        var roots = name.Length > 0 ? new[] { Find(name) } : Host.objects.Where(go => go.transform.parent == null && go.activeInHierarchy).ToArray();
        foreach (GameObject root in roots)
            Show(root, 0, text);
        return text.ToString();
    }

    static void Show(GameObject go, int depth, StringBuilder text)
    {
        text.Append(' ', depth * 2).Append(go.name);
        foreach (Component c in go.components)
        {
            if (c is Text label)
                text.Append(" \"").Append(label.text).Append('"');
            else if (c is Toggle toggle)
                text.Append(toggle.isOn ? " [on]" : " [off]");
            else if (c is Slider slider)
                text.Append(" = ").Append(slider.value.ToString(CultureInfo.InvariantCulture));
            else if (c is InputField field)
                text.Append(" [").Append(field.text).Append(']');
            else if (c is Image image && image.sprite != null)
                text.Append(" sprite ").Append(image.sprite.name);
            else if (c is SpriteRenderer sprite && sprite.sprite != null)
                text.Append(" sprite ").Append(sprite.sprite.name).Append(" at ").Append(go.transform.position.ToString());
            else if (c is Animator animator)
                text.Append(string.Concat(animator.BoolsOn.Select(b => " [" + b + "]")));
            else if (c is AudioSource audio)
                text.Append(" audio ").Append(audio.clip != null ? audio.clip.name : "none").Append(" volume ").Append(audio.volume.ToString(CultureInfo.InvariantCulture))
                    .Append(audio.mute ? " [mute]" : "").Append(audio.isPlaying ? " [playing]" : "");
        }
        text.AppendLine();
        foreach (Transform child in go.transform.children.Where(t => t.gameObject.activeSelf))
            Show(child.gameObject, depth + 1, text);
    }
}
