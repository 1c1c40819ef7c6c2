/*
 * Plays the Battle scene, either directly or from the map. Each test sets the dice faces by hand
 * instead of rolling, clicks moves and End Turn, then checks the characters' fields and the listed
 * screen. Find, Click, Wait and Screen come from the Play base class.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : Play {
    /// <summary>
    /// Overwrites the first faces.Length dice of that side, so the test decides which moves can be
    /// played.
    /// </summary>
    static BattleCharacter Roll(string side, params int[] faces) {
        BattleCharacter character = Find<BattleCharacter>(side);
        for (int i = 0; i < faces.Length; i++) {
            character.dice[i].n = faces[i];
        }
        return character;
    }

    [Fact]
    public void AMoveSpendsAnUnspentDieOfItsNumberTwoDiceARound() {
        Player.Play("Battle");
        BattleCharacter hero = Roll("Hero", 1, 2, 4);
        // Faces 1, 2, 4: Frost Bolt, third in the list, finds no die showing 3, so nothing is
        // spent. Fireball, first, then takes the 1 and Ward, second, the 2.
        Click("BattleMove Toggle: Frost Bolt");
        Assert.Equal(0, hero.number_of_dice_spent);
        Click("BattleMove Toggle: Fireball");
        Assert.True(hero.dice[0].spent);
        Assert.Equal(2, hero.swords);
        Assert.Contains("[x] Die Toggle: 1", Screen);
        Assert.Contains("[BattleMove Toggle: Fireball] (disabled)\nLabel: Fireball: 2 swords\nSpent: marker", Screen);
        Click("BattleMove Toggle: Ward");
        // Lightning, fourth, would take the 4, but two dice are already spent this round.
        Click("BattleMove Toggle: Lightning");
        Assert.Equal(2, hero.number_of_dice_spent);
        Assert.False(hero.dice[2].spent);
        Assert.Equal(2, hero.swords);
        Assert.Equal(3, hero.shields);
        Assert.Contains("Hero Dice Header: Dice: 2/2 Spent", Screen);
        Assert.Contains("Hero Swords And Shields: Swords: 2\nShields: 3", Screen);
    }

    [Fact]
    public void TheFoePlaysThenSwordsBeyondShieldsBreakAMoveAndANewRoundStarts() {
        Player.Play("Battle");
        BattleCharacter hero = Roll("Hero", 1, 2, 6);
        BattleCharacter foe = Roll("Foe", 1, 2, 6);
        Click("BattleMove Toggle: Fireball");
        Click("BattleMove Toggle: Ward");
        Click("End Turn");
        Assert.DoesNotContain("[End Turn]", Screen);
        // Five seconds is fifty frames at the fixed 0.1 second step.
        Wait(5);
        Assert.Equal(2, foe.number_of_dice_spent);
        // The hero's 2 swords beyond the foe's 0 shields hurt the foe. The foe's 3 swords against
        // the hero's 3 shields do not get through.
        Assert.Contains("Results Text: Hero: 2 swords, 3 shields.\nFoe: 3 swords, 0 shields.\nFoe is hurt!\n\n---", Screen);
        Assert.Equal(1, hero.move_list.Count(m => m.broken));
        Assert.Equal(3, foe.move_list.Count(m => m.broken));
        Wait(3);
        Assert.Contains("Round Counter: ~Round 2~", Screen);
        Assert.Contains("[End Turn]", Screen);
        Assert.DoesNotContain("Results Text", Screen);
        Assert.Equal(0, hero.swords + hero.shields + hero.number_of_dice_spent);
        Assert.All(hero.dice.Concat(foe.dice), die => Assert.False(die.spent));
    }

    [Fact]
    public void TheBattleFromTheMapEndsWhenASideHasNoUnbrokenMove() {
        ToMap();
        Click("Test Battle");
        foreach (BattleMove move in Find<BattleCharacter>("Hero").move_list.Skip(1)) {
            move.broken = true;
        }
        // Only Fireball is left unbroken and the hero plays nothing, so the foe's turn can take
        // the last move.
        Roll("Foe", 1, 6, 6);
        Click("End Turn");
        Wait(8);
        // Find sees only live objects, so null means the battle scene's objects are gone.
        Assert.Null(GameObject.Find("Battle Manager"));
        Assert.Contains("[Market]\nEnd Of Turn Text: Press Space to end the turn.\n---", Screen);
    }
}
