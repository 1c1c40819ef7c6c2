// A plain stand-in of the game engine, not the engine itself: only the members that src/, the
// example and the tests call, each doing the plain real thing (objects, messages, level loads,
// files). Nothing is drawn; Player.Screen lists what would show.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

public class Object {
    internal bool destroyed;

    public virtual string name { get; set; }

    /// <summary>False when null or destroyed.</summary>
    public static implicit operator bool(Object o) {
        return o != null && !(o is Component c ? c.gameObject : o).destroyed;
    }

    /// <summary>Copies the original's GameObject with its children and components, and returns
    /// the copy's counterpart of the original.</summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
        var copies = new Dictionary<Object, Object>();
        GameObject copy = original.Owner().Copy(copies);
        foreach (Component c in copies.Values.OfType<Component>()) {
            for (var type = c.GetType(); type != typeof(Component); type = type.BaseType) {
                foreach (var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                        | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly)) {
                    object value = field.GetValue(c);
                    if (value is Object o && copies.TryGetValue(o, out Object counterpart)) {
                        field.SetValue(c, counterpart);
                    }
                    else if (value is Events.UnityEvent e) {
                        field.SetValue(c, e.Copy());
                    }
                }
            }
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copies[original];
    }

    /// <summary>Marks the object with its children; they leave their parent at the end of the
    /// frame.</summary>
    public static void Destroy(Object obj) {
        obj.destroyed = true;
        foreach (Transform child in obj.Owner().transform) {
            Destroy(child.gameObject);
        }
    }

    public static void DontDestroyOnLoad(Object target) {
        target.Owner().kept = true;
    }

    /// <summary>The GameObject itself, or the one a Component is on.</summary>
    internal GameObject Owner() {
        return this as GameObject ?? ((Component)this).gameObject;
    }
}

public class GameObject : Object {
    public string tag = "Untagged";
    internal bool active = true;
    internal bool kept;
    internal readonly List<Component> components = new List<Component>();

    public Transform transform { get; }

    public bool activeSelf => active;

    /// <summary>Active in the hierarchy: it and all its parents are active.</summary>
    internal bool live => active && !destroyed && (transform.parent == null || transform.parent.gameObject.live);

    /// <summary>Joins the loaded scene as a root.</summary>
    public GameObject(string name) {
        this.name = name;
        transform = Attach(new Transform());
        Player.roots.Add(transform);
    }

    internal T Attach<T>(T component) where T : Component {
        component.gameObject = this;
        components.Add(component);
        if (component is MonoBehaviour script) {
            script.awoken = script.started = false;
            script.routine = null;
            Player.scripts.Add(script);
        }
        return component;
    }

    internal GameObject Copy(Dictionary<Object, Object> copies) {
        var copy = new GameObject(name) { tag = tag, active = active };
        copies[this] = copy;
        copies[transform] = copy.transform;
        foreach (Component c in components.Skip(1)) {
            copies[c] = copy.Attach(c.Clone());
        }
        foreach (Transform child in transform) {
            child.gameObject.Copy(copies).transform.SetParent(copy.transform, false);
        }
        return copy;
    }

    public T AddComponent<T>() where T : Component, new() {
        return Attach(new T());
    }

    public T GetComponent<T>() where T : Component {
        return components.OfType<T>().FirstOrDefault();
    }

