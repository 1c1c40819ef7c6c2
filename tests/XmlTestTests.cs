/*
 * Reaches the map through the base class's opening steps, opens the text loading test with X,
 * checks its three texts, then closes it with X.
 */
using UnityEngine;
using Xunit;

public class XmlTestTests : Play {
    [Fact]
    public void XOnTheMapShowsTheDemoTextsAndXAgainGoesBack() {
        ToMap();
        Key(KeyCode.X);
        Wait(0.1f);
        // "[Work]" leaves the screen while the test is open and comes back once it is closed.
        Assert.DoesNotContain("[Work]", Screen);
        Assert.Contains("Demo Resource: <books>", Screen);
        Assert.Contains("Books: ~ Books Parsed From XML: ~\n\n(1) Spells for Beginners: Sparks, lights and small fires.\n\n"
            + "(2) The Frozen Tower: A history of the old master's school.\n\n", Screen);
        Assert.Contains("Demo File: A line of plain text, read from the data folder.", Screen);
        Key(KeyCode.X);
        Assert.Null(GameObject.Find("Text Loading Test"));
        Assert.Contains("[Work]", Screen);
    }
}
