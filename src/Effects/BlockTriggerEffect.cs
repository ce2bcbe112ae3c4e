/*
 * A counted per-player block effect. The static AddStack and RemoveStack create, count up, count
 * down and destroy it on the player's object. While the component lives, it listens to the
 * player's block event and calls the subclass's OnBlock for default-type blocks only.
 */
using UnityEngine;
using UnboundLib;

namespace StinkyCards.Effects
{
    /// <summary>
    /// Something a <see cref="BlockTrigger"/> block does, counted in <see cref="Stacks"/>. Put it on
    /// the card's prefab and stamp it over with <see cref="AddStack"/> and <see cref="RemoveStack"/>.
    /// </summary>
    public abstract class BlockTriggerEffect : MonoBehaviour
    {
        /// <summary>
        /// Copies held. AddStack on a new component takes this from 0 to 1, and RemoveStack
        /// destroys the component once it falls to 0 or below.
        /// </summary>
        public int Stacks;
        protected Player player;

        protected abstract void OnBlock();

        protected virtual void Start()
        {
            // The component must sit on the same GameObject as the Player, as AddStack puts it.
            this.player = this.GetComponent<Player>();
            this.player.data.block.BlockAction += OnBlockAction;
        }

        protected virtual void OnDestroy()
        {
            if (this.player != null)
            {
                // Unsubscribing here keeps later blocks from calling into a destroyed component.
                this.player.data.block.BlockAction -= OnBlockAction;
            }
        }

        private void OnBlockAction(BlockTrigger.BlockTriggerType triggerType)
        {
            // Other trigger types are ignored, so OnBlock runs once per ordinary block.
            if (triggerType == BlockTrigger.BlockTriggerType.Default)
            {
                OnBlock();
            }
        }

        public static void AddStack<T>(Player player) where T : BlockTriggerEffect
        {
            player.gameObject.GetOrAddComponent<T>().Stacks++;
        }

        public static void RemoveStack<T>(Player player) where T : BlockTriggerEffect
        {
            var existing = player.GetComponent<T>();
            if (existing != null)
            {
                existing.Stacks--;
                if (existing.Stacks <= 0)
                {
                    Destroy(existing);
                }
            }
        }
    }
}
