using RarityLib.Utils;
using UnityEngine;

namespace StinkyCards.Effects
{
    /// <summary>The extra rarity this mod adds through RarityLib.</summary>
    public static class Rarities
    {
        public const string UltraRareName = "Ultra Rare";

        /// <summary>Registers the Ultra Rare rarity.</summary>
        public static void Register()
        {
            // 0.005 is the rarity's weight, given to RarityLib with its two colours.
            RarityUtils.AddRarity(UltraRareName, 0.005f,
                new Color(1f, 0.3f, 0.05f), new Color(0.55f, 0.15f, 0.03f));
        }

        /// <summary>
        /// Legendary is looked up by name and must already be registered with RarityLib when it is
        /// read.
        /// </summary>
        public static CardInfo.Rarity Legendary => RarityUtils.GetRarity("Legendary");
        public static CardInfo.Rarity UltraRare => RarityUtils.GetRarity(UltraRareName);
    }
}
