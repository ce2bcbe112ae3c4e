using StinkyCards.Effects;
using UnboundLib.Cards;
using UnityEngine;

namespace StinkyCards.Cards
{
    // The base of every card in this mod: its art is the embedded picture named after the card's class, and its mod
    // name is the plug-in's initials.
    public abstract class StinkyCard : CustomCard
    {
        protected override GameObject GetCardArt()
        {
            return CardArt.Get(GetType().Name);
        }

        protected override string GetModName()
        {
            return StinkyCardsPlugin.ModInitials;
        }

        protected CardInfoStat Stat(bool positive, string amount, string stat)
        {
            return new CardInfoStat { positive = positive, amount = amount, stat = stat };
        }
    }
}
