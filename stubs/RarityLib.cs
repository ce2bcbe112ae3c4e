// Stand-in for RarityLib: rarities by name; the game's Common, Uncommon and Rare, the library's own Legendary, then
// those that mods add.
using System.Collections.Generic;
using UnityEngine;

namespace RarityLib.Utils
{
    public class Rarity
    {
        public string name;
        public float relativeRarity;
        public Color color, colorOff;
    }

    public static class RarityUtils
    {
        private static readonly List<Rarity> rarities = new List<Rarity>
        {
            new Rarity { name = "Common", relativeRarity = 1f },
            new Rarity { name = "Uncommon", relativeRarity = 0.4f },
            new Rarity { name = "Rare", relativeRarity = 0.1f },
            new Rarity { name = "Legendary", relativeRarity = 0.025f },
        };

        public static void AddRarity(string name, float relativeRarity, Color color, Color colorOff)
        {
            if (rarities.Exists(r => r.name == name))
                return;
            rarities.Add(new Rarity { name = name, relativeRarity = relativeRarity, color = color, colorOff = colorOff });
        }

        /// <summary>The rarity of that name; -1 when it has not been added.</summary>
        public static CardInfo.Rarity GetRarity(string name) => (CardInfo.Rarity) rarities.FindIndex(r => r.name == name);

        public static Rarity GetRarityData(CardInfo.Rarity rarity) => rarities[(int) rarity];
    }
}
