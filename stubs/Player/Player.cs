// Console player (not Unity): the host's part of running the game here. It sets the Resources
// folder and the save folder, starts the time server stand-in, registers the platform wrapper
// stand-in, loads startScene and then reads commands, one a line, that run frames and press what
// a person would press. An exception from the game's code is printed with its stack and the
// session goes on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public sealed class Player : IDisposable
{
    public const string Help = @"commands:
  click TYPE.METHOD [ARG]   press the shown, enabled scene button wired to that handler
  press NAME [N]            press the Button of the N-th active object of that name
  tap X Y | drag X1 Y1 X2 Y2  the mouse, over frames
  wait SECONDS              run frames
  load SCENE                load a scene: {0}
  show [NAME]               the active objects with their texts, sprites, animator states, places, sizes, turns
  prefs                     the saved profile
  clock +SECONDS | clock stop | clock start   the time server
  platform QUESTION yes|no  what the platform wrapper answers
  seed N                    seed the random numbers
  quit";

    public readonly TextWriter Out;
    public readonly Wrapper Platform;
    public readonly TimeServer Clock = new TimeServer();
    public bool Quit { get; private set; }

    public Player(string resources, string dataFolder, TextWriter output, int port = 0)
    {
        Out = output;
        FreshProcess();
        Runtime.ResourcesPath = resources;
        Application.persistentDataPath = dataFolder;
        Runtime.Log = line => Out.WriteLine(line);
        Runtime.OnQuit = () => Quit = true;
        Runtime.LoadPrefab = Scenes.Load;
        Runtime.BuildScene = Scenes.Build;
        Platform = new Wrapper(() => Quit = true);
        Runtime.JavaClasses[Wrapper.JavaClass] = Platform.Call;
        Clock.Start(port);
        Scenes.TimeUrl = Clock.Url;
        Runtime.LoadSceneNow("startScene");
        Runtime.Frame();
    }

    // A new process: the engine and the game's singletons start empty.
    private static void FreshProcess()
    {
        Runtime.Reset();
        Scenes.Reset();
        foreach (Type t in new[] { typeof(GameManager), typeof(PlayerModel), typeof(GameEnvironment) })
            t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        musicManager.Instance = null;
    }

    public void Dispose() { Clock.Stop(); }

    /// <summary>Runs one command; a wrong command is reported and the session goes on.</summary>
    public void Execute(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            switch (w[0])
            {
                case "click": Click(w[1], w.Length > 2 ? w[2] : null); Runtime.Frame(); break;
                case "press": Press(w[1], w.Length > 2 ? int.Parse(w[2]) : 1); Runtime.Frame(); break;
                case "tap": Tap(F(w[1]), F(w[2])); break;
                case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
                case "wait": Runtime.Run(F(w[1])); break;
                case "load": Runtime.LoadSceneNow(w[1]); Runtime.Frame(); break;
                case "show": Show(w.Length > 1 ? w[1] : null); break;
                case "prefs": Prefs(); break;
                case "clock": Clocks(w[1]); break;
                case "platform": Platform.Answers[w[1]] = w[2] == "yes"; break;
                case "seed": UnityEngine.Random.InitState(int.Parse(w[1])); break;
                case "quit": Quit = true; break;
                case "help": Out.WriteLine(string.Format(Help, string.Join(", ", Scenes.Names))); break;
                default: throw new ArgumentException("unknown command " + w[0] + " (help lists them)");
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is InvalidOperationException)
        {
            Out.WriteLine("error: " + e.Message);
        }
        catch (Exception e)
        {
            Runtime.Report(e);
        }
    }

    private static float F(string s) { return float.Parse(s.TrimStart('+'), CultureInfo.InvariantCulture); }

    private static IEnumerable<GameObject> Active() { return Runtime.AllObjects().Where(go => go.activeInHierarchy); }

    private static Type GameType(string handler, out string method)
    {
        int dot = handler.LastIndexOf('.');
        if (dot < 0) throw new ArgumentException("click wants TYPE.METHOD");
        Type type = typeof(GameManager).Assembly.GetType(handler.Substring(0, dot));
        if (type == null) throw new ArgumentException("no game type " + handler.Substring(0, dot));
        method = handler.Substring(dot + 1);
        return type;
    }

    // The buttons wired to the handler in the scene, and among them the one a person can press.
    private static List<Button> Wired(string handler, string argument, out Button pressable)
    {
        Type type = GameType(handler, out string method);
        List<Button> wired = Runtime.AllObjects().SelectMany(go => Runtime.ComponentsOf(go).OfType<Button>())
            .Where(b => b.Calls(type, method, argument)).ToList();
        pressable = wired.FirstOrDefault(b => b.gameObject.activeInHierarchy && b.enabled && !Covered(b.gameObject));
        return wired;
    }

    /// <summary>Whether a button wired to the handler is shown, enabled and not under a playing event.</summary>
    public static bool CanClick(string handler, string argument = null)
    {
        Wired(handler, argument, out Button button);
        return button != null;
    }

    // A playing event's full-screen background takes the touches meant for what lies beneath it,
    // the scene and whatever came before it; what it opens above itself (a fight) stays pressable.
    private static bool Covered(GameObject go)
    {
        // Here a touch is blocked only by a later root that is active and has an EventLayer
        // component, whatever its size and place. Unity's event system instead sends a touch to
        // the topmost raycast-target graphic under the touch point.
        List<GameObject> roots = Runtime.Roots.ToList();
        int at = roots.FindIndex(r => go.transform.IsChildOf(r.transform));
        for (int i = at + 1; i < roots.Count; i++)
            if (roots[i].activeInHierarchy && roots[i].GetComponent<EventLayer>() != null) return true;
        return false;
    }

    private void Click(string handler, string argument)
    {
        if (Wired(handler, argument, out Button button).Count == 0)
            throw new InvalidOperationException("no button is wired to " + handler + (argument == null ? string.Empty : " " + argument));
        if (button == null) throw new InvalidOperationException("the button for " + handler + " is not shown, not enabled or under a playing event");
        button.Press();
    }

    private void Press(string name, int nth)
    {
        List<Button> buttons = Active().Where(go => go.name == name || go.name == name + "(Clone)")
            .Select(go => Runtime.ComponentsOf(go).OfType<Button>().FirstOrDefault()).Where(b => b != null).ToList();
        if (buttons.Count < nth) throw new InvalidOperationException("no active button " + name + (nth > 1 ? " #" + nth : string.Empty));
        Button button = buttons[nth - 1];
        if (!button.enabled) throw new InvalidOperationException("the button " + name + " is not enabled");
        if (Covered(button.gameObject)) throw new InvalidOperationException("the button " + name + " is under a playing event");
        button.Press();
    }

    private static void Tap(float x, float y)
    {
        Input.Press(new Vector3(x, y, 0));
        Runtime.Frame();
        Input.Release(new Vector3(x, y, 0));
        Runtime.Frame();
    }

    private static void Drag(float x1, float y1, float x2, float y2)
    {
        const int steps = 10;
        Input.Press(new Vector3(x1, y1, 0));
        Runtime.Frame();
        for (int i = 1; i <= steps; i++)
        {
            Input.Move(new Vector3(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps, 0));
            Runtime.Frame();
        }
        Input.Release(new Vector3(x2, y2, 0));
        Runtime.Frame();
    }

    private void Clocks(string how)
    {
        if (how == "stop") Clock.Stop();
        else if (how == "start") Clock.Start(Clock.Port);
        else Clock.Offset += (long)F(how);
        Out.WriteLine("time server " + (Clock.Running ? "on at " + Clock.Url : "stopped") + ", now " + Clock.Now);
    }

    /// <summary>The renderer's stand-in: the active objects as a tree.</summary>
    public void Show(string name)
    {
        string volume = Scenes.Mixer.GetFloat("VolumeMaster", out float v) ? ", VolumeMaster " + v.ToString(CultureInfo.InvariantCulture) : string.Empty;
        Out.WriteLine("scene " + Runtime.ActiveScene + ", t=" + Runtime.Now.ToString("0.00", CultureInfo.InvariantCulture) + "s" + volume);
        foreach (GameObject root in Runtime.Roots)
            ShowTree(root, 0, name);
    }

    // With a name, only the subtrees of the objects of that name are printed.
    private void ShowTree(GameObject go, int depth, string name)
    {
        if (!go.activeInHierarchy) return;
        if (name != null && (go.name == name || go.name == name + "(Clone)")) name = null;
        if (name == null) Out.WriteLine(new string(' ', depth * 2) + Describe(go));
        foreach (Transform child in go.transform) ShowTree(child.gameObject, name == null ? depth + 1 : depth, name);
    }

    private static string Describe(GameObject go)
    {
        StringBuilder s = new StringBuilder(go.name);
        foreach (Component c in Runtime.ComponentsOf(go))
        {
            if (c is MonoBehaviour && c.GetType().Assembly == typeof(GameManager).Assembly) s.Append(" [" + c.GetType().Name + "]");
            else if (c is Text t && t.text.Length > 0) s.Append(" \"" + t.text.Replace("\r", "\\r").Replace("\n", "\\n") + "\"");
            else if (c is Image i && i.sprite) s.Append(" img=" + i.sprite.name);
            else if (c is Button b && !b.enabled) s.Append(" (disabled)");
            else if (c is Animator a && (a.state.Length > 0 || a.lastTrigger.Length > 0)) s.Append(" anim=" + (a.state.Length > 0 ? a.state : a.lastTrigger));
            else if (c is AudioSource au && au.isPlaying && au.clip) s.Append(" playing=" + au.clip.name);
        }
        Vector3 p = go.transform.position;
        if (p != Vector3.zero) s.Append(" at " + p);
        RectTransform rect = (RectTransform)go.transform;
        if (rect.sizeDelta != new Vector2(100, 100)) s.Append(" size " + rect.sizeDelta);
        Quaternion r = rect.localRotation;
        if (r.x != 0 || r.y != 0 || r.z != 0) s.Append(" turned " + r);
        return s.ToString();
    }

    private void Prefs()
    {
        string file = Path.Combine(Application.persistentDataPath, "prefs.json");
        if (!File.Exists(file)) { Out.WriteLine("no saved profile"); return; }
        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
        {
            SortedDictionary<string, string> all = new SortedDictionary<string, string>();
            foreach (JsonProperty part in doc.RootElement.EnumerateObject())
                foreach (JsonProperty p in part.Value.EnumerateObject()) all[p.Name] = p.Value.ToString();
            foreach (KeyValuePair<string, string> p in all) Out.WriteLine(p.Key + " = " + p.Value);
        }
    }

    public static int Main(string[] args)
    {
        string resources = null, data = Path.Combine(Path.GetTempPath(), "game-player");
        int port = 0;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--resources") resources = args[i + 1];
            else if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
        }
        resources = resources ?? FindResources();
        Console.OutputEncoding = Encoding.UTF8;
        using (Player player = new Player(resources, data, Console.Out, port))
        {
            Console.WriteLine("time server at " + player.Clock.Url + ", saves in " + data + "; type help for the commands");
            player.Show(null);
            string line;
            while (!player.Quit && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                player.Execute(line);
            }
        }
        return 0;
    }

    /// <summary>The game's Resources folder, found upward from here.</summary>
    public static string FindResources()
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                string candidate = Path.Combine(d.FullName, "Resources");
                if (Directory.Exists(candidate)) return candidate;
            }
        throw new DirectoryNotFoundException("Resources not found; pass --resources");
    }
}
