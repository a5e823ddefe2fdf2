// The engine's part that the game doesn't hold: loads scenes through the builders, runs frames, feeds input, and shows the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds only the output writer and the Quit flag. The engine, input, preferences and scene state
/// live in static classes, and Start resets them before the first scene loads.
/// </summary>
public class GameHost
{
    readonly TextWriter output;
    public bool Quit { get; private set; }

    public GameHost(TextWriter output) { this.output = output; }

    /// <summary>A fresh engine, with the scene builders, and the first scene loaded and awake.</summary>
    public void Start(string scene)
    {
        Engine.Reset();
        Input.Reset();
        PlayerPrefs.Reload();
        // Any Application.Quit from game code sets Quit. That stops Frames mid-batch and ends
        // Program's read loop.
        Application.quitting += () => Quit = true;
        // The builder and the scene list must be in place before LoadNow, because loading the
        // first scene goes through them.
        SceneManager.Builder = Scenes.Build;
        SceneManager.BuildScenes = Scenes.Names;
        SceneManager.LoadNow(scene);
    }

    public void Frames(int n)
    {
        // Input.EndFrame follows each Engine.Step. A count of zero or less runs no frames, and
        // once Quit is set no further frames run.
        for (int i = 0; i < n && !Quit; i++) { Engine.Step(); Input.EndFrame(); }
    }
    /// <summary>
    /// The small subtraction stops float error from adding a frame. With a frame time of 0.1, 0.5
    /// seconds can divide to 5.0000001; without the 1e-3 that would round up to 6 frames. Zero or
    /// negative seconds run nothing.
    /// </summary>
    public void Wait(float seconds) => Frames(Mathf.CeilToInt(seconds / Engine.FrameTime - 1e-3f));

    /// <summary>Runs one command line; unknown or failing commands say why.</summary>
    public void Run(string line)
    {
        var hash = line.IndexOf('#');
        if (hash >= 0) line = line.Substring(0, hash);
        // Text after '#' is a comment. A null separator splits on any whitespace, so blank and
        // comment-only lines return before the echo.
        var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;
        output.WriteLine("> " + string.Join(" ", parts));
        // A HostError prints only its message. Any other exception, such as a FormatException from
        // "frames abc", prints in full. Either way the command loop keeps running.
        try { Execute(parts[0], parts.Skip(1).ToArray()); }
        catch (Exception e) { output.WriteLine("error: " + (e is HostError ? e.Message : e.ToString())); }
    }

    /// <summary>
    /// Marks expected usage errors, which are reported as a single line.
    /// </summary>
    class HostError : Exception { public HostError(string m) : base(m) { } }

