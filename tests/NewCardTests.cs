/*
 * Tests six more cards with the same Game harness, asserting the exact gun stats, health,
 * velocity, slow and spawned objects that each card causes. Several tests add a second copy to
 * show how effects stack, call RemoveCards to show the effect is gone, or fire the PointEnd hook
 * to show that spawned objects are cleared.
 */
using StinkyCards.Cards;
using StinkyCards.Effects;
using UnityEngine;
using Xunit;
using static Game;

public class NewCardTests
{
    [Fact]
    public void GhostRoundsLetsThePickersBulletsThroughWalls()
    {
        Boot();
        Play("give 0 Ghost Rounds");
        Assert.True(P(0).data.weaponHandler.gun.ignoreWalls);
        // Only the picker's gun changes.
        Assert.False(P(1).data.weaponHandler.gun.ignoreWalls);
    }

    [Fact]
    public void ExecutionerFinishesOffHitsThatLeaveUnderAQuarter()
    {
        Boot();
        Play("give 0 Executioner", "shoot 0 1");
        // The hit leaves 50, which is not below a quarter of 100, so P(1) survives.
        Assert.Equal(50f, P(1).data.health);

        P(1).data.health = 70f;
        Play("shoot 0 1");
        // 70 - 50 = 20 is below 25, so the hit kills.
        Assert.True(P(1).data.dead);

        RemoveCards(0);
        Assert.Null(P(0).GetComponent<ExecutionerEffect>());
        Play("revive");
        P(1).data.health = 70f;
        Play("shoot 0 1");
        // Without the card, the same hit leaves P(1) alive at 20.
        Assert.Equal(20f, P(1).data.health);
    }

    [Fact]
    public void GiantSlayerScalesHitsByALargerTargetsMaxHealthOnly()
    {
        Boot(3);
        P(1).data.maxHealth = P(1).data.health = 200f;
        P(2).data.maxHealth = P(2).data.health = 80f;
        Play("give 0 Giant Slayer", "shoot 0 1", "shoot 0 2");
        Assert.Equal(100f, P(1).data.health);
        // A 200-max target takes twice the usual 50, while an 80-max target still takes the full
        // 50 rather than a scaled-down amount.
        Assert.Equal(30f, P(2).data.health);

        RemoveCards(0);
        Play("shoot 0 1");
        Assert.Equal(50f, P(1).data.health);
    }

    [Fact]
    public void PinballAddsBouncesAndMultipliesTheirSpeed()
    {
        Boot();
        Play("give 0 Pinball", "give 0 Pinball");
        // Two copies give 6 bounces and a speed multiplier of 1.25 × 1.25.
        Assert.Equal(6, P(0).data.weaponHandler.gun.reflects);
        Assert.Equal(1.5625f, P(0).data.weaponHandler.gun.speedMOnBounce, 4);
    }

    [Fact]
    public void LeapBlockPushesUpwardHarderPerCopy()
    {
        Boot();
        Play("give 0 Leap Block", "block 0");
        Assert.Equal(new Vector2(0f, 30f), P(0).data.playerVel.velocity);

        Play("give 0 Leap Block", "wait 5", "block 0");
        // Two copies give 90, not twice 30.
        Assert.Equal(new Vector2(0f, 90f), P(0).data.playerVel.velocity);

        RemoveCards(0);
        Play("wait 5", "block 0");
        // After removal, blocking leaves the velocity from before unchanged.
        Assert.Equal(new Vector2(0f, 90f), P(0).data.playerVel.velocity);
    }

    [Fact]
    public void OvergrowthHealsOverTime()
    {
        Boot();
        Play("give 0 Overgrowth");
        P(0).data.health = 50f;
        Play("wait 2");
        // This is about 5 health per second, checked to whole units.
        Assert.Equal(60f, P(0).data.health, 0);
    }

    [Fact]
    public void StickyBanditsSlickSlowsEnemiesInItUntilThePointEnds()
    {
        Boot(3);
        Play("give 0 Sticky Bandit", "move 1 2 0", "move 2 4 0", "block 0", "wait 0.1");
        var slick = Assert.Single(All<StickySlick>());
        // The slick sits at the origin, where the blocker stands.
        Assert.Equal(Vector2.zero, (Vector2) slick.transform.position);
        Assert.True(P(1).data.stats.slow > 0.4f);
        Assert.Equal(0f, P(2).data.stats.slow);
        // P(1) at x = 2 is slowed, but P(2) at x = 4 and the owner are not.
        Assert.Equal(0f, P(0).data.stats.slow);
        Assert.Equal(4.5f, P(0).data.block.cooldown);

        Play("give 0 Sticky Bandit", "wait 5", "block 0", "wait 0.1");
        Assert.Equal(2, All<StickySlick>().Length);
        // The larger second slick now reaches P(2) at x = 4.
        Assert.True(P(2).data.stats.slow > 0.4f);

        Play("hook PointEnd");
        Assert.Empty(All<StickySlick>());
    }

    [Fact]
    public void ShinyTurdsNuggetBlowsUpAfterThreeSecondsUnlessThePointEnds()
    {
        Boot(3);
        Play("give 0 Shiny Turd", "move 1 5 0", "move 2 50 0", "block 0", "wait 2.9");
        Assert.Single(All<TurdNugget>());
        // At 2.9 s the nugget has not yet blown up.
        Assert.Empty(All<Explosion>());

        Play("wait 0.2");
        Assert.Empty(All<TurdNugget>());
        Assert.Equal(10.5f, Assert.Single(All<Explosion>()).transform.lossyScale.x, 3);
        // The blast hurts the owner and P(1) at x = 5 by 30 each. P(2) at x = 50 is untouched.
        Assert.Equal(new[] { 70f, 70f, 100f }, new[] { P(0).data.health, P(1).data.health, P(2).data.health });

        Play("give 0 Shiny Turd", "wait 6", "block 0", "wait 3.1");
        // A second copy grows the blast from 10.5 to 13.5.
        Assert.Contains(All<Explosion>(), e => System.Math.Abs(e.transform.lossyScale.x - 13.5f) < 0.001f);

        Play("wait 7", "block 0", "hook PointEnd", "wait 4");
        // Ending the point removes the pending nugget before it explodes, so the count stays at
        // two.
        Assert.Equal(2, All<Explosion>().Length);
    }
}