    /// <summary>The object itself first, then its children depth-first.</summary>
    public T GetComponentInChildren<T>() where T : Component {
        return Player.Hierarchy(new[] { transform }).Select(t => t.gameObject.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public void SetActive(bool value) {
        active = value;
    }

    public static GameObject Find(string name) {
        return Player.Live().FirstOrDefault(o => o.name == name);
    }

    public static GameObject FindGameObjectWithTag(string tag) {
        return Player.Live().FirstOrDefault(o => o.tag == tag);
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public override string name { get => gameObject.name; set => gameObject.name = value; }

    internal Component Clone() {
        return (Component)MemberwiseClone();
    }

    public T GetComponent<T>() where T : Component {
        return gameObject.GetComponent<T>();
    }

    public T GetComponentInChildren<T>() where T : Component {
        return gameObject.GetComponentInChildren<T>();
    }
}

public class Behaviour : Component {
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
    internal bool awoken;
    internal bool started;
    internal IEnumerator routine;
}

public class Transform : Component, IEnumerable {
    internal readonly List<Transform> children = new List<Transform>();

    public Vector3 position;
    public Quaternion rotation = new Quaternion { w = 1 };

    public Transform parent { get; private set; }

    /// <summary>The list this transform stands in: its parent's children, or the scene's roots.</summary>
    List<Transform> siblings => parent == null ? Player.roots : parent.children;

    internal void Detach() {
        siblings.Remove(this);
    }

    /// <summary>Positions stay as they are: nothing here lays out the screen.</summary>
    public void SetParent(Transform parent, bool worldPositionStays) {
        Detach();
        this.parent = parent;
        siblings.Add(this);
    }

    public Transform GetChild(int index) {
        return children[index];
    }

    public IEnumerator GetEnumerator() {
        return children.ToList().GetEnumerator();
    }

    /// <summary>Turns rotation, and position about point, by angle degrees about axis.</summary>
    public void RotateAround(Vector3 point, Vector3 axis, float angle) {
        float half = angle * System.MathF.PI / 360, sin = System.MathF.Sin(half);
        var turn = new Quaternion { x = axis.x * sin, y = axis.y * sin, z = axis.z * sin, w = System.MathF.Cos(half) };
        var offset = turn * new Quaternion { x = position.x - point.x, y = position.y - point.y, z = position.z - point.z }
            * new Quaternion { x = -turn.x, y = -turn.y, z = -turn.z, w = turn.w };
        position = new Vector3(point.x + offset.x, point.y + offset.y, point.z + offset.z);
        rotation = turn * rotation;
    }
}

public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
}

public struct Quaternion {
    public float x, y, z, w;

    public static Quaternion operator *(Quaternion a, Quaternion b) {
        return new Quaternion {
            x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            y = a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            z = a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z,
        };
    }
}

public struct Color {
    public float r, g, b, a;

    public static Color red => new Color { r = 1, a = 1 };
}

public static class Debug {
    public static void Log(object message) {
        System.Console.Error.WriteLine(message);
    }
}

public static class Time {
    /// <summary>A fixed step.</summary>
    public static float deltaTime => 0.1f;

    public static float time { get; internal set; }
}

public enum KeyCode { Space, Mouse0, X, Joystick1Button3 }

public static class Input {
    public static bool GetKeyDown(KeyCode key) {
        return Player.keys.Contains(key);
    }
}

public static class Random {
    static readonly System.Random random = new System.Random();

    /// <summary>From min to max - 1.</summary>
    public static int Range(int min, int max) {
        return random.Next(min, max);
    }
}

public static class Application {
    /// <summary>The Assets folder beside the running program.</summary>
    public static string dataPath => Path.Combine(System.AppContext.BaseDirectory, "Assets");

    /// <summary>Loads the scene of that name at the end of the frame; the last call wins.</summary>
    public static void LoadLevel(string name) {
        Player.pending = name;
    }
}

public static class Resources {
    /// <summary>A TextAsset of Assets/Resources/path.*, the path given without its extension, or
    /// null.</summary>
    public static Object Load(string path) {
        string full = Path.Combine(Application.dataPath, "Resources", path);
        string file = Directory.GetFiles(Path.GetDirectoryName(full)).FirstOrDefault(f => Path.ChangeExtension(f, null) == full);
        return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
    }
}

public class TextAsset : Object {
    public string text { get; internal set; }
}

/// <summary>Reads a file:// URL at once, so it is done when made; anything else fails, leaving the
/// text empty. Holds nothing to dispose.</summary>
public class WWW {
    public string url { get; }
    public string text { get; }
    public bool isDone => true;

    public WWW(string url) {
        this.url = url;
        text = url.StartsWith("file://") ? File.ReadAllText(new System.Uri(url).LocalPath) : "";
    }

    public void Dispose() {
    }
}

/// <summary>A blank placeholder with a name.</summary>
public class Sprite : Object {
}

/// <summary>A blank placeholder with a name.</summary>
public class AudioClip : Object {
}

public class AudioSource : Behaviour {
}

}
