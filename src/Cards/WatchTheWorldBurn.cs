/*
 * Defines a single-copy card whose behaviour is carried by a WorldBurnEffect on the holding
 * player. Picking the card up attaches the effect. Removing it destroys the effect, whose
 * OnDestroy drops the revive subscription and the halo object.
 */
using StinkyCards.Effects;
using UnboundLib;
using UnityEngine;

namespace StinkyCards.Cards
{
    // "Watch the World Burn": invincible while two or more rivals are alive; you drop dead the moment only
    // one rival is left standing, so you can never win a round. The behaviour lives in WorldBurnEffect.
    public class WatchTheWorldBurn : StinkyCard
    {
        protected override string GetTitle()
        {
            return "Watch the World Burn";
        }

        protected override string GetDescription()
        {
            return "You can't win, but you get to choose who loses. You drop dead once only one rival is left standing.";
        }

        protected override CardInfo.Rarity GetRarity()
        {
            return Rarities.Legendary;
        }

        protected override CardThemeColor.CardThemeColorType GetTheme()
        {
            return CardThemeColor.CardThemeColorType.DestructiveRed;
        }

        protected override CardInfoStat[] GetStats()
        {
            return new[]
            {
                Stat(true, "", "Invincible while 2+ rivals live"),
                Stat(false, "", "You can never win a round"),
            };
        }

        public override void SetupCard(CardInfo cardInfo, Gun gun, ApplyCardStats cardStats, CharacterStatModifiers statModifiers, Block block)
        {
            // One copy per player, matching the single WorldBurnEffect component, which keeps no
            // stack count.
            cardInfo.allowMultiple = false;
        }

        public override void OnAddCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            // GetOrAddComponent keeps a repeat add from creating a duplicate; WorldBurnEffect's
            // Start then subscribes to revive and builds the halo.
            player.gameObject.GetOrAddComponent<WorldBurnEffect>();
        }

        public override void OnRemoveCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            var effect = player.GetComponent<WorldBurnEffect>();
            // The null check covers a player without the effect; destroying it ends the burn-out
            // checks that run in its Update.
            if (effect != null)
                Destroy(effect);
        }
    }
}
