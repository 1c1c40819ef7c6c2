// The scenes, built in code as the editor's Inspector would have set them, in build order.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes {
    public const string First = "Title";

    public static void Register() {
        Player.Register(First, Title);
        Player.Register("Map Cycle", MapCycle);
        Player.Register("Conversation", Conversation);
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

    static Text MakeText(string name, GameObject parent = null, string text = "") {
        Text made = Add<Text>(name, parent);
        made.text = text;
        return made;
    }

    /// <summary>A blank placeholder sprite for each name.</summary>
    static List<PortraitInfo> Portraits(params string[] names) {
        return names.Select(name => new PortraitInfo { name = name, image = new Sprite { name = name } }).ToList();
    }

    /// <summary>A Button with a Text child, kept under an inactive holder so that it never
    /// shows.</summary>
    static Button ChoiceButtonPrototype() {
        Button prototype = Add<Button>("Choice Button", Make("Prototypes", null, false));
        MakeText("Label", prototype.gameObject);
        return prototype;
    }

    static void MakeWizard() {
        GameObject wizard = Make("Wizard");
        wizard.tag = "Player";
        wizard.AddComponent<Wizard>();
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

    static void MapCycle() {
        MainLoop loop = Add<MainLoop>("Main Loop");
        MakeWizard();
        GameObject book = Make("Story Book");
        book.AddComponent<StoryBook>();
        book.AddComponent<Globals>();
        // The End Of Turn UI sits inside the Map Cycle UI so that both outlive level loads.
        GameObject ui = Make("Map Cycle UI");
        ui.AddComponent<SaveMainUI>();
        loop.timer = MakeText("Timer", ui);
        loop.wizard_stats = MakeText("Wizard Stats", ui);
        MakeButton("Work", ui, loop.Work);
        MakeButton("Study", ui, loop.Study);
        MakeButton("Test Battle", ui, loop.TestBattle);
        MakeButton("Market", ui, () => loop.EnterPlace("market"));
        MakeText("End Of Turn Text", Make("End Of Turn UI", ui), "Press Space to end the turn.");
    }

    static void Conversation() {
        StoryTeller teller = Add<StoryTeller>("Story Teller");
        teller.portrait_info = Portraits("old master", "merchant", "rival");
        teller.background_info = Portraits("tower");
        teller.background = Add<Image>("Background");
        teller.background.gameObject.SetActive(false);
        teller.character_left = Add<Image>("Character Left", Make("Left Frame", null, false));
        teller.character_right = Add<Image>("Character Right", Make("Right Frame", null, false));
        teller.story_speaker_image = Add<Image>("Speaker Portrait");
        teller.story_speaker = MakeText("Speaker");
        teller.story_text = MakeText("Story Text");
        teller.panel_conversation_choice_buttons = Make("Choices", null, false);
        teller.button_prototype = ChoiceButtonPrototype();
    }
}
