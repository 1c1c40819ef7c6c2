// A plain stand-in of the game engine's player, not the engine itself: it holds the loaded scene,
// loads the scenes registered with the code that builds them, sends the scripts their messages
// frame by frame and lists what the screen would show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine {

public static class Player {
    static readonly List<(string name, Action build)> scenes = new List<(string name, Action build)>();
    internal static readonly List<Transform> roots = new List<Transform>();
    internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
    internal static KeyCode[] keys = new KeyCode[0];
    internal static string pending;

    /// <summary>The build index of a scene is its place in the registration order.</summary>
    public static void Register(string name, Action build) {
        scenes.Add((name, build));
    }

    /// <summary>As pressing Play with that scene open: an empty scene, the clock at 0, the scene
    /// loaded and its first frame run.</summary>
    public static void Play(string name) {
        roots.Clear();
        scripts.Clear();
        Time.time = 0;
        pending = null;
        Load(name);
        Frames(1);
    }

    /// <summary>Runs frames, the keys down in the first; one more while the last loaded a level, as
    /// a scene shows only after its first frame.</summary>
    public static void Frames(int count, params KeyCode[] down) {
        keys = down;
        bool loaded = Frame();
        keys = new KeyCode[0];
        for (int i = 1; i < count || loaded; i++) {
            loaded = Frame();
        }
    }

    /// <summary>Runs frames for that long, one at least.</summary>
    public static void Wait(float seconds) {
        Frames((int)Math.Round(seconds / Time.deltaTime));
    }

    /// <summary>Clicks the active object of that name, if it has a Button or a Toggle.</summary>
    public static bool Click(string name) {
        Selectable selectable = GameObject.Find(name)?.GetComponent<Selectable>();
        if (selectable == null) {
            return false;
        }
        if (selectable.interactable) {
            if (selectable is Toggle toggle) {
                toggle.isOn = !toggle.isOn;
            }
            selectable.onClick.Invoke();
        }
        Frames(1);
        return true;
    }

    /// <summary>Each active object in hierarchy order with a Toggle, a Button, a Text or an Image
    /// with a sprite, one line each, then "---".</summary>
    public static string Screen() {
        var screen = new StringBuilder();
        foreach (GameObject o in Live()) {
            Selectable selectable = o.GetComponent<Selectable>();
            Text text = o.GetComponent<Text>();
            Image image = o.GetComponent<Image>();
            if (selectable is Toggle toggle) {
                screen.AppendLine((toggle.isOn ? "[x] " : "[ ] ") + o.name);
            }
            else if (selectable != null) {
                screen.AppendLine("[" + o.name + "]" + (selectable.interactable ? "" : " (disabled)"));
            }
            else if (text != null) {
                screen.AppendLine(o.name + ": " + text.text);
            }
            else if (image != null && image.enabled && image.sprite != null) {
                screen.AppendLine(o.name + ": " + image.sprite.name);
            }
        }
        return screen.Append("---").ToString();
    }

    internal static IEnumerable<Transform> Hierarchy(IEnumerable<Transform> level) {
        return level.SelectMany(t => Hierarchy(t.children).Prepend(t));
    }

    internal static IEnumerable<GameObject> Live() {
        return Hierarchy(roots).Select(t => t.gameObject).Where(o => o.live);
    }

    static object Send(MonoBehaviour script, string message, params object[] args) {
        MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        return method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    /// <summary>Awake, once, on each script whose object is active.</summary>
    static void Wake() {
        foreach (MonoBehaviour script in scripts.ToArray()) {
            if (!script.awoken && script.gameObject.live) {
                script.awoken = true;
                Send(script, "Awake");
            }
        }
    }

    /// <summary>Start before a script's first Update, then Update and its coroutine every frame,
    /// scripts in creation order; the destroyed leave at its end, then a level asked for
    /// loads.</summary>
    static bool Frame() {
        Time.time += Time.deltaTime;
        Wake();
        foreach (MonoBehaviour script in scripts.ToArray()) {
            if (!script.started && script.gameObject.live) {
                script.started = true;
                if (Send(script, "Start") is IEnumerator routine && routine.MoveNext()) {
                    script.routine = routine;
                }
            }
        }
        foreach (MonoBehaviour script in scripts.ToArray()) {
            if (script.started && script.gameObject.live) {
                Send(script, "Update");
                if (script.routine != null && !script.routine.MoveNext()) {
                    script.routine = null;
                }
            }
        }
        Sweep();
        if (pending == null) {
            return false;
        }
        string name = pending;
        pending = null;
        Load(name);
        return true;
    }

    static void Sweep() {
        foreach (Transform gone in Hierarchy(roots).Where(t => t.gameObject.destroyed).ToList()) {
            gone.Detach();
        }
        scripts.RemoveAll(script => script.gameObject.destroyed);
    }

    /// <summary>Destroys all but the roots kept by DontDestroyOnLoad, builds the scene, wakes it,
    /// then sends OnLevelWasLoaded(build index) to every live script.</summary>
    static void Load(string name) {
        int index = scenes.FindIndex(scene => scene.name == name);
        foreach (Transform root in roots.Where(root => !root.gameObject.kept).ToList()) {
            Object.Destroy(root.gameObject);
        }
        Sweep();
        scenes[index].build();
        Wake();
        foreach (MonoBehaviour script in scripts.ToArray()) {
            if (script.gameObject.live) {
                Send(script, "OnLevelWasLoaded", index);
            }
        }
    }
}

}
