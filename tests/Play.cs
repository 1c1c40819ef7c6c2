using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example's scenes. Before each test the scripts' static "already created" flags
/// are reset, as the engine's reload on entering Play does.</summary>
public abstract class Play {
    static Play() {
        Scenes.Register();
    }

    protected Play() {
        foreach (var type in typeof(MainLoop).Assembly.GetTypes()) {
            type.GetField("this_object_created", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, false);
        }
    }

    /// <summary>Starts the map and leaves the opening scene by its "end" choice.</summary>
    protected static void ToMap() {
        Player.Play("Map Cycle");
        Wait(0.3f);
        Key(KeyCode.Space);
        Click("Button: Not now");
        Wait(0.2f);
    }

    protected static string Screen => Player.Screen();

    protected static void Click(string name) {
        Assert.True(Player.Click(name), "nothing to click named " + name);
    }

    protected static void Key(KeyCode key) {
        Player.Frames(1, key);
    }

    protected static void Wait(float seconds) {
        Player.Wait(seconds);
    }

    protected static T Find<T>(string name) where T : Component {
        return GameObject.Find(name).GetComponent<T>();
    }
}
