// The scenes, built in code as the editor's Inspector would have set them, in build order.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each build method runs inside Player.Load after the previous scene's unkept roots are destroyed,
/// so every object it makes starts as a root of the new scene.
/// </summary>
public static class Scenes {
    public const string First = "Title";

    /// <summary>
    /// Registration order gives the build index that Load passes to OnLevelWasLoaded: Title 0, Map
    /// Cycle 1, Conversation 2, Battle 3, XML Test 4, Story Scene 5.
    /// </summary>
    public static void Register() {
        Player.Register(First, Title);
        Player.Register("Map Cycle", MapCycle);
        Player.Register("Conversation", Conversation);
        Player.Register("Battle", Battle);
        Player.Register("XML Test", XmlTest);
        Player.Register("Story Scene", StoryList);
    }

    /// <summary>
    /// The GameObject constructor adds the object to the roots, and SetParent then moves it under
    /// the parent. An inactive object hides its descendants too, because live checks every parent
    /// up the chain.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true) {
        var made = new GameObject(name);
        if (parent != null) {
            made.transform.SetParent(parent.transform, false);
        }
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// Each component gets an object of its own, so Find and Screen see it under that name.
    /// </summary>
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
        // Each sprite takes the portrait's name, which is what Screen prints for an Image, for
        // example Background: tower.
        return names.Select(name => new PortraitInfo { name = name, image = new Sprite { name = name } }).ToList();
    }

    /// <summary>A Button with a Text child, kept under an inactive holder so that it never
    /// shows.</summary>
    static Button ChoiceButtonPrototype() {
        // Instantiate copies the prototype's own active flag, which is true, and makes the copy a
        // new root. So copies show even though the prototype does not.
        Button prototype = Add<Button>("Choice Button", Make("Prototypes", null, false));
        MakeText("Label", prototype.gameObject);
        return prototype;
    }

    static void MakeWizard() {
        GameObject wizard = Make("Wizard");
        // FindGameObjectWithTag returns the first live object with this tag, in hierarchy order.
        wizard.tag = "Player";
        wizard.AddComponent<Wizard>();
    }

    static void Title() {
        TitleCubeSpin cube = Add<TitleCubeSpin>("Title Cube");
        MakeButton("Start", null, cube.StartGame);
        // The three toggles share one array, and each SelectDifficulty holds its own index in it:
        // 0 for Easy up to 2 for Hard.
        Toggle[] toggles = new[] { "Easy", "Normal", "Hard" }.Select(name => Add<Toggle>(name)).ToArray();
        for (int i = 0; i < toggles.Length; i++) {
            SelectDifficulty select = toggles[i].gameObject.AddComponent<SelectDifficulty>();
            select.index = i;
            select.toggles = toggles;
            // Player.Click flips isOn before invoking onClick, so OnSelect already sees the new
            // state.
            toggles[i].onClick.AddListener(select.OnSelect);
        }
        // Setting isOn directly runs no listener, so Normal starts checked without OnSelect being
        // called.
        toggles[1].isOn = true;
    }

    static void MapCycle() {
        MainLoop loop = Add<MainLoop>("Main Loop");
        MakeWizard();
        GameObject book = Make("Story Book");
        book.AddComponent<StoryBook>();
        // Globals shares the object with StoryBook; the tests look both up under the name Story
        // Book.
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
        // Nested twice, so deactivating either holder hides the text.
        MakeText("End Of Turn Text", Make("End Of Turn UI", ui), "Press Space to end the turn.");
    }

    static void Conversation() {
        StoryTeller teller = Add<StoryTeller>("Story Teller");
        teller.portrait_info = Portraits("old master", "merchant", "rival");
        teller.background_info = Portraits("tower");
        teller.background = Add<Image>("Background");
        teller.background.gameObject.SetActive(false);
        // The portraits stay hidden while their frames are inactive.
        teller.character_left = Add<Image>("Character Left", Make("Left Frame", null, false));
        teller.character_right = Add<Image>("Character Right", Make("Right Frame", null, false));
        teller.story_speaker_image = Add<Image>("Speaker Portrait");
        teller.story_speaker = MakeText("Speaker");
        teller.story_text = MakeText("Story Text");
        teller.panel_conversation_choice_buttons = Make("Choices", null, false);
        teller.button_prototype = ChoiceButtonPrototype();
    }

    static void Battle() {
        BattleSystem system = Add<BattleSystem>("Battle Manager");
        system.t_round_counter = MakeText("Round Counter", null, "~Round 1~");
        // Six moves per fighter, with blank moves filling the unused slots. In the battle tests, a
        // move's place here, counted from 1, matches the die face it spends.
        system.hero_object = Fighter("Hero",
            new BattleMove("Fireball", "2 swords", 2), new BattleMove("Ward", "3 shields", 0, 3),
            new BattleMove("Frost Bolt", "1 sword, 1 shield", 1, 1), new BattleMove("Lightning", "3 swords", 3),
            new BattleMove("Mirror", "2 shields", 0, 2), new BattleMove("", ""));
        system.foe_object = Fighter("Foe",
            new BattleMove("Bite", "2 swords", 2), new BattleMove("Claw", "1 sword", 1),
            new BattleMove("Hide", "2 shields", 0, 2), new BattleMove("Roar", "1 sword, 1 shield", 1, 1),
            new BattleMove("", ""), new BattleMove("", ""));
        // Only the foe gets BattleAI; in the tests the hero's moves come from clicks.
        system.foe_object.AddComponent<BattleAI>();
        // The system keeps the End Turn button's object rather than the Button itself.
        system.b_end_player_turn = MakeButton("End Turn", null, system.EndPlayerTurn).gameObject;
        system.panel_results = Make("Results");
        MakeText("Results Text", system.panel_results);
        // Blank placeholder clips: nothing plays them.
        GameObject sound = Make("Sound Effects");
        SoundEffectsHolder holder = sound.AddComponent<SoundEffectsHolder>();
        sound.AddComponent<AudioSource>();
        // GetFields with no flags returns only public fields, so each public AudioClip field gets
        // a blank clip named after it.
        foreach (var clip in typeof(SoundEffectsHolder).GetFields().Where(field => field.FieldType == typeof(AudioClip))) {
            clip.SetValue(holder, new AudioClip { name = clip.Name });
        }
    }

    /// <summary>
    /// Every part's name starts with the fighter's name, so Screen lines such as Hero Dice Header
    /// tell the two sides apart.
    /// </summary>
    static GameObject Fighter(string name, params BattleMove[] moves) {
        GameObject fighter = Make(name);
        BattleCharacter character = fighter.AddComponent<BattleCharacter>();
        character.move_list = moves.ToList();
        character.character_name = MakeText(name + " Name", fighter);
        character.portrait = new Sprite { name = name.ToLower() };
        character.portrait_holder = Add<Image>(name + " Portrait", fighter);
        character.panel_dice_header = MakeText(name + " Dice Header", fighter).gameObject;
        character.panel_dice = Make(name + " Dice", fighter);
        character.panel_moves = Make(name + " Moves", fighter);
        character.sword_shield_counter = MakeText(name + " Swords And Shields", fighter);
        // An inactive holder keeps both prototypes off the screen and out of Find.
        GameObject prototypes = Make(name + " Prototypes", fighter, false);
        character.toggle_prototype = Add<Toggle>("Die", prototypes);
        MakeText("Face", character.toggle_prototype.gameObject);
        // A move: its first child the label, its second the tooltip (shown on hover), its marker
        // an Image of it.
        character.move_toggle_prototype = Add<Button>("Move", prototypes);
        GameObject move = character.move_toggle_prototype.gameObject;
        MakeText("Label", move);
        MakeText("Tooltip", move).gameObject.SetActive(false);
        MoveToggle marker = move.AddComponent<MoveToggle>();
        // Screen lists an Image only when it is live, enabled and has a sprite; the battle test
        // expects Spent: marker under a used move.
        marker.marked_image = Add<Image>("Spent", move);
        marker.marked_image.sprite = new Sprite { name = "marker" };
        return fighter;
    }

    static void XmlTest() {
        TextLoadingTest loading = Add<TextLoadingTest>("Text Loading Test");
        loading.x = MakeText("Demo Resource");
        loading.y = MakeText("Books");
        Add<TextFileLoader>("Text File Loader").output_text = MakeText("Demo File");
    }

    /// <summary>
    /// what defaults to empty for labels and jumps, which need only who.
    /// </summary>
    static StoryLine Line(string function, string who, string what = "") {
        return new StoryLine { function = function, who = who, what = what };
    }

    static void StoryList() {
        MakeWizard();
        // Made after the Wizard, so the Wizard's scripts come earlier in the per-frame order,
        // which follows creation order.
        StoryScene story = Add<StoryScene>("Story Scene");
        // A choice's who holds the button texts and its what the labels they jump to.
        story.scene = new List<StoryLine> {
            Line("", "Mentor", "Shall we practise?"),
            Line("choice", "Practise,Rest", "practise,rest"),
            Line("label", "practise"),
            Line("raise_skill", "", "1"),
            Line("", "Mentor", "Well done."),
            Line("jump", "done"),
            Line("label", "rest"),
            Line("", "Mentor", "Rest, then."),
            Line("label", "done"),
            Line("", "Mentor", "Off to the map with you."),
        };
        story.portrait_info = Portraits("Mentor");
        story.panel_map = Make("Map Panel");
        // The speaker, text and choice parts sit under the story panel, so deactivating it hides
        // them all.
        story.panel_story = Make("Story Panel");
        story.story_speaker_image = Add<Image>("Speaker Portrait", story.panel_story);
        story.story_speaker = MakeText("Speaker", story.panel_story);
        story.story_text = MakeText("Story Text", story.panel_story);
        story.panel_conversation_choice_buttons = Make("Choices", story.panel_story, false);
        // Each scene builds its own prototype, since Load destroys the previous scene's unkept
        // roots.
        story.button_prototype = ChoiceButtonPrototype();
    }
}
