/*
 * Exercises five cards through the shared Game harness: Boot spawns players, Play runs scripted
 * commands, and P and All read back state for assertions. Each test picks a card, checks its
 * effect with worked health, scale or cooldown numbers, then often adds a copy, revives or removes
 * cards to show how the effect stacks, resets or goes away.
 */
using System.Linq;
using StinkyCards.Cards;
using StinkyCards.Effects;
using UnboundLib;
using UnityEngine;
using Xunit;
using static Game;

public class CardTests
{
    [Fact]
    public void ArmorPiercersFirstShotAfterPickReloadOrReviveIsUnblockableAndHarder()
    {
        Boot();
        // With 1000 health, a 50-damage shot and a 75-damage empowered shot are easy to tell
        // apart.
        P(1).data.maxHealth = P(1).data.health = 1000f;
        Play("give 0 Armor Piercer", "block 1", "shoot 0 1", "shoot 0 1");
        // Across the block and two shots only 75 lands, so the first shot pierced the block for
        // 1.5 times normal damage.
        Assert.Equal(925f, P(1).data.health);

        Play("wait 1", "shoot 0 1", "reload 0", "shoot 0 1");
        // A normal 50 shot, then a reload re-arms the bonus for another 75, giving 925 - 125 =
        // 800.
        Assert.Equal(800f, P(1).data.health);

        Play("revive", "shoot 0 1", "give 0 Armor Piercer", "reload 0", "shoot 0 1");
        // Revive resets health to 1000 and re-arms the bonus (75, down to 925). With a second copy
        // the empowered shot deals 100.
        Assert.Equal(825f, P(1).data.health);

        P(0).data.weaponHandler.gun.numberOfProjectiles = 2;
        Play("reload 0", "shoot 0 1");
        // Both projectiles of the empowered volley deal 100, so 825 - 200 = 625.
        Assert.Equal(625f, P(1).data.health);

        RemoveCards(0);
        Play("reload 0", "wait 4", "block 1", "shoot 0 1");
        // Without the card the blocked shot deals nothing.
        Assert.Equal(625f, P(1).data.health);
    }

    [Fact]
    public void StinkBombsCloudHurtsEnemiesInRangeAndGrowsPerCopy()
    {
        Boot(4);
        // Putting P(2) on P(0)'s team shows that allies inside the cloud are spared.
        P(2).teamID = 0;
        Play("give 0 Stink Bomb", "move 1 2 0", "move 2 1 0", "block 0");
        var cloud = Assert.Single(All<Explosion>());
        Assert.Equal((1.5f, 4f), (cloud.transform.lossyScale.x, cloud.damage));
        Assert.Equal(new Color(0.62f, 0.60f, 0.12f), cloud.GetComponentInChildren<ParticleSystem>().main.startColor.colorMin);
        // Only the enemy P(1) loses the cloud's 4 damage.
        Assert.Equal(new[] { 100f, 96f, 100f, 100f }, PlayerManager.instance.players.Select(p => p.data.health));
        Assert.Equal(4.5f, P(0).data.block.cooldown);

        // Later there are exactly two clouds, so an echo-triggered block spawns no cloud.
        P(0).data.block.BlockAction(BlockTrigger.BlockTriggerType.Echo);
        Play("give 0 Stink Bomb", "wait 5", "block 0");
        var second = All<Explosion>().Last();
        Assert.Equal(2, All<Explosion>().Length);
        // A second copy doubles the scale, adds 2 damage and adds 0.5 s of block cooldown.
        Assert.Equal((3f, 6f), (second.transform.lossyScale.x, second.damage));
        Assert.Equal(5f, P(0).data.block.cooldown);
    }

    [Fact]
    public void DutchOvensFogSlowsWithoutHurting()
    {
        Boot();
        Play("give 0 Dutch Oven", "move 1 2 0", "block 0");
        var fog = Assert.Single(All<Explosion>());
        Assert.Equal((2f, 0f, 0.6f), (fog.transform.lossyScale.x, fog.damage, fog.slow));
        Assert.True(P(1).data.stats.slow > 0.5f);
        Assert.Equal(100f, P(1).data.health);
        Assert.All(fog.GetComponentsInChildren<ParticleSystem>(), ps => Assert.Equal((1.4f, 0.5f), (ps.main.startSizeMultiplier, ps.main.startSpeedMultiplier)));
        Assert.Equal(4.5f, P(0).data.block.cooldown);

        Play("give 0 Dutch Oven", "wait 5", "block 0");
        Assert.Equal(4f, All<Explosion>().Last().transform.lossyScale.x);
    }

    [Fact]
    public void WatchTheWorldBurnIsInvincibleUntilOneRivalIsLeft()
    {
        Boot(3);
        Play("give 0 Watch the World Burn", "wait 1", "shoot 1 0");
        // Both death paths are called directly to show that neither kills the holder while two
        // rivals live.
        P(0).data.healthHandler.InvokeMethod("RPCA_Die", Vector2.down);
        P(0).data.healthHandler.InvokeMethod("RPCA_Die_Phoenix", Vector2.down);
        Assert.Equal(100f, P(0).data.health);
        Assert.False(P(0).data.dead);
        var halo = P(0).GetComponentInChildren<SpriteRenderer>();
        Assert.True(halo.enabled);
        var pixels = halo.sprite.texture.GetPixels32();
        // The texture is read as 128 wide. Its centre pixel is transparent while one further along
        // the same row is opaque, so the halo is a ring.
        Assert.Equal((0, 255), (pixels[64 * 128 + 64].a, pixels[64 * 128 + 119].a));

        // One rival dying leaves a single rival, which ends the invincibility and kills the holder
        // within 0.1 s.
        P(2).data.healthHandler.InvokeMethod("RPCA_Die", Vector2.down);
        Play("wait 0.1");
        Assert.True(P(0).data.dead);
        Assert.False(P(0).GetComponentInChildren<SpriteRenderer>().enabled);

        Play("revive", "wait 1", "shoot 1 0");
        Assert.Equal(100f, P(0).data.health);
        Assert.True(P(0).GetComponentInChildren<SpriteRenderer>().enabled);

        RemoveCards(0);
        Assert.Null(P(0).GetComponentInChildren<SpriteRenderer>());
        Play("shoot 1 0");
        Assert.Equal(50f, P(0).data.health);
    }

    [Fact]
    public void TheSoapHealsHitsFromBehindAndDoublesHitsFromTheFront()
    {
        Boot();
        P(1).data.maxHealth = P(1).data.health = 300f;
        Play("give 1 I Dropped the Soap...On Purpose", "shoot 0 1");
        // A hit from behind heals instead of hurting, and health stays capped at max.
        Assert.Equal(300f, P(1).data.health);
        P(1).data.health = 100f;
        Play("shoot 0 1");
        // From behind, a 50 shot heals 50.
        Assert.Equal(150f, P(1).data.health);

        Play("aim 1 -1 0", "shoot 0 1");
        // After P(1) turns to face the shooter, the 50 shot doubles to 100: 150 - 100 = 50.
        Assert.Equal(50f, P(1).data.health);

        Play("revive", "move 0 10 10", "shoot 0 1", "block 1", "shoot 0 1");
        // Across the two shots from the new position only 50 lands.
        Assert.Equal(250f, P(1).data.health);
    }
}
