// Stand-in for Unity's assets: Resources read from the Resources folder beside the build (PNG
// decoded with StbImageSharp), textures, sprites, materials, and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using StbImageSharp;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        Color[] pixels; // bottom row first, as Unity stores them

        internal static Texture2D Decode(string name, byte[] png)
        {
            var image = ImageResult.FromMemory(png, ColorComponents.RedGreenBlueAlpha);
            var tex = new Texture2D { name = name, width = image.Width, height = image.Height, pixels = new Color[image.Width * image.Height] };
            for (int y = 0; y < tex.height; y++)
                for (int x = 0; x < tex.width; x++)
                {
                    int i = ((tex.height - 1 - y) * tex.width + x) * 4;
                    tex.pixels[y * tex.width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
                }
            return tex;
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++) Array.Copy(pixels, (y + row) * width + x, block, row * blockWidth, blockWidth);
            return block;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// pivot and pixelsPerUnit are ignored, so the sprite keeps only its texture, rect and
        /// name; Unity stores both and uses them for the sprite's bounds.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new() { name = texture.name, texture = texture, rect = rect };
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, Color> colors = new();
        internal Material(string name) => this.name = name;
        public Material(Material source) : this(source.name) => colors = new(source.colors);
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string property, Color value) => colors[property] = value;
        public Color GetColor(string property) => colors.GetValueOrDefault(property, Color.white);
    }

    public class AsyncOperation
    {
        public virtual bool isDone => true;
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new();

        public static Object Load(string path) => Load<Object>(path);
        /// <summary>
        /// The asset is loaded at once and isDone is always true, whereas Unity's LoadAsync may
        /// still be loading for some frames after the call.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => new() { asset = Load<T>(path) };

        // The same asset is handed out for the same path, as Unity does.
        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue((path, typeof(T)), out var asset)) loaded[(path, typeof(T))] = asset = Read(path, typeof(T));
            return asset as T;
        }

        static Object Read(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path), name = Path.GetFileName(path);
            foreach (var ext in new[] { ".json", ".txt", ".xml" })
                if (File.Exists(file + ext)) return new TextAsset { name = name, text = File.ReadAllText(file + ext) };
            if (File.Exists(file + ".mat")) return new Material(name);
            if (!File.Exists(file + ".png")) return null;
            var tex = Texture2D.Decode(name, File.ReadAllBytes(file + ".png"));
            return type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new() { IncludeFields = true };
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
