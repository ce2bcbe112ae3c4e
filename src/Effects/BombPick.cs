/*
 * Runs the Bomb's end-of-pick choice by taking over the stock card-pick screen. Run lists every
 * hand index except the last Bomb, sets Active, and starts CardChoice.DoPick. While Active is set,
 * the Harmony prefixes below send ReplaceCards to SpawnPage and ApplyCardStats.Pick to Choose.
 * SpawnPage lays one page of the picker's own cards into the screen's slots and records
 * slot-to-hand indices in slotToCard. NextPage tears that page down and spawns the next. Choose
 * sends an RPC that the host answers by rebuilding the hand without the bomb and the chosen card.
 * BombPickUI draws the title and page button and handles the R and block-button page turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HarmonyLib;
using InControl;
using Photon.Pun;
using StinkyCards.Cards;
using UnboundLib;
using UnboundLib.Networking;
using UnityEngine;

namespace StinkyCards.Effects
{
    /// <summary>
    /// The Bomb's last pick. Instead of new cards, the pick screen puts out a card for each of your
    /// other cards, and later pages show the rest. The card picked is destroyed along with the bomb.
    /// </summary>
    public static class BombPick
    {
        public static bool Active { get; private set; }
        public static int PickerId { get; private set; } = -1;
        public static int Page { get; private set; }

        /// <summary>
        /// The page count never drops below 1, even with no candidates. Example: 12 candidates and
        /// 5 slots give ceil(2.4) = 3 pages.
        /// </summary>
        public static int PageCount => Mathf.Max(1, Mathf.CeilToInt(candidates.Count / (float) PageSize));
        private static CardChoice Choice => CardChoice.instance;
        /// <summary>
        /// Hand indices on offer, in hand order and without the bomb. They are replaced on each
        /// Run, and SpawnPage reads them page by page.
        /// </summary>
        private static List<int> candidates = new List<int>();

        /// <summary>How many card slots the pick screen has</summary>
        public static int PageSize => Mathf.Max(1,
            Traverse.Create(Choice).Field("children").GetValue<Transform[]>()?.Length ?? 5);

        // Slot -> card index in the picker's hand, for this page
        private static readonly Dictionary<int, int> slotToCard = new Dictionary<int, int>();

        /// <summary>Shows the picker their other cards and waits out the pick.</summary>
        public static IEnumerator Run(Player player)
        {
            // This is the last Bomb in the hand, which is the same index RPCA_Detonate finds again
            // on the host.
            int bomb = OneShots.LastIndexOf<Bomb>(player);
            if (bomb < 0)
            {
                yield break;
            }

            candidates = Enumerable.Range(0, player.data.currentCards.Count)
                .Where(i => i != bomb)
                .ToList();

            // With no other cards, the pick screen is skipped entirely. The host removes just the
            // bomb, since a card index of -1 matches no slot in RemoveCards.
            if (candidates.Count == 0)
            {
                // Nothing to offer: just take the bomb.
                if (OneShots.IsHost)
                {
                    Unbound.Instance.StartCoroutine(RemoveCards(player, bomb, -1, null));
                }

                yield return new WaitForSecondsRealtime(0.5f);
                yield break;
            }

            // These must be set before DoPick, because the ReplaceCards and Pick prefixes only
            // take over while Active is true.
            Active = true;
            PickerId = player.playerID;
            Page = 0;
            slotToCard.Clear();

            // The same screen a card pick uses, full brightness, for the whole pick.
            CardChoiceVisuals.instance.Show(player.playerID, true);

            // Control returns here when the pick is over, either through a pick or through
            // SpawnPage's done-picking RPC.
            yield return Choice.DoPick(1, player.playerID, PickerType.Player);

            // Clearing Active here hands ReplaceCards and ApplyCardStats.Pick back to their stock
            // code for later picks.
            Active = false;
            PickerId = -1;

            yield return new WaitForSecondsRealtime(1.0f);
        }

        /// <summary>Whether the local player has the pick</summary>
        public static bool IsLocalPicker
        {
            get
            {
                if (!Active)
                {
                    return false;
                }

                var player = OneShots.GetPlayer(PickerId);
                // The player must both be this client's own and have input actions registered, so
                // remote players and pickers without an input device are not local pickers.
                return player != null && player.data.view.IsMine
                                      && PlayerManager.instance.GetActionsFromPlayer(PickerId) != null;
            }
        }

        /// <summary>Whether the page can be changed now: one page change at a time</summary>
        public static bool CanCycle => IsLocalPicker && PageCount > 1
                                                     && Choice.IsPicking && Choice.pickrID == PickerId
                                                     && !Traverse.Create(Choice).Field("isPlaying").GetValue<bool>();

        /// <summary>Last page wraps to the first</summary>
        public static void NextPage()
        {
            if (!CanCycle)
            {
                return;
            }

            // Example: with 3 pages, page 2 moves to (2+1) % 3 = 0.
            Page = (Page + 1) % PageCount;

            var spawned = Traverse.Create(Choice).Field("spawnedCards").GetValue<List<GameObject>>();
            foreach (var card in spawned)
            {
                if (card != null)
                {
                    // The old page's cards are network objects, so they are removed for every
                    // client with PhotonNetwork.Destroy.
                    PhotonNetwork.Destroy(card);
                }
            }

            spawned.Clear();
            // SpawnPage only spawns cards while picks is above 0 and takes one off at its end.
            // This increment is what that decrement consumes. Without it, a spent count would send
            // SpawnPage down the done-picking branch and end the pick.
            Choice.picks++;
            Choice.StartCoroutine(SpawnPage(Choice));
        }

        /// <summary>Stands in for CardChoice.ReplaceCards: spawns the cards of the current page</summary>
        internal static IEnumerator SpawnPage(CardChoice choice)
        {
            var t = Traverse.Create(choice);

            if (choice.picks > 0)
            {
                SoundImplementation.SoundPlayerStatic.Instance.PlayPlayerBallAppear();
            }

            // Holds off CanCycle until the page is fully laid out. The flag is cleared again at
            // the end.
            t.Field("isPlaying").SetValue(true);
            yield return new WaitForSecondsRealtime(0.2f);

            if (choice.picks > 0)
            {
                var spawned = t.Field("spawnedCards").GetValue<List<GameObject>>();
                var slots = t.Field("children").GetValue<Transform[]>();
                var cards = OneShots.GetPlayer(PickerId).data.currentCards;

                slotToCard.Clear();

                for (int slot = 0; slot < slots.Length; slot++)
                {
                    // Candidates are taken slot by slot from the page's offset. Example: 5 slots
                    // on page 1 make slot 2 show candidates[7]. The loop stops early on a short
                    // last page.
                    int candidate = Page * slots.Length + slot;
                    if (candidate >= candidates.Count)
                    {
                        break;
                    }

                    var source = cards[candidates[candidate]];
                    var spawn = PhotonNetwork.Instantiate(source.gameObject.name, slots[slot].position, slots[slot].rotation, 0);
                    // Points the spawned copy back at the card in the picker's hand.
                    spawn.GetComponent<CardInfo>().sourceCard = source;

                    // A pick, not a shot.
                    var damagable = spawn.GetComponentInChildren<DamagableEvent>()?.GetComponent<Collider2D>();
                    if (damagable != null)
                    {
                        damagable.enabled = false;
                    }

                    // Tags the spawn with its slot so Choose can find, from the picked object,
                    // which hand card it stands for.
                    spawn.AddComponent<PublicInt>().theInt = slot;

                    spawned.Add(spawn);
                    // Rebuilt from scratch on every page, so a slot only ever maps to a card on
                    // the current page.
                    slotToCard[slot] = candidates[candidate];

                    // The same stagger the stock spawn uses between cards.
                    yield return new WaitForSecondsRealtime(0.1f);
                }
            }
            else
            {
                // No picks left: the pick is over for everyone.
                choice.GetComponent<PhotonView>().RPC("RPCA_DonePicking", RpcTarget.All);
            }

            // This runs on both branches, balancing DoPick's pick or NextPage's increment.
            choice.picks--;

            t.Field("isPlaying").SetValue(false);
        }

        /// <summary>Stands in for ApplyCardStats.Pick, which the prefix keeps from running</summary>
        internal static void Choose(GameObject pickedCard)
        {
            var marker = pickedCard.GetComponentInParent<PublicInt>();
            // A picked object without a slot marker, or with a slot not on this page, leaves the
            // hand unchanged.
            if (marker == null || !slotToCard.TryGetValue(marker.theInt, out int cardIndex))
            {
                return;
            }

            var player = OneShots.GetPlayer(PickerId);
            // The card's name travels with its index so the host can tell whether that index still
            // holds the same card when the RPC arrives.
            NetworkingManager.RPC(typeof(BombPick), nameof(RPCA_Detonate),
                PickerId, cardIndex, player.data.currentCards[cardIndex].name);
        }

        [UnboundRPC]
        private static void RPCA_Detonate(int playerId, int cardIndex, string cardName)
        {
            // Every client receives this RPC, but only the host changes hands. Clients see the
            // result through SetHands.
            if (!OneShots.IsHost)
            {
                return;
            }

            var player = OneShots.GetPlayer(playerId);
            if (player == null)
            {
                return;
            }

            // The bomb is looked up again on the host rather than sent in the RPC. A result of -1
            // matches no index in RemoveCards.
            int bomb = OneShots.LastIndexOf<Bomb>(player);
            Unbound.Instance.StartCoroutine(RemoveCards(player, bomb, cardIndex, cardName));
        }

        /// <summary>Takes the bomb and, if one was chosen, the chosen card out of the hand</summary>
        private static IEnumerator RemoveCards(Player player, int bombIndex, int cardIndex, string cardName)
        {
            var current = player.data.currentCards;
            var cards = new List<CardInfo>();

            for (int i = 0; i < current.Count; i++)
            {
                if (i == bombIndex)
                {
                    continue;
                }

                // The chosen card is skipped only if both index and name still agree. With a card
                // index of -1 or a name mismatch, it stays in the hand.
                if (i == cardIndex && current[i].name == cardName)
                {
                    continue;
                }

                cards.Add(current[i]);
            }

            // Only this player's hand is rebuilt. Everyone else is left out of the dictionary and
            // so untouched.
            yield return OneShots.SetHands(new Dictionary<Player, List<CardInfo>> { [player] = cards });
        }
    }

    [HarmonyPatch(typeof(CardChoice), "ReplaceCards")]
    internal static class CardChoice_ReplaceCards_BombPatch
    {
        [HarmonyPriority(Priority.First)]
        private static bool Prefix(CardChoice __instance, ref IEnumerator __result)
        {
            // Outside a Bomb pick, the stock ReplaceCards runs unchanged.
            if (!BombPick.Active)
            {
                return true;
            }

            // Returning false with the coroutine in __result hands CardChoice SpawnPage in place
            // of the stock card layout.
            __result = BombPick.SpawnPage(__instance);
            return false;
        }
    }

    [HarmonyPatch(typeof(ApplyCardStats), "Pick")]
    internal static class ApplyCardStats_Pick_BombPatch
    {
        [HarmonyPriority(Priority.First)]
        private static bool Prefix(ApplyCardStats __instance)
        {
            // Outside a Bomb pick, the picked card is applied as usual. During one, its stats are
            // never applied to anyone.
            if (!BombPick.Active)
            {
                return true;
            }

            BombPick.Choose(__instance.gameObject);
            return false;
        }
    }

    /// <summary>
    /// The title of the Bomb's pick, and a button to page through the cards.
    /// </summary>
    public class BombPickUI : MonoBehaviour
    {
        private GUIStyle title;
        private GUIStyle button;

        /// <summary>
        /// This holds the cursor state from before the pick so it can be put back afterwards.
        /// cursorForced ensures the state is saved only once per pick.
        /// </summary>
        private bool cursorWasVisible;
        private bool cursorForced;

        // Hold the cursor visible while a pick is waiting on you, and put it back the way it was after.
        private void Update()
        {
            bool pickingNow = BombPick.IsLocalPicker;

            // Visibility is saved only on the frame the pick starts, so later frames don't
            // overwrite the saved value with the forced one.
            if (pickingNow && !cursorForced)
            {
                cursorWasVisible = Cursor.visible;
                Cursor.visible = true;
                cursorForced = true;
            }
            else if (!pickingNow && cursorForced)
            {
                Cursor.visible = cursorWasVisible;
                cursorForced = false;
            }

            if (!pickingNow)
            {
                return;
            }

            // R on the keyboard, or his block button.
            bool gamepad = PlayerManager.instance.GetActionsFromPlayer(BombPick.PickerId)
                                ?.Any(a => a != null && a.Block.WasPressed) ?? false;

            if (Input.GetKeyDown(KeyCode.R) || gamepad)
            {
                // NextPage checks CanCycle itself, so presses during a spawn are dropped.
                BombPick.NextPage();
            }
        }

        /// <summary>
        /// Other clients get only the title. The page button is drawn for the local picker, and
        /// only when there is more than one page.
        /// </summary>
        private void OnGUI()
        {
            if (!BombPick.Active)
            {
                return;
            }

            // Sizes are scaled against a 1080-pixel-high screen. Example: at 720 pixels high the
            // scale is 0.667, so the title font is 44 × 0.667 ≈ 29.
            float scale = Screen.height / 1080f;

            // GUI.skin can only be read inside OnGUI, which is why the styles are built here on
            // first use and not in a field initializer.
            if (title == null)
            {
                title = new GUIStyle(GUI.skin.label)
                {
                    alignment = TextAnchor.MiddleCenter,
                    fontStyle = FontStyle.Bold,
                };
                title.normal.textColor = new Color(1f, 0.55f, 0.15f);

                button = new GUIStyle(GUI.skin.button)
                {
                    alignment = TextAnchor.MiddleCenter,
                    fontStyle = FontStyle.Bold,
                };
            }

            title.fontSize = Mathf.RoundToInt(44 * scale);
            button.fontSize = Mathf.RoundToInt(34 * scale);

            string titleText = BombPick.IsLocalPicker
                ? "BOMB: PICK ONE OF YOUR CARDS TO DESTROY"
                : "A BOMB IS BEING PLANTED...";

            GUI.Label(new Rect(0, 30 * scale, Screen.width, 60 * scale), titleText, title);

            if (!BombPick.IsLocalPicker || BombPick.PageCount <= 1)
            {
                return;
            }

            float width = 760f * scale;
            float height = 84f * scale;
            var rect = new Rect((Screen.width - width) / 2f, 100 * scale, width, height);

            // The button shows but can't be pressed while a page is spawning. GUI.enabled is set
            // back to true afterwards so later GUI drawing isn't greyed out.
            GUI.enabled = BombPick.CanCycle;
            string text = $"NEXT {BombPick.PageSize} CARDS  >>   (page {BombPick.Page + 1} of {BombPick.PageCount})   [R / Block]";
            if (GUI.Button(rect, text, button))
            {
                BombPick.NextPage();
            }

            GUI.enabled = true;
        }
    }
}
