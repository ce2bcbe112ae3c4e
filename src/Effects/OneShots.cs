/*
 * Queues one-shot card picks by kind and player ID, then resolves them in draw order when a pick
 * phase ends. Resolve hands Bomb to BombPick.Run. It wraps Chance and Nuke in a shared banner that
 * every client shows while only the host runs the hand change. Those host actions build a new
 * player-to-hand map, and SetHands applies it by stripping the listed players' cards, waiting 20
 * frames and adding the new hands. Nuke deals cards back under the multiple-copy and category
 * limits in Fits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using StinkyCards.Cards;
using UnboundLib;
using UnboundLib.GameModes;
using UnboundLib.Networking;
using UnityEngine;

namespace StinkyCards.Effects
{
    /// <summary>
    /// Cards whose pick happens at the end of the pick screen rather than over it: recorded when
    /// they're drawn, resolved from the gamemode's pick-end hooks.
    /// </summary>
    public static class OneShots
    {
        public enum Kind { Bomb, Chance, Nuke }

        /// <summary>
        /// Entries store the player ID rather than the Player, so a player gone by resolve time is
        /// skipped.
        /// </summary>
        private static readonly List<KeyValuePair<Kind, int>> Pending = new List<KeyValuePair<Kind, int>>();

        /// <summary>
        /// With no network session, the local client counts as host.
        /// </summary>
        public static bool IsHost => PhotonNetwork.OfflineMode || PhotonNetwork.IsMasterClient;

        public static void Queue(Kind kind, Player player)
        {
            Pending.Add(new KeyValuePair<Kind, int>(kind, player.playerID));
        }

        /// <summary>A new game, from either direction: no pick half-done from the last one.</summary>
        public static IEnumerator Clear(IGameModeHandler gm)
        {
            Pending.Clear();
            yield break;
        }

        /// <summary>After PickEnd: announces each queued pick and fires it.</summary>
        public static IEnumerator Resolve(IGameModeHandler gm)
        {
            // Each entry is removed before it runs, so it fires only once even though Resolve is
            // hooked at two pick-end points.
            while (Pending.Count > 0)
            {
                var pick = Pending[0];
                Pending.RemoveAt(0);

                var player = GetPlayer(pick.Value);
                if (player == null)
                {
                    continue;
                }

                switch (pick.Key)
                {
                    case Kind.Bomb:
                        yield return BombPick.Run(player);
                        break;

                    case Kind.Chance:
                        yield return Announce("CHANCE! HANDS SWAPPED", new Color(1f, 0.45f, 0.85f), Chance(player));
                        break;

                    case Kind.Nuke:
                        yield return Announce("TACTICAL NUKE! CARDS SCRAMBLED", new Color(1f, 0.3f, 0.05f), Nuke(player));
                        break;
                }
            }
        }

        public static Player GetPlayer(int playerId)
        {
            return PlayerManager.instance.players.FirstOrDefault(p => p.playerID == playerId);
        }

        public static int LastIndexOf<T>(Player player) where T : MonoBehaviour
        {
            // This returns -1 when no card in the hand has a T component. Callers check for that
            // value.
            return player.data.currentCards.FindLastIndex(
                c => c != null && c.GetComponent<T>() != null);
        }

        /// <summary>
        /// Rebuilds hands: remove everyone's cards, wait out 20 frames, add the new hands back.
        /// </summary>
        public static IEnumerator SetHands(Dictionary<Player, List<CardInfo>> hands)
        {
            foreach (var hand in hands)
            {
                ModdingUtils.Utils.Cards.instance.RemoveAllCardsFromPlayer(hand.Key, true);
            }

            // The new hands are added only after the removals have had 20 frames to go through.
            for (int i = 0; i < 20; i++)
            {
                yield return null;
            }

            foreach (var hand in hands)
            {
                ModdingUtils.Utils.Cards.instance.AddCardsToPlayer(hand.Key, hand.Value.ToArray(), true);
            }
        }

        private static IEnumerator Announce(string text, Color color, IEnumerator hostAction)
        {
            UIHandler.instance.ShowJoinGameText(text, color);
            if (IsHost)
            {
                // The hand change runs on its own coroutine, so the banner's 1.75 seconds don't
                // wait for it to finish.
                Unbound.Instance.StartCoroutine(hostAction);
            }

            yield return new WaitForSecondsRealtime(1.75f);
            UIHandler.instance.HideJoinGameText();
        }

        /// <summary>The chancer's hand, without the Chance, swaps with a random player's on another team.</summary>
        private static IEnumerator Chance(Player chancer)
        {
            var own = chancer.data.currentCards.ToList();
            int chanceIndex = LastIndexOf<Cards.Chance>(chancer);
            if (chanceIndex >= 0)
            {
                // The used Chance card is dropped from the hand the chancer gives away.
                own.RemoveAt(chanceIndex);
            }

            var hands = new Dictionary<Player, List<CardInfo>>();
            var candidates = PlayerManager.instance.players.Where(p => p.teamID != chancer.teamID).ToList();

            // With no player on another team, the only change is that the chancer loses the Chance
            // card.
            if (candidates.Count == 0)
            {
                hands[chancer] = own;
            }
            else
            {
                var partner = candidates[UnityEngine.Random.Range(0, candidates.Count)];
                hands[chancer] = partner.data.currentCards.ToList();
                // The partner gets the chancer's hand minus the Chance, and the chancer gets the
                // partner's whole hand.
                hands[partner] = own;
            }

            yield return SetHands(hands);
        }

        /// <summary>Every hand keeps its size, but all cards are shuffled between the players.</summary>
        private static IEnumerator Nuke(Player nuker)
        {
            var players = PlayerManager.instance.players.ToList();
            var handSize = new Dictionary<Player, int>();
            var pool = new List<CardInfo>();

            foreach (var player in players)
            {
                var cards = player.data.currentCards.ToList();
                if (player == nuker)
                {
                    int lastNuke = LastIndexOf<TacticalNuke>(player);
                    if (lastNuke >= 0)
                    {
                        cards.RemoveAt(lastNuke);
                    }
                }

                // Each player's new hand size matches the old one, minus the spent nuke for the
                // nuker. The pool therefore holds exactly as many cards as all hands will take.
                handSize[player] = cards.Count;
                pool.AddRange(cards);
            }

            // Fisher-Yates
            for (int i = pool.Count - 1; i > 0; i--)
            {
                // Example: at i = 3, j is drawn from 0 to 3, so every card can end up in slot 3.
                int j = UnityEngine.Random.Range(0, i + 1);
                (pool[i], pool[j]) = (pool[j], pool[i]);
            }

            var hands = players.ToDictionary(p => p, _ => new List<CardInfo>());

            // Players are filled in random order, so nobody is always first to choose fitting
            // cards.
            foreach (var player in players.OrderBy(_ => UnityEngine.Random.value))
            {
                var hand = hands[player];
                for (int i = 0; i < handSize[player]; i++)
                {
                    int pick = pool.FindIndex(c => Fits(c, hand));
                    if (pick < 0)
                    {
                        // nothing fits: take the first
                        pick = 0;
                    }

                    hand.Add(pool[pick]);
                    pool.RemoveAt(pick);
                }
            }

            yield return SetHands(hands);
        }

        /// <summary>
        /// Whether a card fits in the hand: no second copy of a card that doesn't allow multiples,
        /// and no blacklisted category either way.
        /// </summary>
        private static bool Fits(CardInfo card, List<CardInfo> hand)
        {
            var categories = card.categories ?? new CardCategory[0];
            var blacklist = card.blacklistedCategories ?? new CardCategory[0];

            foreach (var held in hand)
            {
                if (!card.allowMultiple && held.cardName == card.cardName)
                {
                    return false;
                }

                // The limit works both ways: a card is refused if the hand blacklists one of its
                // categories, or if it blacklists a category the hand already holds.
                if ((held.blacklistedCategories ?? new CardCategory[0]).Intersect(categories).Any())
                {
                    return false;
                }

                if ((held.categories ?? new CardCategory[0]).Intersect(blacklist).Any())
                {
                    return false;
                }
            }

            return true;
        }
    }
}