    void Execute(string cmd, string[] a)
    {
        switch (cmd)
        {
            // Unlike Start's LoadNow, this goes through LoadScene and runs a frame before the
            // active scene's name is read.
            case "scene": Need(a, 1); SceneManager.LoadScene(a[0]); Frames(1); output.WriteLine("scene " + SceneManager.GetActiveScene().name); break;
            case "frames": Need(a, 1); Frames(int.Parse(a[0], CultureInfo.InvariantCulture)); break;
            case "wait": Need(a, 1); Wait(float.Parse(a[0], CultureInfo.InvariantCulture)); break;
            // The arguments are joined again, so names with spaces such as "Main Camera" still
            // resolve.
            case "click": Need(a, 1); Click(string.Join(" ", a)); break;
            case "call":
                Need(a, 2);
                var target = Find(a[0]);
                // Everything after the method name becomes one string argument, or null when
                // nothing follows.
                target.SendMessage(a[1], a.Length > 2 ? string.Join(" ", a.Skip(2)) : null);
                Frames(1);
                break;
            case "down": Pointer(a, true); break;
            case "move": Pointer(a, true); break;
            case "up": Pointer(a, false); break;
            // Both "down" and "move" press. A tap is a pressed frame followed by a released frame,
            // so it takes two frames.
            case "tap": Pointer(a, true); Pointer(a, false); break;
            // The key is down for one frame and up for the next. "hold" and "release" split these
            // two steps apart.
            case "key": Need(a, 1); Input.SetKey(Key(a[0]), true); Frames(1); Input.SetKey(Key(a[0]), false); Frames(1); break;
            case "hold": Need(a, 1); Input.SetKey(Key(a[0]), true); Frames(1); break;
            case "release": Need(a, 1); Input.SetKey(Key(a[0]), false); Frames(1); break;
            case "show": output.Write(Show(a.Length > 0 ? string.Join(" ", a) : null)); break;
            case "prefs": foreach (var kv in PlayerPrefs.All()) output.WriteLine(kv.Key + " = " + kv.Value); break;
            case "spawn":
                Need(a, 1);
                // Only the game's own assembly is searched. The type name must match exactly, and
                // the first match wins.
                var type = typeof(SceneLoadController).Assembly.GetTypes().FirstOrDefault(t => t.Name == a[0] && typeof(Component).IsAssignableFrom(t))
                    ?? throw new HostError("no component type " + a[0]);
                Scenes.Spawn(type);
                Frames(1);
                break;
            case "away":
                // The app goes to the background and comes back: every active script hears the pause and the focus.
                Engine.Broadcast("OnApplicationPause", true); Engine.Broadcast("OnApplicationFocus", false); Frames(1);
                Engine.Broadcast("OnApplicationPause", false); Engine.Broadcast("OnApplicationFocus", true); Frames(1);
                break;
            // Quit is also set directly, so the loop ends after this command whatever the quitting
            // event does.
            case "quit": Application.Quit(); Quit = true; break;
            default: throw new HostError("unknown command " + cmd);
        }
    }

    /// <summary>
    /// This checks only a minimum. Extra arguments are ignored by commands that read fewer.
    /// </summary>
    static void Need(string[] a, int n) { if (a.Length < n) throw new HostError("missing argument"); }
    /// <summary>
    /// Parsing ignores case, so "space" gives KeyCode.Space.
    /// </summary>
    static KeyCode Key(string name) => Enum.TryParse<KeyCode>(name, true, out var k) ? k : throw new HostError("no key " + name);

    void Pointer(string[] a, bool pressed)
    {
        Need(a, 2);
        // The two arguments are world x and y at z 0. The main camera turns them into a screen
        // point.
        var world = new Vector3(float.Parse(a[0], CultureInfo.InvariantCulture), float.Parse(a[1], CultureInfo.InvariantCulture), 0);
        var cam = Camera.main ?? throw new HostError("no main camera");
        Input.SetPointer(cam.WorldToScreenPoint(world), pressed);
        Frames(1);
    }

    /// <summary>The active object at a hierarchy path ("Canvas/Store/Close") or with a unique name (of same-named siblings, the first).</summary>
    public static GameObject Find(string path)
    {
        var all = Engine.AllObjects().Where(g => g.activeInHierarchy).ToList();
        // Matching is on the whole path or a "/"-bounded suffix. "Close" finds
        // "Canvas/Store/Close", but "ose" finds nothing.
        var byPath = all.Where(g => PathOf(g) == path || PathOf(g).EndsWith("/" + path)).ToList();
        if (byPath.Count == 1) return byPath[0];
        var exact = byPath.Where(g => PathOf(g) == path).ToList();
        // When several objects match, a single exact full path wins over suffix matches.
        if (exact.Count == 1) return exact[0];
        // Clones of one prefab side by side (same parent, same name) can't be told apart: the first one.
        if (byPath.Count > 1 && byPath.All(g => g.transform.parent == byPath[0].transform.parent)) return byPath[0];
        // Otherwise the error lists up to five of the clashing paths.
        if (byPath.Count > 1) throw new HostError(path + " names " + byPath.Count + " objects: " + string.Join(", ", byPath.Take(5).Select(PathOf)));
        throw new HostError("no active object " + path);
    }
    static string PathOf(GameObject g) => g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

