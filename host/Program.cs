/*
 * Drives the game from standard input. Each line becomes a command with up to three arguments,
 * carried out through reflection or the engine's message sending, and is then followed by frames
 * of 0.02 s of game time. The commands stand in for a player's clicks, key presses and trigger
 * entries, or they print the active objects, the saved prefs and an object's public fields. A
 * command that throws is printed and its frames still run, so the game keeps advancing. Reading
 * ends at end of input or once the game has asked to quit.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the engine's part, loading scene 0 and then running one frame after each typed command.
/// </summary>
public static class Program
{
    const float FrameLength = 0.02f;

    public static void Main()
    {
        Start();
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null; )
            Do(line);
    }

    /// <summary>
    /// The order matters. Reset empties the engine's lists, and Register fills the scene table,
    /// which Load(0) needs in order to build the splash scene.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.Load(0);
    }

    public static void Do(string line)
    {
        // A limit of four keeps everything after the third word as one last argument, so a value
        // may contain spaces. For example, "click MenuGUIManager Play now" gives four words.
        string[] w = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        // Blank lines and lines starting with # return before any frame runs.
        if (w.Length == 0 || w[0].StartsWith("#"))
            return;
        int frames = 1;
        try
        {
            switch (w[0])
            {
                case "click": Click(w); break;
                case "key": Input.down.Add(Enum.Parse<KeyCode>(w[1])); break;
                case "set": Set(w); break;
                case "enter": Enter(Named(w[1])); break;
                case "destroy": Object.Destroy(Named(w[1])); break;
                // Seconds become frames. For example, 1.5 / 0.02 gives 75 frames. Anything up to
                // 0.01 s gives at most 0.5, which rounds to zero, so no frame runs.
                case "wait": frames = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / FrameLength); break;
                case "show": Show(); break;
                case "inspect": Inspect(Named(w[1])); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("cannot run '" + line + "': " + e.Message);
        }
        for (int i = 0; i < frames && !Engine.quit; i++)
            Engine.Frame(FrameLength);
    }

    /// <summary>What a UI button's On Click does: the public method on the first active holder.</summary>
    static void Click(string[] w)
    {
        // The holder is the first component on an active object whose class has this short name.
        // Every parameter of the method is parsed from the same fourth word. If the method takes
        // parameters and no fourth word is given, the index throws, and Do prints the error.
        Component holder = Holder(w[1]);
        MethodInfo method = holder?.GetType().GetMethod(w[2]);
        if (method == null)
            Console.WriteLine("no active " + w[1] + " with a method " + w[2]);
        else
            Engine.Send(holder, w[2], method.GetParameters().Select(p => Parse(w[3], p.ParameterType)).ToArray());
    }

    static void Set(string[] w)
    {
        // The type is looked up by its full name in the game's assembly. A static field is set
        // with no target and needs no active holder. An instance field goes to the first active
        // holder.
        FieldInfo field = typeof(LevelControl).Assembly.GetType(w[1])?.GetField(w[2]);
        object target = field == null || field.IsStatic ? null : Holder(w[1]);
        if (field == null || !field.IsStatic && target == null)
            Console.WriteLine("no " + w[1] + " with a field " + w[2]);
        else
            field.SetValue(target, Parse(w[3], field.FieldType));
    }

    static void Enter(GameObject trigger)
    {
        Collider player = GameObject.FindGameObjectWithTag("Player")?.GetComponent<Collider>();
        if (trigger && player)
            foreach (MonoBehaviour b in trigger.components.OfType<MonoBehaviour>().ToArray())
                Engine.Send(b, "OnTriggerEnter", player);
    }

    static object Parse(string value, Type type)
    {
        return type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    static Component Holder(string type)
    {
        // Components are searched in object creation order, so the earliest made match wins.
        return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(c => c.GetType().Name == type);
    }

    static GameObject Named(string name)
    {
        GameObject g = GameObject.Find(name);
        if (!g)
            Console.WriteLine("no active object named " + name);
        return g;
    }

    static string Path(GameObject g)
    {
        return g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;
    }

    static string Format(object value)
    {
        switch (value)
        {
            // A component prints as its object's path, for example "Canvas/PlayDialog". A
            // destroyed component or object prints as null through the implicit bool.
            case Component c: return c ? Path(c.gameObject) : "null";
            case Object o: return o ? o.name : "null";
            case Array a: return "[" + string.Join(", ", a.Cast<object>().Select(Format)) + "]";
            default: return value?.ToString() ?? "null";
        }
    }

    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevel + ", time scale " + Time.timeScale);
        foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy))
        {
            string line = Path(g);
            if (g.GetComponent<Text>() is Text text) line += " text \"" + text.text + "\"";
            if (g.GetComponent<Slider>() is Slider slider) line += " value " + slider.value;
            if (g.GetComponent<Button>() is Button button) line += " interactable " + button.interactable;
            if (g.GetComponent<Image>() is Image image) line += " sprite " + Format(image.sprite);
            if (g.GetComponent<Rigidbody>() is Rigidbody body) line += " velocity " + body.velocity;
            Console.WriteLine(line);
        }
        foreach (var pref in Engine.prefs.OrderBy(p => p.Key))
            Console.WriteLine("PlayerPrefs " + pref.Key + " = " + pref.Value);
    }

    static void Inspect(GameObject g)
    {
        if (!g)
            return;
        Console.WriteLine(Path(g) + " position " + g.transform.position + " forward " + g.transform.forward);
        // DeclaredOnly lists only the fields each component's own class declares, statics
        // included, and leaves out inherited ones such as enabled.
        foreach (Component c in g.components)
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
                Console.WriteLine("  " + c.GetType().Name + "." + f.Name + " = " + Format(f.GetValue(c)));
    }
}
