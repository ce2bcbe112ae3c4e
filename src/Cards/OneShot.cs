/*
 * Groups the cards whose whole effect happens once, on pick-up. Each subclass names a
 * OneShots.Kind, and OneShotCard.OnAddCard passes that kind and the picking player to
 * OneShots.Queue. No component is attached and OnRemoveCard is not overridden, so removing such a
 * card undoes nothing here. SetupCard also marks each of these cards as not reassignable in the
 * ModdingUtils per-card data.
 */
using ModdingUtils.Extensions;
using StinkyCards.Effects;
using UnityEngine;

namespace StinkyCards.Cards
{
    // One-off cards: on pick-up the card's action is queued with OneShots; nothing is attached to the player
    // afterwards.
    public abstract class OneShotCard : StinkyCard
    {
        /// <summary>
        /// Selects which queued action OneShots runs; each concrete card returns one fixed
        /// constant.
        /// </summary>
        protected abstract OneShots.Kind Kind { get; }

        // One-off cards can't be handed around by other card effects.
        public override void SetupCard(CardInfo cardInfo, Gun gun, ApplyCardStats cardStats, CharacterStatModifiers statModifiers, Block block)
        {
            // None of the three subclasses override SetupCard, so all of them get this flag.
            cardInfo.GetAdditionalData().canBeReassigned = false;
        }

        public override void OnAddCard(Player player, Gun gun, GunAmmo gunAmmo, CharacterData data, HealthHandler health, Gravity gravity, Block block, CharacterStatModifiers characterStats)
        {
            // Only the Kind and the player object are passed on; any removing, swapping or dealing
            // of cards is left to OneShots.
            OneShots.Queue(Kind, player);
        }
    }

    // "Bomb": pick one of your own cards and it gets blown up.
    public class Bomb : OneShotCard
    {
        /// <summary>
        /// The subclasses differ only in this Kind and in their card-face text, rarity and theme.
        /// </summary>
        protected override OneShots.Kind Kind => OneShots.Kind.Bomb;

        protected override string GetTitle()
        {
            return "Bomb";
        }

        protected override string GetDescription()
        {
            return "Pick one of your own cards and blow it up.";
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
                Stat(true, "", "Choose a card to remove"),
            };
        }
    }

    // "Chance": swap your entire hand with a random opponent's.
    public class Chance : OneShotCard
    {
        protected override OneShots.Kind Kind => OneShots.Kind.Chance;

        protected override string GetTitle()
        {
            return "Chance";
        }

        protected override string GetDescription()
        {
            return "Swap your whole hand with a random opponent's. Feeling lucky?";
        }

        protected override CardInfo.Rarity GetRarity()
        {
            return Rarities.Legendary;
        }

        protected override CardThemeColor.CardThemeColorType GetTheme()
        {
            return CardThemeColor.CardThemeColorType.MagicPink;
        }

        protected override CardInfoStat[] GetStats()
        {
            return new[]
            {
                Stat(true, "", "Swap all cards with a random opponent"),
            };
        }
    }

    // "Tactical Nuke": everything in play goes into a pile and gets dealt back out at random.
    public class TacticalNuke : OneShotCard
    {
        /// <summary>
        /// The promise in GetStats that everyone keeps their card count rests on how OneShots
        /// handles Kind.Nuke; nothing in this class enforces it.
        /// </summary>
        protected override OneShots.Kind Kind => OneShots.Kind.Nuke;

        protected override string GetTitle()
        {
            return "Tactical Nuke";
        }

        protected override string GetDescription()
        {
            return "Every card in play is thrown in a pile and dealt back out at random.";
        }

        protected override CardInfo.Rarity GetRarity()
        {
            return Rarities.UltraRare;
        }

        protected override CardThemeColor.CardThemeColorType GetTheme()
        {
            return CardThemeColor.CardThemeColorType.DestructiveRed;
        }

        protected override CardInfoStat[] GetStats()
        {
            return new[]
            {
                Stat(true, "", "Scramble every player's cards"),
                Stat(true, "", "Everyone keeps their card count"),
            };
        }
    }
}
