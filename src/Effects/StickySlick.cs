using UnityEngine;

namespace StinkyCards.Effects
{
    // A sticky slick left by Sticky Bandit: every frame it slows each living enemy of its owner that stands in it.
    // It stays until the point ends.
    public class StickySlick : MonoBehaviour
    {
        public const float Slow = 0.5f;

        public Player Owner;
        public float Radius;

        private void Start()
        {
            var sprite = gameObject.AddComponent<SpriteRenderer>();
            sprite.sprite = SpriteShapes.Blob;
            sprite.color = new Color(0.45f, 0.75f, 0.2f, 0.8f);
            // The blob spans one world unit, so the scale is the slick's diameter.
            transform.localScale = Vector3.one * (Radius * 2f);
        }

        private void Update()
        {
            foreach (var p in PlayerManager.instance.players)
            {
                if (!p.data.dead && p.teamID != Owner.teamID && Vector2.Distance(p.transform.position, transform.position) <= Radius)
                    p.data.stats.RPCA_AddSlow(Slow, false);
            }
        }

        public static void ClearAll()
        {
            foreach (var slick in FindObjectsOfType<StickySlick>())
                Destroy(slick.gameObject);
        }
    }
}
