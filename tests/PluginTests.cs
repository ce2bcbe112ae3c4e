/*
 * Checks what loading and starting the plugin leave in the game: Harmony patches owned by the mod
 * id, sixteen cards with their rarities and art, handshake and credits entries, one handler per
 * game-mode hook, and a single BombPickUI. The second test drives the GameStart and GameEnd hooks
 * through Play. It checks that a queued pick screen is dropped and that spawned nuggets and slicks
 * are cleared.
 */
using System.Linq;
using HarmonyLib;
using RarityLib.Utils;
using StinkyCards;
using StinkyCards.Effects;
using UnboundLib;
using UnboundLib.GameModes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class PluginTests
{
    [Fact]
    public void LoadingPatchesTheGameAndStartingBuildsTheCards()
    {
        Boot();

        // Each of these game methods must carry a patch whose owners include the plugin's ModId.
        foreach (var method in new[] { AccessTools.Method(typeof(HealthHandler), "DoDamage"), AccessTools.Method(typeof(HealthHandler), "RPCA_Die"),
                     AccessTools.Method(typeof(HealthHandler), "RPCA_Die_Phoenix"), AccessTools.Method(typeof(CardChoice), "ReplaceCards"), AccessTools.Method(typeof(ApplyCardStats), "Pick") })
            Assert.Contains(StinkyCardsPlugin.ModId, Harmony.GetPatchInfo(method).Owners);

        // The plugin's cards are found by their name prefix and keyed by display name, and
        // ToDictionary throws if two share a name.
        var cards = CardChoice.cards.Where(c => c.name.StartsWith("__STINKY__")).ToDictionary(c => c.cardName);
        // Assert.Equal compares the keys in enumeration order, so both the set of cards and their
        // order are checked.
        Assert.Equal(new[] { "Ghost Rounds", "Executioner", "Giant Slayer", "Pinball", "Leap Block", "Overgrowth", "Armor Piercer", "Stink Bomb", "Dutch Oven",
            "Shiny Turd", "Watch the World Burn", "Bomb", "Chance", "I Dropped the Soap...On Purpose", "Sticky Bandit", "Tactical Nuke" }, cards.Keys);
        // Chance and Watch the World Burn use Legendary from RarityLib and Tactical Nuke uses the
        // mod's own ultra-rare rarity, while Ghost Rounds keeps the built-in Common.
        Assert.Equal("Legendary", RarityUtils.GetRarityData(cards["Chance"].rarity).name);
        Assert.Equal("Legendary", RarityUtils.GetRarityData(cards["Watch the World Burn"].rarity).name);
        Assert.Equal(Rarities.UltraRareName, RarityUtils.GetRarityData(cards["Tactical Nuke"].rarity).name);
        Assert.Equal(CardInfo.Rarity.Common, cards["Ghost Rounds"].rarity);
        foreach (var card in cards.Values)
        {
            // Both the art texture and its RectTransform must measure 1100 by 865.
            var texture = card.cardArt.GetComponent<Image>().sprite.texture;
            Assert.Equal((1100, 865), (texture.width, texture.height));
            Assert.Equal(new Vector2(1100f, 865f), ((RectTransform) card.cardArt.transform).sizeDelta);
        }
        // Rebuilding a card's art hands back the one object for its name.
        var getArt = typeof(StinkyCardsPlugin).Assembly.GetType("StinkyCards.Effects.CardArt").GetMethod("Get");
        // Get is reached by reflection on the plugin assembly, and its key is the card name
        // without spaces.
        Assert.Same(cards["Ghost Rounds"].cardArt, getArt.Invoke(null, new object[] { "GhostRounds" }));

        Assert.Contains(StinkyCardsPlugin.ModId, Unbound.Handshakes.Keys);
        Assert.Contains(StinkyCardsPlugin.ModName, Unbound.Credits.Keys);
        // Assert.Single means exactly one handler is registered on each of these hooks.
        foreach (var hook in new[] { GameModeHooks.HookPointEnd, GameModeHooks.HookGameEnd, GameModeHooks.HookGameStart, GameModeHooks.HookPlayerPickEnd, GameModeHooks.HookPickEnd })
            Assert.Single(GameModeManager.Hooks[hook]);
        Assert.Single(All<BombPickUI>());

        // The cards console command prints one line per card, and all sixteen must report art of
        // the expected size.
        Assert.Equal(16, Play("cards").Split('\n').Count(l => l.Contains("| art 1100x865")));
    }

    [Fact]
    public void GameStartDropsQueuedPicksAndGameEndClearsNuggetsAndSlicks()
    {
        Boot();
        // GameStart runs between giving the Bomb and pickend, so no Bomb screen spawns and the
        // Bomb stays unspent in the hand.
        Play("give 0 Bomb", "hook GameStart", "pickend");
        Assert.Equal(new[] { "Bomb" }, Hand(0));
        Assert.Empty(CardChoice.instance.spawnedCards);

        // One block by each holder leaves one nugget and one slick in the scene, and GameEnd must
        // destroy both.
        Play("give 0 Shiny Turd", "give 1 Sticky Bandit", "block 0", "block 1");
        Assert.Single(All<TurdNugget>());
        Assert.Single(All<StickySlick>());
        Play("hook GameEnd");
        Assert.Empty(All<TurdNugget>());
        Assert.Empty(All<StickySlick>());
    }
}
