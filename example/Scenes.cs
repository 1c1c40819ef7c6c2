// The scenes, built in code as the editor's Inspector would have set them, in build order.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes {
    public const string First = "Title";

    public static void Register() {
        Player.Register(First, Title);
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true) {
        var made = new GameObject(name);
        if (parent != null) {
            made.transform.SetParent(parent.transform, false);
        }
        made.SetActive(active);
        return made;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new() {
        return Make(name, parent).AddComponent<T>();
    }

    static Button MakeButton(string name, GameObject parent, UnityAction click) {
        Button button = Add<Button>(name, parent);
        button.onClick.AddListener(click);
        return button;
    }

    static void Title() {
        TitleCubeSpin cube = Add<TitleCubeSpin>("Title Cube");
        MakeButton("Start", null, cube.StartGame);
        Toggle[] toggles = new[] { "Easy", "Normal", "Hard" }.Select(name => Add<Toggle>(name)).ToArray();
        for (int i = 0; i < toggles.Length; i++) {
            SelectDifficulty select = toggles[i].gameObject.AddComponent<SelectDifficulty>();
            select.index = i;
            select.toggles = toggles;
            toggles[i].onClick.AddListener(select.OnSelect);
        }
        toggles[1].isOn = true;
    }
}
