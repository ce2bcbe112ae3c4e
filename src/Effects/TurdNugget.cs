using UnityEngine;

namespace StinkyCards.Effects
{
    // Shiny Turd's nugget: it gleams where it was dropped, and three seconds later it turns into the vanilla explosion,
    // which hurts its spawner as well as everyone else.
    public class TurdNugget : MonoBehaviour
    {
        public const float Fuse = 3f;

        public Player Spawner;
        public float BlastScale;

        private float lit;

        private void Start()
        {
            var sprite = gameObject.AddComponent<SpriteRenderer>();
            sprite.sprite = SpriteShapes.Blob;
            sprite.color = new Color(1f, 0.8f, 0.15f);
            transform.localScale = Vector3.one * 0.6f;
        }

        private void Update()
        {
            lit += TimeHandler.deltaTime;
            if (lit < Fuse)
                return;

            var blast = VanillaFx.SpawnInactive(VanillaFx.Explosion, transform.position, Spawner);
            blast.transform.localScale *= BlastScale;
            // ignoreTeam stays off, so the spawner's own team is hurt too.
            blast.GetComponent<Explosion>().ignoreTeam = false;
            VanillaFx.Activate(blast);
            Destroy(gameObject);
        }

        public static void ClearAll()
        {
            foreach (var nugget in FindObjectsOfType<TurdNugget>())
                Destroy(nugget.gameObject);
        }
    }
}
