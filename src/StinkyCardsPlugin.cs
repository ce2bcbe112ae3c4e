/*
 * Registers the Stinky Cards mod with BepInEx. It needs Unbound, ModdingUtils and RarityLib to
 * load. Awake applies every Harmony patch in the assembly and registers the extra rarity. Start
 * then registers the handshake and credits, builds the cards, adds the Bomb pick UI and hooks the
 * game-mode events. Game start clears pending one-shots, both pick-end hooks resolve them, and
 * point end and game end clear the turd and slick effects.
 */
using System;
using System.Collections;
using BepInEx;
using StinkyCards.Cards;
using StinkyCards.Effects;
using UnboundLib;
using UnboundLib.Cards;
using UnboundLib.GameModes;

namespace StinkyCards
{
    [BepInDependency("com.willis.rounds.unbound", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("pykess.rounds.plugins.moddingutils", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("root.rarity.lib", BepInDependency.DependencyFlags.HardDependency)]
    [BepInPlugin(ModId, ModName, Version)]
    [BepInProcess("Rounds.exe")]
    public class StinkyCardsPlugin : BaseUnityPlugin
    {
        public const string ModId = "com.ixtaren.rounds.stinkycards";
        public const string ModName = "Stinky Cards";
        public const string ModInitials = "STINKY";
        public const string Version = "1.2.0";

        void Awake()
        {
            // Awake runs before Start, so the patches and the Ultra Rare rarity exist before any
            // card is built.
            new HarmonyLib.Harmony(ModId).PatchAll();
            Effects.Rarities.Register();
        }

        void Start()
        {
            // The handshake is registered under the mod ID with an empty callback.
            Unbound.RegisterHandshake(ModId, () => { });
            Unbound.RegisterCredits(ModName, new[] { "Cards built around effects other mods barely use." }, new string[0], new string[0]);

            // Common
            CustomCard.BuildCard<GhostRounds>();
            CustomCard.BuildCard<Executioner>();
            CustomCard.BuildCard<GiantSlayer>();

            // Uncommon
            CustomCard.BuildCard<Pinball>();
            CustomCard.BuildCard<LeapBlock>();
            CustomCard.BuildCard<Overgrowth>();
            CustomCard.BuildCard<ArmorPiercer>();
            CustomCard.BuildCard<StinkBomb>();
            CustomCard.BuildCard<DutchOven>();
            CustomCard.BuildCard<ShinyTurd>();
            CustomCard.BuildCard<WatchTheWorldBurn>();

            // Rare
            CustomCard.BuildCard<Bomb>();
            CustomCard.BuildCard<Chance>();
            CustomCard.BuildCard<DroppedTheSoap>();
            CustomCard.BuildCard<StickyBandit>();

            // Ultra rare
            CustomCard.BuildCard<TacticalNuke>();

            // The last-pick screen for Bomb
            gameObject.AddComponent<BombPickUI>();

            // TurdNugget and StickySlick are cleared at the end of every point and again when the
            // game ends.
            GameModeManager.AddHook(GameModeHooks.HookPointEnd, ClearBombs);
            GameModeManager.AddHook(GameModeHooks.HookGameEnd, ClearBombs);

            // The one-shot picks, resolved when the pick phase is over.
            GameModeManager.AddHook(GameModeHooks.HookGameStart, OneShots.Clear);
            GameModeManager.AddHook(GameModeHooks.HookPlayerPickEnd, OneShots.Resolve);
            // Resolve is hooked to both pick-end points. The first call empties the queue, so a
            // later call only handles one-shots drawn after it.
            GameModeManager.AddHook(GameModeHooks.HookPickEnd, OneShots.Resolve);
        }

        private static IEnumerator ClearBombs(IGameModeHandler gm)
        {
            TurdNugget.ClearAll();
            StickySlick.ClearAll();
            yield break;
        }
    }
}
