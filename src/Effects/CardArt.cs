/*
 * Turns embedded PNG resources into UI Image objects keyed by card name, and caches each one. Get
 * builds the object from the bytes that ReadResource pulls from this assembly's manifest and keeps
 * it across scene loads. It returns null, with a warning, when no resource matches.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace StinkyCards.Effects
{
    /// <summary>
    /// Card art loaded from the embedded PNGs: one object per card name, 1100x865.
    /// </summary>
    internal static class CardArt
    {
        private const float ArtWidth = 1100f;
        private const float ArtHeight = 865f;
        private const int ArtLayer = 10;
        private static readonly Dictionary<string, GameObject> Loaded = new Dictionary<string, GameObject>();

        public static GameObject Get(string name)
        {
            // A destroyed Unity object compares equal to null, so a cached entry that was
            // destroyed is rebuilt rather than returned.
            if (Loaded.TryGetValue(name, out var loaded) && loaded != null)
            {
                return loaded;
            }

            var png = ReadResource($"StinkyCards.art.{name}.png");
            if (png == null)
            {
                Debug.LogWarning($"[StinkyCards] No art for '{name}'.");
                return null;
            }

            // The 2x2 size is only a starting size, because LoadImage resizes the texture to the
            // PNG's own dimensions.
            var texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            texture.LoadImage(png);

            // The sprite covers the whole texture, with its pivot at the centre.
            var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

            var art = new GameObject("StinkyCards_Art_" + name, typeof(RectTransform))
            {
                layer = ArtLayer,
            };
            Object.DontDestroyOnLoad(art);

            var rect = (RectTransform) art.transform;
            // Every image gets the same fixed box. preserveAspect then fits art of another shape
            // inside it without stretching.
            rect.sizeDelta = new Vector2(ArtWidth, ArtHeight);

            var image = art.AddComponent<Image>();
            image.sprite = sprite;
            image.preserveAspect = true;
            // With raycasts off, the image can't block clicks meant for the UI behind it.
            image.raycastTarget = false;

            Loaded[name] = art;
            return art;
        }

        private static byte[] ReadResource(string resourceName)
        {
            var assembly = Assembly.GetExecutingAssembly();
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                // A missing resource name gives a null stream here, which Get reports as no art.
                if (stream == null)
                {
                    return null;
                }

                using (var buffer = new System.IO.MemoryStream())
                {
                    stream.CopyTo(buffer);
                    return buffer.ToArray();
                }
            }
        }
    }
}
