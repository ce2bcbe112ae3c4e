/*
 * Defines a card that, through a BlockTriggerEffect stack on the player, spawns a recolored
 * vanilla toxic cloud at the player's position on each block. The card also adds half a second to
 * the block cooldown. Extra copies add stacks, which double the cloud's size and raise its damage
 * per tick.
 */
using StinkyCards.Effects;
using UnityEngine;

namespace StinkyCards.Cards
{
    // "Stink Bomb": blocking releases a recolored vanilla toxic cloud at your feet.
    public class StinkBomb : StinkyCard
    {
        protected override string GetTitle()
        {
            return "Stink Bomb";
        }

        protected override string GetDescription()
        {
            return "Blocking releases a cloud of toxic stink around you.";
        }

        protected override CardInfo.Rarity GetRarity()
        {
            return CardInfo.Rarity.Uncommon;
        }

        protected override CardThemeColor.CardThemeColorType GetTheme()
        {
            return CardThemeColor.CardThemeColorType.PoisonGreen;
        }

        protected override CardInfoStat[] GetStats()
        {
            return new[]
            {
                Stat(true, "", "Block releases a toxic cloud"),
                Stat(true, "x2", "Cloud size per extra copy"),
                Stat(false, "+0.5s", "Block cooldown"),
            };
        }

        public override void SetupCard(CardInfo cardInfo, Gun gun, ApplyCardStats cardStats, CharacterStatModifiers statModifiers, Block block)
        {
            // Set once on the card's Block template in SetupCard, not per player.
            block.cdAdd = 0.5f;
        }

        public override void OnAddCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            BlockTriggerEffect.AddStack<StinkBombEffect>(player);
        }

        public override void OnRemoveCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            BlockTriggerEffect.RemoveStack<StinkBombEffect>(player);
        }
    }

    public class StinkBombEffect : BlockTriggerEffect
    {
        private const float Scale = 1.5f;
        private const float DamagePerTick = 4f;
        private const float DamagePerTickPerExtraStack = 2f;

        protected override void OnBlock()
        {
            var go = VanillaFx.SpawnInactive(VanillaFx.ToxicCloud, transform.position, player);
            // Scale doubles with each extra stack: 1 stack gives 1.5, 2 give 3, 3 give 6. The
            // result multiplies the prefab's own scale.
            go.transform.localScale *= Scale * Mathf.Pow(2f, Stacks - 1);
            VanillaFx.Tint(go, new Color(0.62f, 0.60f, 0.12f), new Color(0.70f, 0.66f, 0.18f), new Color(0.55f, 0.50f, 0.05f));
            var explosion = go.GetComponent<Explosion>();
            explosion.ignoreTeam = true;
            explosion.scaleDmg = false;
            // Per-tick damage with scaleDmg off: 1 stack gives 4, 2 give 6, 3 give 8.
            explosion.damage = DamagePerTick + DamagePerTickPerExtraStack * (Stacks - 1);
            // Every change is made while the cloud sits under the disabled holder; Activate comes
            // last, so the Explosion starts with these values.
            VanillaFx.Activate(go);
        }
    }
}
