using UnboundLib;
using UnityEngine;

namespace StinkyCards.Cards
{
    // "Giant Slayer": hits grow with how much more max health the target has than you. The scaling is the DoDamage
    // prefix in HealthHandler.cs; picking the card up attaches a GiantSlayerEffect to the player.
    public class GiantSlayer : StinkyCard
    {
        protected override string GetTitle()
        {
            return "Giant Slayer";
        }

        protected override string GetDescription()
        {
            return "The bigger they are, the harder they fall.";
        }

        protected override CardInfo.Rarity GetRarity()
        {
            return CardInfo.Rarity.Common;
        }

        protected override CardThemeColor.CardThemeColorType GetTheme()
        {
            return CardThemeColor.CardThemeColorType.FirepowerYellow;
        }

        protected override CardInfoStat[] GetStats()
        {
            return new[]
            {
                Stat(true, "", "DMG grows with the target's max HP"),
            };
        }

        public override void SetupCard(CardInfo cardInfo, Gun gun, ApplyCardStats cardStats, CharacterStatModifiers statModifiers, Block block)
        {
            // One copy per player, matching the single marker component.
            cardInfo.allowMultiple = false;
        }

        public override void OnAddCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            player.gameObject.GetOrAddComponent<GiantSlayerEffect>();
        }

        public override void OnRemoveCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            var effect = player.GetComponent<GiantSlayerEffect>();
            if (effect != null)
                Destroy(effect);
        }
    }

    // Marks a player holding Giant Slayer.
    public class GiantSlayerEffect : MonoBehaviour
    {
    }
}
