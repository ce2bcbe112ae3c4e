using System.Linq;
using UnboundLib;
using UnboundLib.Networking;
using UnityEngine;

namespace StinkyCards.Effects
{
    // "Watch the World Burn": the holder stays invincible until at most one rival team is left standing,
    // then drops dead. The owning client decides when that happens and syncs it to everyone over RPC.
    // A flickering halo marks the holder.
    public class WorldBurnEffect : MonoBehaviour
    {
        private Player player;
        private bool burnedOut;
        private float sinceRevive;
        private SpriteRenderer halo;

        public bool Invincible => !burnedOut;

        private void Start()
        {
            player = GetComponent<Player>();
            // A revive clears the burn-out, so the holder is invincible again next round.
            player.data.healthHandler.reviveAction += OnRevive;

            var glow = new GameObject("WorldBurnHalo");
            halo = glow.AddComponent<SpriteRenderer>();
            glow.transform.SetParent(transform, false);
            // An anti-aliased ring around the holder.
            halo.sprite = SpriteShapes.Ring;
            halo.sortingOrder = 50;
        }

        private void OnDestroy()
        {
            if (player != null)
                player.data.healthHandler.reviveAction -= OnRevive;
            if (halo != null)
                Destroy(halo.gameObject);
        }

        private void OnRevive()
        {
            burnedOut = false;
            sinceRevive = 0f;
        }

        private void Update()
        {
            // The burn-out check waits until 0.5 s after the last revive.
            sinceRevive += TimeHandler.deltaTime;
            float flicker = Mathf.PerlinNoise(Time.time * 6f, 0f);
            halo.enabled = !burnedOut;
            halo.color = Color.Lerp(new Color(1f, 0.25f, 0.05f, 0.7f), new Color(1f, 0.75f, 0.1f, 0.9f), flicker);
            // Flicker runs roughly from 0 to 1, so the halo scale moves between about 2.7 and
            // 2.95.
            halo.transform.localScale = Vector3.one * (2.7f + 0.25f * flicker);

            // Only the owner decides when the holder burns out, then syncs it everywhere.
            if (burnedOut || !player.data.view.IsMine || player.data.dead || !player.data.isPlaying)
                return;
            if (GameManager.instance == null || !GameManager.instance.battleOngoing || sinceRevive < 0.5f)
                return;

            // Holders of this card don't count as rivals.
            int rivals = PlayerManager.instance.players.Where(p => !p.data.dead && p.GetComponent<WorldBurnEffect>() == null).Select(p => p.teamID).Distinct().Count();
            if (rivals <= 1)
            {
                // This is set locally before the RPC, so the next frame does not send it again.
                burnedOut = true;
                NetworkingManager.RPC(typeof(WorldBurnEffect), nameof(RPCA_BurnOut), player.playerID);
            }
        }

        [UnboundRPC]
        private static void RPCA_BurnOut(int playerId)
        {
            var player = OneShots.GetPlayer(playerId);
            if (player == null)
                return;
            var effect = player.GetComponent<WorldBurnEffect>();
            if (effect != null)
                effect.burnedOut = true;
            if (!player.data.dead)
                player.data.healthHandler.InvokeMethod("RPCA_Die", Vector2.down);
        }
    }
}
