/*
 * Plays the title scene and checks how far the cube has turned after a second, and that the
 * difficulty toggles act as a group.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : Play {
    [Fact]
    public void CubeTurnsAboutUpAndForward() {
        Player.Play("Title");
        Wait(1);
        Quaternion turned = Find<TitleCubeSpin>("Title Cube").transform.rotation;
        // 20 degrees about up and 10 about forward a second: the sines of the half angles.
        double seconds = Time.time * System.Math.PI / 180;
        // Half of 20 degrees a second gives the sine of ten times the time in y, within 0.01.
        Assert.Equal(System.Math.Sin(10 * seconds), turned.y, 0.01);
        Assert.Equal(System.Math.Sin(5 * seconds), turned.z, 0.01);
    }

    [Fact]
    public void ChosenDifficultyIsTheOnlyOneOn() {
        Player.Play("Title");
        Click("Hard");
        Assert.Contains("[ ] Easy\n[ ] Normal\n[x] Hard\n", Screen);
        // Clicking the chosen toggle a second time leaves it on, so a choice cannot be cleared.
        Click("Hard");
        Assert.True(Find<Toggle>("Hard").isOn);
    }
}
