using System;
using UnityEngine;

namespace StinkyCards.Effects
{
    // Anti-aliased sprite shapes for world effects, built lazily at first use.
    public static class SpriteShapes
    {
        private static Sprite ring;
        private static Sprite blob;

        /// <summary>
        /// Alpha ramps in from 0.66 to 0.78 of the radius and out from 0.95 to 1.0, so the ring
        /// fades before the texture edge.
        /// </summary>
        public static Sprite Ring => ring ?? (ring = Make(128, d => Band(d, 0.78f, 0.95f)));
        public static Sprite Blob => blob ?? (blob = Make(128, d => 1f - Ramp(0.75f, 1f, d)));

        // Anti-aliased annulus, radii in normalized distance (0 center .. 1 edge).
        private static float Band(float d, float inner, float outer)
        {
            return Ramp(inner - 0.12f, inner, d) * (1f - Ramp(outer, outer + 0.05f, d));
        }

        // Eases from 0 to 1 as d goes from one radius to the other. Mathf.SmoothStep eases between
        // two values by t, so d is first made a 0..1 fraction of the way between the radii.
        private static float Ramp(float from, float to, float d)
        {
            return Mathf.SmoothStep(0f, 1f, (d - from) / (to - from));
        }

        private static Sprite Make(int size, Func<float, float> alpha)
        {
            var tex = new Texture2D(size, size, TextureFormat.RGBA32, false)
            {
                filterMode = FilterMode.Bilinear,
                wrapMode = TextureWrapMode.Clamp,
            };
            var pixels = new Color32[size * size];
            // For size 128 the center is 63.5. d is 1 at the middle of each edge and above 1 in
            // the corners, where both shapes give alpha 0.
            float center = (size - 1) / 2f;
            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    float d = Mathf.Sqrt((x - center) * (x - center) + (y - center) * (y - center)) / center;
                    pixels[y * size + x] = new Color(1f, 1f, 1f, Mathf.Clamp01(alpha(d)));
                }
            }
            tex.SetPixels32(pixels);
            tex.Apply();
            // Pixels per unit equals size, so each sprite spans one world unit before any scaling.
            return Sprite.Create(tex, new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f), size);
        }
    }
}
