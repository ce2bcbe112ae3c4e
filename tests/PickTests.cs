/*
 * Drives scripted games through Game's Boot and Play to check three pick-phase cards: Bomb's paged
 * screen of the holder's own cards, Chance's hand swap, and Tactical Nuke's redeal. Each test
 * boots a fresh game and gives cards with console-style commands. It then fires pickend and reads
 * the pick screen through Screen and the hands through Hand.
 */
using System.Linq;
using StinkyCards.Cards;
using UnboundLib;
using UnityEngine;
using Xunit;
using static Game;

public class PickTests
{
    /// <summary>
    /// Returns the names of the cards now spawned on the pick screen, in spawn order, so a page can
    /// be compared with a slice of the given list.
    /// </summary>
    private static string[] Screen() => CardChoice.instance.spawnedCards.Select(c => c.GetComponent<CardInfo>().cardName).ToArray();

    [Fact]
    public void BombPagesThroughTheHoldersOtherCardsAndDestroysTheChosenOne()
    {
        Boot();
        // Seven cards means the Bomb screen needs two pages: five cards on the first and two on
        // the second.
        var others = new[] { "Ghost Rounds", "Executioner", "Giant Slayer", "Pinball", "Leap Block", "Overgrowth", "Stink Bomb" };
        // Player 1 also holds a Bomb, and the checks after the choice expect that hand to end
        // empty.
        Play(others.Select(c => "give 0 " + c).Append("give 0 Bomb").Append("give 1 Bomb").Append("pickend").ToArray());
        Assert.Equal(others.Take(5), Screen());
        Assert.True(Cursor.visible);
        Assert.Contains(GUI.Drawn, d => d.Contains("\"BOMB: PICK ONE OF YOUR CARDS TO DESTROY\""));

        Play("key R", "wait 1");
        Assert.Equal(others.Skip(5), Screen());
        // R and a block both page forward, wrapping from the last page back to the first, and the
        // block must not set off an explosion while the screen is open.
        Play("block 0", "wait 1");
        Assert.Equal(others.Take(5), Screen());
        Assert.Empty(All<Explosion>());
        // A click at this screen point also pages forward.
        Play("click 960 140", "wait 1");
        Assert.Equal(others.Skip(5), Screen());

        // Index 1 of the second page is Stink Bomb, so player 0 keeps the first six cards, loses
        // the spent Bomb, and drops its StinkBombEffect.
        Play("choose 1");
        Assert.Equal(others.Take(6), Hand(0));
        Assert.Empty(Hand(1));
        Assert.Null(P(0).GetComponent<StinkBombEffect>());
        Assert.False(Cursor.visible);

        // A normal pick started afterwards must deal ordinary cards, and the one chosen lands in
        // player 1's hand.
        Unbound.Instance.StartCoroutine(CardChoice.instance.DoPick(1, 1, PickerType.Player));
        Play("wait 1");
        string dealt = Screen()[0];
        Play("choose 0");
        Assert.Equal(new[] { dealt }, Hand(1));
    }

    [Fact]
    public void ChanceSwapsTheHandWithAnotherTeamsPlayer()
    {
        Boot();
        Play("give 0 Ghost Rounds", "give 0 Chance", "give 1 Pinball", "give 1 Overgrowth", "pickend");
        // Player 0's Chance trades hands with the player on the other team, and Chance itself is
        // spent.
        Assert.Equal("CHANCE! HANDS SWAPPED", UIHandler.instance.joinGameText);
        Assert.Equal(new[] { "Pinball", "Overgrowth" }, Hand(0));
        Assert.Equal(new[] { "Ghost Rounds" }, Hand(1));
        // Stats follow the swapped cards, so player 0 now carries the reflects from Pinball.
        Assert.Equal(3, P(0).data.weaponHandler.gun.reflects);

        Boot();
        // With both players on team 0 there is no one to swap with, so the hands stay put, but
        // Chance is still spent.
        P(1).teamID = 0;
        Play("give 0 Ghost Rounds", "give 0 Chance", "give 1 Pinball", "pickend");
        Assert.Equal(new[] { "Ghost Rounds" }, Hand(0));
        Assert.Equal(new[] { "Pinball" }, Hand(1));
    }

    [Fact]
    public void TacticalNukeDealsEveryCardBackKeepingHandSizesAndOneCopyCards()
    {
        // Six seeds vary the shuffle, and each one must keep the hand sizes, deal back exactly the
        // held cards and never give one player two copies of a card.
        for (int seed = 0; seed < 6; seed++)
        {
            Boot();
            Play("give 0 Tactical Nuke", "give 0 Executioner", "give 0 Giant Slayer", "give 1 Executioner", "give 1 Giant Slayer");
            // The seed is set after the gives, so only the pickend shuffle depends on it.
            Random.InitState(seed);
            Play("pickend");
            Assert.Equal("TACTICAL NUKE! CARDS SCRAMBLED", UIHandler.instance.joinGameText);
            // The Nuke is spent, so player 0 goes from three cards to two while player 1 keeps
            // two.
            Assert.Equal((2, 2), (Hand(0).Length, Hand(1).Length));
            Assert.Equal(new[] { "Executioner", "Executioner", "Giant Slayer", "Giant Slayer" }, Hand(0).Concat(Hand(1)).OrderBy(c => c));
            Assert.All(new[] { Hand(0), Hand(1) }, hand => Assert.Equal(hand.Length, hand.Distinct().Count()));
        }
    }
}
