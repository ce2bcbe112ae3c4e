using StinkyCards.Effects;
using UnityEngine;

namespace StinkyCards.Cards
{
    // "Sticky Bandit": blocking leaves a sticky slick behind that slows enemies who step in it.
    public class StickyBandit : StinkyCard
    {
        protected override string GetTitle()
        {
            return "Sticky Bandit";
        }

        protected override string GetDescription()
        {
            return "Blocking leaves a sticky slick behind. Enemies who step in it get stuck.";
        }

        protected override CardInfo.Rarity GetRarity()
        {
            return CardInfo.Rarity.Rare;
        }

        protected override CardThemeColor.CardThemeColorType GetTheme()
        {
            return CardThemeColor.CardThemeColorType.EvilPurple;
        }

        protected override CardInfoStat[] GetStats()
        {
            return new[]
            {
                Stat(true, "", "Block leaves a sticky slick"),
                Stat(true, "", "Enemies in it are slowed"),
                Stat(false, "+0.5s", "Block cooldown"),
            };
        }

        public override void SetupCard(CardInfo cardInfo, Gun gun, ApplyCardStats cardStats, CharacterStatModifiers statModifiers, Block block)
        {
            // Adds 0.5 s to block cooldown per card, matching the "+0.5s" stat.
            block.cdAdd = 0.5f;
        }

        public override void OnAddCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            BlockTriggerEffect.AddStack<StickyBanditEffect>(player);
        }

        public override void OnRemoveCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            BlockTriggerEffect.RemoveStack<StickyBanditEffect>(player);
        }
    }

    public class StickyBanditEffect : BlockTriggerEffect
    {
        public const float Radius = 3f;
        public const float RadiusPerExtraStack = 1.5f;

        protected override void OnBlock()
        {
            // Like Shiny Turd's nugget, the slick is a standalone object that stays where it was dropped.
            var slick = new GameObject("StinkyCards_StickySlick").AddComponent<StickySlick>();
            slick.transform.position = transform.position;
            slick.Owner = player;
            // Radius is 3 + 1.5 × (stacks−1): 3 with one copy, 4.5 with two.
            slick.Radius = Radius + RadiusPerExtraStack * (Stacks - 1);
        }
    }
}
