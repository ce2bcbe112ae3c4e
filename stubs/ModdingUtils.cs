// Stand-in for ModdingUtils: extra data on a card, and giving or taking cards the way a pick does.
using System.Linq;
using System.Runtime.CompilerServices;
using ModdingUtils.Extensions;

namespace ModdingUtils.Extensions
{
    public class CardInfoAdditionalData
    {
        public bool canBeReassigned = true;
    }

    public static class CardInfoExtension
    {
        private static readonly ConditionalWeakTable<CardInfo, CardInfoAdditionalData> data = new ConditionalWeakTable<CardInfo, CardInfoAdditionalData>();
        public static CardInfoAdditionalData GetAdditionalData(this CardInfo cardInfo) => data.GetOrCreateValue(cardInfo);
    }
}

namespace ModdingUtils.Utils
{
    public class Cards
    {
        public static readonly Cards instance = new Cards();

        /// <summary>Gives the cards as a pick does; when they are reassigned, a card that can't be does not run its OnAddCard again.</summary>
        public void AddCardsToPlayer(Player player, CardInfo[] cards, bool reassign)
        {
            foreach (var card in cards)
                ApplyCardStats.Give(player, card, !reassign || card.GetAdditionalData().canBeReassigned);
        }

        public void RemoveAllCardsFromPlayer(Player player, bool clearBar = true)
        {
            foreach (var card in player.data.currentCards.ToArray().Reverse())
                ApplyCardStats.Take(player, card);
        }
    }
}