    void Click(string path)
    {
        var go = Find(path);
        // The handler must be on the object itself; a child's handler is not used.
        var handler = go.GetComponent<IPointerClickHandler>() ?? throw new HostError(path + " has no button or toggle");
        // A non-interactable control is reported, not raised as an error, and no frame runs.
        if (go.GetComponent<Selectable>() is Selectable s && !s.interactable) { output.WriteLine(path + " is not interactable"); return; }
        handler.OnPointerClick(new PointerEventData(EventSystem.current));
        Frames(1);
    }

    /// <summary>The active hierarchy: each object with its texts, image fill and toggle state.</summary>
    public static string Show(string path)
    {
        var sb = new StringBuilder();
        // Without a path, every root whose own active flag is set is shown. With a path, only the
        // single object Find resolves is shown.
        var roots = path == null ? Engine.RootObjects().Where(g => g.activeSelf).ToList() : new List<GameObject> { Find(path) };
        foreach (var r in roots) Show(r, 0, sb);
        return sb.ToString();
    }
    static void Show(GameObject go, int depth, StringBuilder sb)
    {
        var info = new List<string>();
        foreach (var c in go.GetComponents<Component>())
        {
            // Each component adds at most one of these tags, from the first case it matches. A
            // Button is tagged only when it is disabled.
            switch (c)
            {
                case TMP_Text t when t.text.Length > 0: info.Add("\"" + t.text + "\""); break;
                case Text t when t.text.Length > 0: info.Add("\"" + t.text + "\""); break;
                case Image i when i.type == Image.Type.Filled || i.fillAmount < 1: info.Add("fill " + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)); break;
                case Toggle t: info.Add(t.isOn ? "[on]" : "[off]"); break;
                case Button b when !b.interactable: info.Add("(disabled)"); break;
            }
            // This check runs apart from the switch, so an Image can show both its fill and its
            // sprite name.
            var sprite = (c as SpriteRenderer)?.sprite ?? (c as Image)?.sprite;
            if (sprite != null && sprite.name.Length > 0) info.Add("<" + sprite.name + ">");
        }
        // A piece of play (an object with a 2D collider) is one line: where to tap it, its colour, its sprite and its
        // text; the pieces it holds (rings in an anchor) follow beneath it. A world sprite says where it is.
        var piece = go.GetComponent<Collider2D>() != null;
        var own = go.GetComponent<SpriteRenderer>();
        if (piece || own != null)
        {
            var p = go.transform.position;
            info.Add(string.Format(CultureInfo.InvariantCulture, "at ({0:0.##}, {1:0.##})", p.x, p.y));
        }
        if (piece)
        {
            // The colour comes from the first non-white renderer on the piece or on a child that
            // is not itself a piece. A colour of (1, 0.5, 0) rounds to 255, 128, 0 and prints
            // #ff8000.
            var sprite = go.GetComponentsInChildren<SpriteRenderer>().FirstOrDefault(s => s.color != Color.white && (s == own || s.GetComponent<Collider2D>() == null));
            if (sprite != null) info.Add(string.Format("#{0:x2}{1:x2}{2:x2}", (int)Math.Round(sprite.color.r * 255), (int)Math.Round(sprite.color.g * 255), (int)Math.Round(sprite.color.b * 255)));
            info.AddRange(go.GetComponentsInChildren<TMP_Text>().Where(t => t.text.Length > 0).Select(t => "\"" + t.text + "\""));
            // The piece's own sprite is skipped here, because the component loop above has already
            // added it.
            info.AddRange(go.GetComponentsInChildren<SpriteRenderer>().Where(s => s.gameObject != go && s.sprite != null && s.sprite.name.Length > 0).Select(s => "<" + s.sprite.name + ">"));
        }
        sb.Append(new string(' ', depth * 2)).Append(go.name);
        if (info.Count > 0) sb.Append("  ").Append(string.Join(" ", info));
        sb.AppendLine();
        foreach (Transform ch in go.transform)
            if (ch.gameObject.activeSelf && (!piece || ch.GetComponent<Collider2D>() != null)) Show(ch.gameObject, depth + 1, sb);
    }
}
