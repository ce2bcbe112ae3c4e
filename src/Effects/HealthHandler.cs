/*
 * Harmony prefixes on HealthHandler that change or block damage and death. While WorldBurnEffect's
 * Invincible is set, DoDamage, RPCA_Die and RPCA_Die_Phoenix are skipped. On a target with
 * SoapEffect, the first DoDamage prefix heals on hits from behind and scales up hits from the
 * front. The second DoDamage prefix applies the attacker's Giant Slayer and Executioner boosts by
 * rewriting the damage vector.
 */
using HarmonyLib;
using UnityEngine;

namespace StinkyCards.Effects
{
    [HarmonyPatch(typeof(HealthHandler), nameof(HealthHandler.DoDamage))]
    internal static class HealthHandler_DoDamage_Patch
    {
        [HarmonyPriority(Priority.First)]
        private static bool Prefix(HealthHandler __instance, ref Vector2 damage, Player damagingPlayer, bool ignoreBlock)
        {
            var world = __instance.GetComponent<WorldBurnEffect>();
            if (world != null && world.Invincible)
            {
                return false;
            }

            // Hits with no attacker, zero damage, or a target without the soap effect go on
            // unchanged.
            if (damagingPlayer == null || damage == Vector2.zero || __instance.GetComponent<Cards.SoapEffect>() == null)
            {
                return true;
            }

            var data = __instance.GetComponent<CharacterData>();
            if (data.dead || !data.isPlaying)
            {
                return true;
            }

            // A block the hit doesn't ignore is left to the stock damage code.
            if (data.block.IsBlocking() && !ignoreBlock)
            {
                return true;
            }

            // Which side the incoming shot hit, against the way the player aims.
            var facing = data.aimDirection.x < 0 ? -1f : 1f;
            // The damage vector points the way the shot travels. Example: a player aiming right
            // has facing 1. A shot moving left, with damage (-3, 0), gives dot -1. That shot came
            // from the front and is multiplied.
            var dot = damage.normalized.x * facing;

            if (dot > Cards.DroppedTheSoap.SideThreshold) // hit from behind: the player heals instead
            {
                __instance.Heal(damage.magnitude);
                return false;
            }

            if (dot < -Cards.DroppedTheSoap.SideThreshold) // hit from the front: critical hit
            {
                damage *= Cards.DroppedTheSoap.FrontDamageMultiplier;
            }

            return true;
        }
    }

    [HarmonyPatch(typeof(HealthHandler), nameof(HealthHandler.DoDamage))]
    internal static class HealthHandler_DoDamage_HitterPatch
    {
        private static void Prefix(HealthHandler __instance, ref Vector2 damage, Player damagingPlayer)
        {
            if (damagingPlayer == null)
            {
                return;
            }

            var data = __instance.GetComponent<CharacterData>();

            // Giant Slayer: the hit grows by the target's max health over the holder's, when that is above 1.
            float ratio = data.maxHealth / damagingPlayer.data.maxHealth;
            if (ratio > 1f && damagingPlayer.GetComponent<Cards.GiantSlayerEffect>() != null)
            {
                damage *= ratio;
            }

            // Executioner: a hit that would leave the target alive under 25% of its max health takes all of it.
            float left = data.health - damage.magnitude;
            if (left > 0f && left < Cards.Executioner.Threshold * data.maxHealth && damagingPlayer.GetComponent<Cards.ExecutionerEffect>() != null)
            {
                damage = damage.normalized * data.maxHealth;
            }
        }
    }

    [HarmonyPatch(typeof(HealthHandler), "RPCA_Die")]
    internal static class HealthHandler_RPCA_Die_Patch
    {
        [HarmonyPriority(Priority.First)]
        private static bool Prefix(HealthHandler __instance)
        {
            var world = __instance.GetComponent<WorldBurnEffect>();
            // Returning false skips the death RPC, so an invincible player can't be killed by it.
            return world == null || !world.Invincible;
        }
    }

    [HarmonyPatch(typeof(HealthHandler), "RPCA_Die_Phoenix")]
    internal static class HealthHandler_RPCA_Die_Phoenix_Patch
    {
        [HarmonyPriority(Priority.First)]
        private static bool Prefix(HealthHandler __instance)
        {
            var world = __instance.GetComponent<WorldBurnEffect>();
            return world == null || !world.Invincible;
        }
    }
}
