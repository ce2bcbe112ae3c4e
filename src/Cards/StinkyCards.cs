/*
 * Defines two block-triggered cards and their effects. Each card adds block cooldown in SetupCard,
 * and on pick-up and removal it adds or removes a stack of its BlockTriggerEffect subclass.
 * OnBlock then reads Stacks to size the result. DutchOvenEffect spawns a brown, damage-free toxic
 * cloud that slows. ShinyTurdEffect creates a TurdNugget object at the player's position and hands
 * it the spawner and a blast scale.
 */
using StinkyCards.Effects;
using ModdingUtils.Extensions;
using UnityEngine;

namespace StinkyCards.Cards
{
    // "Dutch Oven": blocking smothers everyone nearby in a thick brown fog that slows them down (vanilla toxic cloud tech).
    public class DutchOven : StinkyCard
    {
        protected override string GetTitle()
        {
            return "Dutch Oven";
        }

        protected override string GetDescription()
        {
            return "Blocking smothers everyone nearby in a thick brown fog that bogs them down.";
        }

        protected override CardInfo.Rarity GetRarity()
        {
            return CardInfo.Rarity.Uncommon;
        }

        protected override CardThemeColor.CardThemeColorType GetTheme()
        {
            return CardThemeColor.CardThemeColorType.NatureBrown;
        }

        protected override CardInfoStat[] GetStats()
        {
            return new[]
            {
                Stat(true, "", "Block releases a large slowing fog"),
                Stat(true, "x2", "Fog size per extra copy"),
                Stat(false, "+0.5s", "Block cooldown"),
            };
        }

        public override void SetupCard(CardInfo cardInfo, Gun gun, ApplyCardStats cardStats, CharacterStatModifiers statModifiers, Block block)
        {
            // Repeat copies can be picked, and each one adds a stack through AddStack.
            cardInfo.allowMultiple = true;
            block.cdAdd = 0.5f;
        }

        public override void OnAddCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            BlockTriggerEffect.AddStack<DutchOvenEffect>(player);
        }

        public override void OnRemoveCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            BlockTriggerEffect.RemoveStack<DutchOvenEffect>(player);
        }
    }

    public class DutchOvenEffect : BlockTriggerEffect
    {
        private const float Scale = 2f;
        private const float SlowPerTick = 0.6f;

        protected override void OnBlock()
        {
            var go = VanillaFx.SpawnInactive(VanillaFx.ToxicCloud, transform.position, player);
            // Base 2, doubled for each extra stack: 1 stack gives 2, 2 give 4, 3 give 8, on top of
            // the prefab's own scale.
            go.transform.localScale *= Scale * Mathf.Pow(2f, Stacks - 1);
            VanillaFx.Tint(go, new Color(0.30f, 0.18f, 0.08f), new Color(0.42f, 0.26f, 0.11f), new Color(0.55f, 0.30f, 0.08f));

            // Bigger, slower puffs so the fog fills its larger area.
            foreach (var ps in go.GetComponentsInChildren<ParticleSystem>(true))
            {
                // MainModule is a handle whose property setters write straight to the particle
                // system, so the local copy needs no assigning back.
                var main = ps.main;
                main.startSizeMultiplier *= 1.4f;
                main.startSpeedMultiplier *= 0.5f;
            }

            var explosion = go.GetComponent<Explosion>();
            explosion.ignoreTeam = true;
            // Damage is zeroed so the cloud applies only SlowPerTick; fastSlow and scaleSlow are
            // switched off alongside it.
            explosion.damage = 0f;
            explosion.slow = SlowPerTick;
            explosion.fastSlow = false;
            explosion.scaleSlow = false;
            // Activated only after the tint, the particle tweaks and the Explosion settings are
            // applied under the disabled holder.
            VanillaFx.Activate(go);
        }
    }

    // "Shiny Turd": blocking drops a gleaming nugget at your feet; three seconds later it explodes,
    // hurting you as well as everyone else.
    public class ShinyTurd : StinkyCard
    {
        protected override string GetTitle()
        {
            return "Shiny Turd";
        }

        protected override string GetDescription()
        {
            return "Blocking drops a gleaming nugget. Three seconds later it goes off. Big.";
        }

        protected override CardInfo.Rarity GetRarity()
        {
            return CardInfo.Rarity.Rare;
        }

        protected override CardThemeColor.CardThemeColorType GetTheme()
        {
            return CardThemeColor.CardThemeColorType.DestructiveRed;
        }

        protected override CardInfoStat[] GetStats()
        {
            return new[]
            {
                Stat(true, "", "Block drops a nugget that explodes after 3s"),
                Stat(false, "", "The blast hurts you too"),
                Stat(false, "+1s", "Block cooldown"),
            };
        }

        public override void SetupCard(CardInfo cardInfo, Gun gun, ApplyCardStats cardStats, CharacterStatModifiers statModifiers, Block block)
        {
            // One full second of extra block cooldown, twice that of the two cloud cards.
            block.cdAdd = 1f;
        }

        public override void OnAddCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            BlockTriggerEffect.AddStack<ShinyTurdEffect>(player);
        }

        public override void OnRemoveCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            BlockTriggerEffect.RemoveStack<ShinyTurdEffect>(player);
        }
    }

    public class ShinyTurdEffect : BlockTriggerEffect
    {
        public const float BlastScale = 10.5f;
        public const float BlastScalePerExtraStack = 3f;

        protected override void OnBlock()
        {
            // A plain new GameObject rather than a VanillaFx spawn, so it is not placed under the
            // disabled holder and its TurdNugget component wakes at once.
            var nugget = new GameObject("StinkyCards_ShinyTurd").AddComponent<TurdNugget>();
            // Not parented to the player, so the nugget stays where the block happened while the
            // player moves on.
            nugget.transform.position = transform.position;
            nugget.Spawner = player;
            // Grows linearly, unlike the doubling cloud sizes: 1 stack gives 10.5, 2 give 13.5, 3
            // give 16.5.
            nugget.BlastScale = BlastScale + BlastScalePerExtraStack * (Stacks - 1);
        }
    }
}
