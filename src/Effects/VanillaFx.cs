/*
 * Finds two vanilla effect prefabs once and caches them in static fields. It prefers the effect
 * reachable from the vanilla card asset and falls back to a search of every loaded GameObject by
 * name. Callers spawn a copy with SpawnInactive, adjust it with Tint or direct edits, then call
 * Activate.
 */
using System.Linq;
using UnityEngine;

namespace StinkyCards.Effects
{
    // Spawns vanilla card effect prefabs and recolors them. Spawns are parented under a persistent
    // disabled holder so nothing on them runs until Activate detaches them.
    internal static class VanillaFx
    {
        private static GameObject toxicCloud;
        private static GameObject explosion;
        /// <summary>
        /// Created on the first SpawnInactive call and kept across scene loads; being inactive, it
        /// keeps every child inactive in the hierarchy.
        /// </summary>
        private static GameObject holder;

        // The vanilla "Toxic cloud" (Resources/0 cards/Toxic cloud) is a Gun card whose
        // objectsToSpawn[0] effect spawns E_ToxicCloud; searching all loaded objects is the fallback.
        public static GameObject ToxicCloud
        {
            get
            {
                if (toxicCloud == null)
                {
                    var effect = CardEffect("0 cards/Toxic cloud");
                    var data = effect != null ? effect.GetComponent<SpawnObjects>() : null;
                    // This takes two hops: the card's first spawn effect carries a SpawnObjects
                    // component, and that component's first objectToSpawn is the cloud. A missing
                    // card or component at either hop leads to the name search.
                    toxicCloud = data != null ? data.objectToSpawn[0] : FindByName("E_ToxicCloud");
                }
                return toxicCloud;
            }
        }

        // The effect of the vanilla "Explosive bullet", with A_Explosion as the fallback.
        public static GameObject Explosion
        {
            get
            {
                if (explosion == null)
                    explosion = CardEffect("0 cards/Explosive bullet") ?? FindByName("A_Explosion");
                return explosion;
            }
        }

        public static GameObject SpawnInactive(GameObject prefab, Vector3 position, Player spawner)
        {
            if (holder == null)
            {
                holder = new GameObject("StinkyCards_FxHolder");
                holder.SetActive(false);
                Object.DontDestroyOnLoad(holder);
            }
            // Instantiating under the inactive holder delays Awake and Start on the copy until it
            // is detached, so callers can change its settings first.
            var go = Object.Instantiate(prefab, position, Quaternion.identity, holder.transform);
            (go.GetComponent<SpawnedAttack>() ?? go.AddComponent<SpawnedAttack>()).spawner = spawner;
            return go;
        }

        public static void Activate(GameObject go)
        {
            // worldPositionStays keeps the spawn position; leaving the holder makes the object
            // active in the hierarchy and starts its components.
            go.transform.SetParent(null, true);
        }

        public static void Tint(GameObject go, Color a, Color b, Color ring)
        {
            foreach (var ps in go.GetComponentsInChildren<ParticleSystem>(true))
            {
                var main = ps.main;
                main.startColor = new ParticleSystem.MinMaxGradient(a, b);
            }
            foreach (var line in go.GetComponentsInChildren<LineRenderer>(true))
            {
                var g = line.colorGradient;
                // Recolors every key to ring but keeps each key's time and all the alpha keys.
                // colorGradient returns a copy, so the next line assigns it back.
                g.SetKeys(g.colorKeys.Select(k => new GradientColorKey(ring, k.time)).ToArray(), g.alphaKeys);
                line.colorGradient = g;
            }
            foreach (var fx in go.GetComponentsInChildren<LineEffect>(true))
                fx.useColorOverTime = false;
        }

        private static GameObject CardEffect(string resourcePath)
        {
            var card = Resources.Load<GameObject>(resourcePath);
            var gun = card != null ? card.GetComponent<Gun>() : null;
            if (gun == null || gun.objectsToSpawn == null || gun.objectsToSpawn.Length == 0)
                return null;
            return gun.objectsToSpawn[0].effect;
        }

        private static GameObject FindByName(string name)
        {
            // FindObjectsOfTypeAll also returns assets that are not in the scene, such as prefabs,
            // and the first name match wins.
            var prefab = Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(g => g.name == name);
            if (prefab == null)
                Debug.LogError($"[StinkyCards] Couldn't find vanilla effect '{name}'.");
            return prefab;
        }
    }
}
