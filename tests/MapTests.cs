/*
 * Drives the map cycle through its buttons and the space key, checking the timer, the wizard's
 * stats, the game state and the scenes played. The last test checks scene requirements directly by
 * handing StoryBook one-scene chapters.
 */
using System.Xml;
using UnityEngine;
using Xunit;

public class MapTests : Play {
    [Fact]
    public void TitleStartReachesTheMap() {
        Player.Play("Title");
        Click("Start");
        Assert.NotNull(GameObject.Find("Main Loop"));
        // Find sees only live objects, so the missing Title Cube shows that Start loaded another
        // scene.
        Assert.Null(GameObject.Find("Title Cube"));
    }

    [Fact]
    public void WorkAndStudyRaiseAStatAdvanceTheMonthAndEndTheTurn() {
        ToMap();
        Click("Work");
        // Wait(0.1f) is one frame: 0.1 over the 0.1 second step rounds to 1.
        Wait(0.1f);
        Assert.Contains("Timer: Year 1, Month 2\nWizard Stats: Magic Skill: 0\nWealth: 1\n", Screen);
        Assert.Contains("End Of Turn Text: Press Space to end the turn.", Screen);
        // Space ends the turn: the End Of Turn text goes and the state returns to PLAYER_CHOICE.
        Key(KeyCode.Space);
        Wait(0.1f);
        Assert.DoesNotContain("End Of Turn Text", Screen);
        Assert.Equal(MainLoop.GAME_STATE.PLAYER_CHOICE, Find<MainLoop>("Main Loop").game_state);
        Click("Study");
        Wait(0.1f);
        Assert.Contains("Timer: Year 1, Month 3\nWizard Stats: Magic Skill: 1\nWealth: 1\n", Screen);
        Assert.Contains("End Of Turn Text", Screen);
        Key(KeyCode.Space);
        Wait(0.1f);
        // Month 12 is the year's last, so the next action wraps the timer to Year 2, Month 1.
        Find<MainLoop>("Main Loop").month = 12;
        Click("Work");
        Assert.Contains("Timer: Year 2, Month 1\n", Screen);
    }

    [Fact]
    public void TurnStartPlaysTheFirstEligibleGlobalSceneThenThePlayerChooses() {
        // Played directly, so the first turn's global scene runs. Equal on the whole screen means
        // none of the map UI is listed while it does.
        Player.Play("Map Cycle");
        Wait(0.3f);
        // The Speaker line shows Old Master, while the portrait sprite is named old master.
        Assert.Equal("Background: tower\nCharacter Left: old master\nSpeaker Portrait: old master\n"
            + "Speaker: Old Master\nStory Text: Welcome to the tower, apprentice.\n---", Screen);
        Key(KeyCode.Space);
        Click("Button: Teach me");
        Wait(0.2f);
        Assert.Contains("Story Text: Good. Your skill grows.", Screen);
        Assert.Equal(1, Find<Wizard>("Wizard").skill);
        Key(KeyCode.Space);
        Assert.Contains("[Work]", Screen);
        Assert.Equal(MainLoop.GAME_STATE.PLAYER_CHOICE, Find<MainLoop>("Main Loop").game_state);
    }

    [Fact]
    public void PlacePlaysASceneOfItsLocationThenTheTurnEnds() {
        ToMap();
        Click("Market");
        Assert.Equal("market", Find<StoryBook>("Story Book").current_scene.SelectSingleNode("location").InnerText);
        Assert.Contains("Speaker: Merchant\nStory Text: Spare a hand at my stall?", Screen);
        Key(KeyCode.Space);
        Click("Button: Help");
        Wait(0.2f);
        Assert.Contains("Story Text: Thank you! Here is a coin.", Screen);
        Assert.Equal(1, Find<Wizard>("Wizard").wealth);
        Key(KeyCode.Space);
        Wait(0.1f);
        // After Help the merchant's scene plays again; choosing Walk on is what ends the turn.
        Assert.Contains("Story Text: Spare a hand at my stall?", Screen);
        Key(KeyCode.Space);
        Click("Button: Walk on");
        Wait(0.2f);
        Assert.Contains("[Market]\nEnd Of Turn Text", Screen);
    }

    [Fact]
    public void SceneRequirementRules() {
        ToMap();
        StoryBook book = Find<StoryBook>("Story Book");
        Globals globals = Find<Globals>("Story Book");
        // Each call swaps the global chapter for one scene with a single requirement and returns
        // whether PickSceneFromGlobals picked it.
        bool Picks(string vartype, string varname, string min = "") {
            var chapter = new XmlDocument();
            chapter.LoadXml("<scenes><scene id='s'><requirements><r><vartype>" + vartype + "</vartype><varname>"
                + varname + "</varname>" + min + "</r></requirements><pages><page/></pages></scene></scenes>");
            book.chapters["global"] = chapter;
            return book.PickSceneFromGlobals();
        }
        // scene_used needs the entry to be present and true; scene_unused passes on a false entry.
        Assert.False(Picks("scene_used", "x"));
        globals.scenes_used["x"] = false;
        Assert.False(Picks("scene_used", "x"));
        Assert.True(Picks("scene_unused", "x"));
        globals.scenes_used["x"] = true;
        Assert.True(Picks("scene_used", "x"));
        Assert.False(Picks("scene_unused", "x"));

        // A bool needs its entry to be present and true.
        Assert.False(Picks("bool", "b"));
        globals.bools["b"] = false;
        Assert.False(Picks("bool", "b"));
        globals.bools["b"] = true;
        Assert.True(Picks("bool", "b"));

        Find<Wizard>("Wizard").skill = 1;
        // min is inclusive: skill 1 fails min 2 and skill 2 passes it. With no min, skill 1
        // passes.
        Assert.False(Picks("stat", "skill", "<min>2</min>"));
        Assert.True(Picks("stat", "skill"));
        Find<Wizard>("Wizard").skill = 2;
        Assert.True(Picks("stat", "skill", "<min>2</min>"));
    }
}
