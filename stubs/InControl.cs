// Stand-in for InControl: an action set whose actions know the frame they were pressed in.
using UnityEngine;

namespace InControl
{
    public abstract class PlayerActionSet
    {
    }

    public class PlayerAction
    {
        private int pressedFrame = -1;
        public bool WasPressed => pressedFrame == Time.frameCount;

        /// <summary>A press that the next frame sees.</summary>
        public void Press() => pressedFrame = Time.frameCount + 1;
    }
}
