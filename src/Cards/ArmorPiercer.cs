/*
 * Gives a stacking card whose ArmorPiercerEffect component boosts the first shot after each
 * reload. Adding the card creates the component if needed and raises its stack count. Removing the
 * card lowers the count and destroys the component at zero. The component re-arms on reload-done
 * and on revive, and the next shot spends the arm.
 */
using StinkyCards.Effects;
using UnboundLib;
using UnityEngine;

namespace StinkyCards.Cards
{
    // "Armor Piercer": after each reload, the first shot is unblockable and hits 50% harder per copy.
    public class ArmorPiercer : StinkyCard
    {
        /// <summary>
        /// Applied once per stack: one copy gives a multiplier of 1 + 0.5 × 1 = 1.5, two copies
        /// give 2.0.
        /// </summary>
        public const float BonusDamagePerStack = 0.5f;

        protected override string GetTitle()
        {
            return "Armor Piercer";
        }

        protected override string GetDescription()
        {
            return "The first shot after every reload is unblockable and hits harder.";
        }

        protected override CardInfo.Rarity GetRarity()
        {
            return CardInfo.Rarity.Rare;
        }

        protected override CardThemeColor.CardThemeColorType GetTheme()
        {
            return CardThemeColor.CardThemeColorType.FirepowerYellow;
        }

        protected override CardInfoStat[] GetStats()
        {
            return new[]
            {
                Stat(true, "", "First shot after reload is unblockable"),
                Stat(true, "+50%", "DMG on that shot"),
            };
        }

        public override void OnAddCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            // GetOrAddComponent means the first copy creates the effect and later copies only
            // increment Stacks.
            player.gameObject.GetOrAddComponent<ArmorPiercerEffect>().Stacks++;
        }

        public override void OnRemoveCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            var effect = player.GetComponent<ArmorPiercerEffect>();
            // Pre-decrement, so removing the last copy (Stacks 1 → 0) destroys the component,
            // whose OnDestroy unsubscribes its handlers.
            if (effect != null && --effect.Stacks <= 0)
                Destroy(effect);
        }
    }

    public class ArmorPiercerEffect : MonoBehaviour
    {
        public int Stacks;

        private Player player;
        /// <summary>
        /// Starts true, so the first shot after pick-up is boosted without waiting for a reload.
        /// </summary>
        private bool armed = true;
        private int firedFrame = -1;

        private void Start()
        {
            player = GetComponent<Player>();
            player.data.weaponHandler.gun.ShootPojectileAction += OnShoot;
            player.data.stats.OnReloadDoneAction += OnReload;
            player.data.healthHandler.reviveAction += Arm;
        }

        private void OnDestroy()
        {
            // player is only set in Start; if the component is destroyed before Start ran, there
            // is nothing to unsubscribe.
            if (player == null)
                return;
            player.data.weaponHandler.gun.ShootPojectileAction -= OnShoot;
            player.data.stats.OnReloadDoneAction -= OnReload;
            player.data.healthHandler.reviveAction -= Arm;
        }

        private void Arm()
        {
            armed = true;
        }

        private void OnReload(int bulletsReloaded)
        {
            armed = true;
        }

        // Every bullet fired in the same frame as the armed shot gets the bonus too.
        private void OnShoot(GameObject bullet)
        {
            // Passes when armed, or when this frame already spent the arm; any other shot is left
            // unchanged.
            if (!armed && firedFrame != Time.frameCount)
                return;
            armed = false;
            firedFrame = Time.frameCount;
            var hit = bullet.GetComponent<ProjectileHit>();
            if (hit == null)
                return;
            hit.unblockable = true;
            // Multiplies onto the bullet's existing value: with 2 stacks, a bullet at 1.0 becomes
            // 1 + 0.5 × 2 = 2.0.
            hit.dealDamageMultiplierr *= 1f + ArmorPiercer.BonusDamagePerStack * Stacks;
        }
    }
}
