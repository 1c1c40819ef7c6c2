/*
 * Drives the story scene with Space presses and one choice click, checking the text shown at each
 * step and the wizard's skill.
 */
using UnityEngine;
using Xunit;

public class StorySceneTests : Play {
    [Fact]
    public void TheLineListPlaysSpeechChoicesLabelsJumpsAndSkillThenOpensTheMap() {
        Player.Play("Story Scene");
        Assert.Equal("Speaker Portrait: Mentor\nSpeaker: Mentor\nStory Text: Shall we practise?\n---", Screen);
        Key(KeyCode.Space);
        Click("Button: Practise");
        Wait(0.3f);
        Assert.Contains("Story Text: Well done.", Screen);
        // Choosing Practise has set the wizard's skill to 1 before the following line is shown.
        Assert.Equal(1, Find<Wizard>("Wizard").skill);
        Key(KeyCode.Space);
        Wait(0.3f);
        Assert.Contains("Story Text: Off to the map with you.", Screen);
        Key(KeyCode.Space);
        // After the last line, the story scene object is gone and the main loop exists, while the
        // skill is still 1.
        Assert.Null(GameObject.Find("Story Scene"));
        Assert.NotNull(GameObject.Find("Main Loop"));
        Assert.Equal(1, Find<Wizard>("Wizard").skill);
    }
}
