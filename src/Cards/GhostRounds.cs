/*
 * A common, tech-white card with no runtime hook. Its only effect is the wall setting that
 * SetupCard puts on the card's own gun, and that setting reaches a player only through the card's
 * stats when the card is taken, since there is no OnAddCard or OnRemoveCard.
 */
namespace StinkyCards.Cards
{
    // "Ghost Rounds": bullets pass straight through walls.
    public class GhostRounds : StinkyCard
    {
        protected override string GetTitle()
        {
            return "Ghost Rounds";
        }

        protected override string GetDescription()
        {
            return "Your bullets pass straight through walls.";
        }

        protected override CardInfo.Rarity GetRarity()
        {
            return CardInfo.Rarity.Common;
        }

        protected override CardThemeColor.CardThemeColorType GetTheme()
        {
            return CardThemeColor.CardThemeColorType.TechWhite;
        }

        protected override CardInfoStat[] GetStats()
        {
            return new[]
            {
                Stat(true, "", "Bullets pass through walls"),
            };
        }

        public override void SetupCard(CardInfo cardInfo, Gun gun, ApplyCardStats cardStats, CharacterStatModifiers statModifiers, Block block)
        {
            // The game gives the picker's gun the card gun's wall setting.
            gun.ignoreWalls = true;
        }
    }
}
