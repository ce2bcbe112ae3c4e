using UnboundLib;
using UnityEngine;

namespace StinkyCards.Cards
{
    // "Executioner": a hit that leaves its target under 25% health finishes it off. The kill itself is the DoDamage
    // prefix in HealthHandler.cs; picking the card up attaches an ExecutionerEffect to the player.
    public class Executioner : StinkyCard
    {
        public const float Threshold = 0.25f;

        protected override string GetTitle()
        {
            return "Executioner";
        }

        protected override string GetDescription()
        {
            return "Your hits finish off anyone they leave under 25% health.";
        }

        protected override CardInfo.Rarity GetRarity()
        {
            return CardInfo.Rarity.Common;
        }

        protected override CardThemeColor.CardThemeColorType GetTheme()
        {
            return CardThemeColor.CardThemeColorType.EvilPurple;
        }

        protected override CardInfoStat[] GetStats()
        {
            return new[]
            {
                Stat(true, "", "Hits kill targets left under 25% HP"),
            };
        }

        public override void SetupCard(CardInfo cardInfo, Gun gun, ApplyCardStats cardStats, CharacterStatModifiers statModifiers, Block block)
        {
            // One copy per player, matching the single marker component.
            cardInfo.allowMultiple = false;
        }

        public override void OnAddCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            player.gameObject.GetOrAddComponent<ExecutionerEffect>();
        }

        public override void OnRemoveCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            var effect = player.GetComponent<ExecutionerEffect>();
            if (effect != null)
                Destroy(effect);
        }
    }

    // Marks a player holding Executioner.
    public class ExecutionerEffect : MonoBehaviour
    {
    }
}
