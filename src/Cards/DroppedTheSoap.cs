/*
 * Defines a single-copy card whose only runtime effect is a SoapEffect component on the holding
 * player, attached on pick-up and destroyed on removal.
 */
using StinkyCards.Effects;
using UnboundLib;
using UnityEngine;

namespace StinkyCards.Cards
{
    // "I Dropped the Soap...On Purpose": hits from behind heal you, hits from the front hurt more.
    // Picking it up attaches a SoapEffect to the player.
    public class DroppedTheSoap : StinkyCard
    {
        public const float FrontDamageMultiplier = 2f;
        public const float SideThreshold = 0.3f;

        protected override string GetTitle()
        {
            return "I Dropped the Soap...On Purpose";
        }

        protected override string GetDescription()
        {
            return "Face your enemies and you'll regret it. Turn around and enjoy it.";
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
                Stat(true, "", "Hits from behind heal you"),
                Stat(false, "+100%", "DMG taken from the front"),
            };
        }

        public override void SetupCard(CardInfo cardInfo, Gun gun, ApplyCardStats cardStats, CharacterStatModifiers statModifiers, Block block)
        {
            // One copy per player, which matches the single, uncounted SoapEffect that OnAddCard
            // attaches.
            cardInfo.allowMultiple = false;
        }

        public override void OnAddCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            // GetOrAddComponent reuses an existing SoapEffect instead of adding a second one.
            player.gameObject.GetOrAddComponent<SoapEffect>();
        }

        public override void OnRemoveCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            // If the player has no SoapEffect, the null check skips Destroy.
            var effect = player.GetComponent<SoapEffect>();
            if (effect != null)
                Destroy(effect);
        }
    }
}
