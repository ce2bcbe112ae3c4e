/*
 * A card with no runtime hook. SetupCard gives the card's own stat modifiers 5 regeneration, which
 * is the part that reaches the picker when the card is taken, and the stat line shows it as "+5
 * HP/s".
 */
namespace StinkyCards.Cards
{
    // "Overgrowth": you keep growing back.
    public class Overgrowth : StinkyCard
    {
        protected override string GetTitle()
        {
            return "Overgrowth";
        }

        protected override string GetDescription()
        {
            return "You keep growing back.";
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
                Stat(true, "+5 HP/s", "Regeneration"),
            };
        }

        public override void SetupCard(CardInfo cardInfo, Gun gun, ApplyCardStats cardStats, CharacterStatModifiers statModifiers, Block block)
        {
            // The game adds this up with the picker's regeneration.
            statModifiers.regen = 5f;
        }
    }
}
