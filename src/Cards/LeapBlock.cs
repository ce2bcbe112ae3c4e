/*
 * Pairs a card with an effect that acts when its player blocks. Taking the card adds one stack of
 * LeapBlockEffect through BlockTriggerEffect's helpers, and losing it removes one, so the stack
 * count follows the copies held. OnBlock then turns that count into an upward push on the player's
 * velocity.
 */
using StinkyCards.Effects;
using UnboundLib;
using UnityEngine;

namespace StinkyCards.Cards
{
    // "Leap Block": blocking launches you into the air.
    public class LeapBlock : StinkyCard
    {
        protected override string GetTitle()
        {
            return "Leap Block";
        }

        protected override string GetDescription()
        {
            return "Blocking launches you into the air.";
        }

        protected override CardInfo.Rarity GetRarity()
        {
            return CardInfo.Rarity.Uncommon;
        }

        protected override CardThemeColor.CardThemeColorType GetTheme()
        {
            return CardThemeColor.CardThemeColorType.DefensiveBlue;
        }

        protected override CardInfoStat[] GetStats()
        {
            return new[]
            {
                Stat(true, "", "Block launches you upward"),
            };
        }

        public override void OnAddCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            BlockTriggerEffect.AddStack<LeapBlockEffect>(player);
        }

        public override void OnRemoveCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            // This must mirror OnAddCard, or a removed card would leave its stack behind.
            BlockTriggerEffect.RemoveStack<LeapBlockEffect>(player);
        }
    }

    public class LeapBlockEffect : BlockTriggerEffect
    {
        /// <summary>
        /// Two copies push with Vector2.up * 30 * 2, a force of (0, 60).
        /// </summary>
        public const float LaunchForce = 30f;

        protected override void OnBlock()
        {
            // The push is 30 per copy, upward, through the game's own player velocity.
            player.data.playerVel.InvokeMethod("AddForce", Vector2.up * LaunchForce * Stacks);
        }
    }
}
