using UnityEngine;

namespace StinkyCards.Cards
{
    // Marks a player holding the soap card.
    public class SoapEffect : MonoBehaviour
    {
    }
}
