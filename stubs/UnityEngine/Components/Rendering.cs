// Stand-in for UnityEngine renderers, Material/Shader, Sprite and Texture2D (engine): keep the values set on them, draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material shared;
        [NonSerialized] Material instance;
        bool enabledValue = true;
        public bool enabled { get => enabledValue; set => enabledValue = value; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        /// <summary>
        /// Kept apart from sortingLayerID here, whereas in Unity setting either one changes the
        /// other, since both name the same layer.
        /// </summary>
        public string sortingLayerName { get; set; } = "Default";
        public Material sharedMaterial { get { return shared ?? (shared = new Material((Shader)null) { name = "Default-Material" }); } set { shared = value; instance = null; } }
        // The engine hands each renderer its own copy on first access of `material`.
        public Material material
        {
            // The copy keeps the shared material's name here, while Unity gives the instance the
            // name with an " (Instance)" suffix.
            get { if (instance == null) { instance = new Material(sharedMaterial); shared = instance; } return instance; }
            set { shared = value; instance = value; }
        }
        protected virtual Vector3 LocalSize => Vector3.zero;
        protected virtual Vector3 LocalCenter => Vector3.zero;
        public Bounds bounds
        {
            get
            {
                // Rotation is ignored here: the box is the local sprite box scaled and moved.
                // Unity's world bounds enclose the rotated renderer, so they grow when a sprite is
                // turned.
                var t = transform; var s = t.lossyScale; var c = LocalCenter; var z = LocalSize;
                return new Bounds(t.position + Vector3.Scale(c, s), new Vector3(Math.Abs(z.x * s.x), Math.Abs(z.y * s.y), Math.Abs(z.z * s.z)));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        Sprite spriteValue; Vector2? sizeValue;
        public Sprite sprite { get => spriteValue; set => spriteValue = value; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get => sizeValue ?? (spriteValue != null ? (Vector2)spriteValue.bounds.size : Vector2.zero); set => sizeValue = value; }
        protected override Vector3 LocalSize => spriteValue != null ? spriteValue.bounds.size : Vector3.zero;
        protected override Vector3 LocalCenter => spriteValue != null ? spriteValue.bounds.center : Vector3.zero;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        // Prefabs set the point count in the editor; here it grows to the highest index set.
        Vector3[] positions = new Vector3[2];
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, Math.Max(0, value)); }
        public void SetPosition(int index, Vector3 position) { if (index >= positions.Length) positionCount = index + 1; positions[index] = position; }
        public Vector3 GetPosition(int index) => index < positions.Length ? positions[index] : Vector3.zero;
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public float widthMultiplier { get; set; } = 1;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            if (source == null) return;
            name = source.name; shader = source.shader;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
            foreach (var kv in source.vectors) vectors[kv.Key] = kv.Value;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
        }
        /// <summary>
        /// Nothing in this class ever stores a float: the copy constructor copies only from another
        /// empty table. GetFloat therefore gives 0 for every name, where Unity returns the
        /// material's value.
        /// </summary>
        public float GetFloat(string n) => floats.TryGetValue(n, out var v) ? v : 0f;
        public void SetVector(string n, Vector4 v) => vectors[n] = v;
        public Vector4 GetVector(string n) => vectors.TryGetValue(n, out var v) ? v : Vector4.zero;
        // Texture offset/scale are kept as one vector (scale.xy, offset.zw) per texture, like the engine's _ST values.
        Vector4 ST(string n) => vectors.TryGetValue(n + "_ST", out var v) ? v : new Vector4(1, 1, 0, 0);
        public void SetTextureOffset(string n, Vector2 o) { var v = ST(n); v.z = o.x; v.w = o.y; vectors[n + "_ST"] = v; }
        public void SetTextureScale(string n, Vector2 s) { var v = ST(n); v.x = s.x; v.y = s.y; vectors[n + "_ST"] = v; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public float pixelsPerUnit { get; private set; } = 100;
        public Vector2 pivot { get; private set; }
        internal Sprite() { }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
            => new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture != null ? texture.name : "" };
        public Bounds bounds
        {
            get
            {
                var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f);
                var center = new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0);
                return new Bounds(center, size);
            }
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        byte[] encoded;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // Reads the size from PNG or JPEG data, as the engine replaces the texture with the image.
        public bool LoadImage(byte[] data)
        {
            if (!ImageCodec.TryReadSize(data, out int w, out int h)) return false;
            width = w; height = h; encoded = data;
            return true;
        }
        /// <summary>
        /// A texture not loaded from PNG data, such as a new or JPEG-loaded one, encodes as a fully
        /// transparent RGBA image of its size. Unity encodes the texture's actual pixels.
        /// </summary>
        public byte[] EncodeToPNG() => encoded != null && ImageCodec.IsPng(encoded) ? (byte[])encoded.Clone() : ImageCodec.BlankPng(width, height);
        // No JPEG encoder here: data loaded as JPEG is returned as is, anything else as PNG.
        public byte[] EncodeToJPG() => encoded != null && !ImageCodec.IsPng(encoded) ? (byte[])encoded.Clone() : EncodeToPNG();
    }

    public static class ImageConversion
    {
        public static byte[] EncodeToJPG(Texture2D tex) => tex.EncodeToJPG();
        public static bool LoadImage(Texture2D tex, byte[] data) => tex.LoadImage(data);
    }

    static class ImageCodec
    {
        static readonly byte[] PngSig = { 137, 80, 78, 71, 13, 10, 26, 10 };
        public static bool IsPng(byte[] d) { if (d == null || d.Length < 24) return false; for (int i = 0; i < 8; i++) if (d[i] != PngSig[i]) return false; return true; }
        static int BE(byte[] d, int o, int n) { int v = 0; for (int i = 0; i < n; i++) v = (v << 8) | d[o + i]; return v; }
        public static bool TryReadSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (IsPng(d)) { w = BE(d, 16, 4); h = BE(d, 20, 4); return w > 0 && h > 0; }
            if (d == null || d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            int p = 2;
            while (p + 9 < d.Length)
            {
                if (d[p] != 0xFF) { p++; continue; }
                int m = d[p + 1];
                if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7) || m == 0xFF) { p += m == 0xFF ? 1 : 2; continue; }
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) { h = BE(d, p + 5, 2); w = BE(d, p + 7, 2); return w > 0 && h > 0; }
                p += 2 + BE(d, p + 2, 2);
            }
            return false;
        }
        public static byte[] BlankPng(int w, int h)
        {
            var raw = new System.IO.MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + 4 * Math.Max(w, 0)];
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            var ms = new System.IO.MemoryStream();
            ms.Write(PngSig, 0, 8);
            var ihdr = new byte[13];
            Put(ihdr, 0, w); Put(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
            Chunk(ms, "IHDR", ihdr); Chunk(ms, "IDAT", raw.ToArray()); Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }
        static void Put(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
        static void Chunk(System.IO.Stream s, string type, byte[] data)
        {
            var head = new byte[8]; Put(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8); s.Write(data, 0, data.Length);
            uint c = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) c = Crc(c, head[i]);
            foreach (var b in data) c = Crc(c, b);
            var tail = new byte[4]; Put(tail, 0, (int)~c); s.Write(tail, 0, 4);
        }
        static uint Crc(uint c, byte b) { c ^= b; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; return c; }
    }
}
