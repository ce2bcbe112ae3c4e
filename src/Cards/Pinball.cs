namespace StinkyCards.Cards
{
    // "Pinball": bullets bounce off walls and speed up with every bounce.
    public class Pinball : StinkyCard
    {
        protected override string GetTitle()
        {
            return "Pinball";
        }

        protected override string GetDescription()
        {
            return "Your bullets bounce off walls and speed up with every bounce.";
        }

        protected override CardInfo.Rarity GetRarity()
        {
            return CardInfo.Rarity.Uncommon;
        }

        protected override CardThemeColor.CardThemeColorType GetTheme()
        {
            return CardThemeColor.CardThemeColorType.TechWhite;
        }

        protected override CardInfoStat[] GetStats()
        {
            return new[]
            {
                Stat(true, "+3", "Bullet bounces"),
                Stat(true, "+25%", "Bullet speed per bounce"),
            };
        }

        public override void SetupCard(CardInfo cardInfo, Gun gun, ApplyCardStats cardStats, CharacterStatModifiers statModifiers, Block block)
        {
            // The game adds the bounces to the picker's gun and multiplies its speed factor by this one.
            gun.reflects = 3;
            gun.speedMOnBounce = 1.25f;
        }
    }
}
