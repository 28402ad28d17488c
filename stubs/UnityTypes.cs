// Stand-in for Unity's value types, maths, images, animation and tilemaps (UnityEngine, UnityEngine.Tilemaps).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => default;
        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => new(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    }

    public record struct Vector3(float x, float y, float z);
    /// <summary>
    /// identity is the all-zero struct here, while Unity's identity has w equal to 1.
    /// </summary>
    public struct Quaternion { public static Quaternion identity => default; }

    public record struct Color(float r, float g, float b, float a = 1)
    {
        public static Color black => new(0, 0, 0);
        public static Color white => new(1, 1, 1);
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public static int RoundToInt(float f) => (int)MathF.Round(f);
        public static int FloorToInt(float f) => (int)MathF.Floor(f);
        public static float Round(float f) => MathF.Round(f);
        public static float Abs(float f) => MathF.Abs(f);
        public static int Abs(int i) => Math.Abs(i);
        public static float Max(float a, float b) => MathF.Max(a, b);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Sin(float f) => MathF.Sin(f);

        // 2D gradient noise (Perlin), in [0, 1]
        static int[] perm = Enumerable.Range(0, 256).OrderBy(i => (i * 1103515245 + 12345) & 0x7fffffff).ToArray();

        /// <summary>
        /// The permutation table and gradients here differ from Unity's, so the same coordinates
        /// give different noise values than Unity would.
        /// </summary>
        public static float PerlinNoise(float x, float y)
        {
            int xi = (int)MathF.Floor(x), yi = (int)MathF.Floor(y);
            float xf = x - xi, yf = y - yi, u = Fade(xf), v = Fade(yf);
            float bottom = Lerp(Grad(Hash(xi, yi), xf, yf), Grad(Hash(xi + 1, yi), xf - 1, yf), u);
            float top = Lerp(Grad(Hash(xi, yi + 1), xf, yf - 1), Grad(Hash(xi + 1, yi + 1), xf - 1, yf - 1), u);
            return Math.Clamp((Lerp(bottom, top, v) + 1) / 2, 0, 1);
        }

        static int Hash(int x, int y) => perm[(perm[x & 255] + y) & 255];
        static float Grad(int h, float x, float y) => ((h & 1) == 0 ? x : -x) + ((h & 2) == 0 ? y : -y);
        static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);
        static float Lerp(float a, float b, float t) => a + (b - a) * t;
    }

    public static class Random
    {
        static System.Random random = new();
        public static float value => (float)random.NextDouble();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public enum FilterMode { Point, Bilinear }
    public class Texture : Object { public int width, anisoLevel; public FilterMode filterMode; }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) => Resize(width, height);
        public bool Resize(int width, int height) { this.width = width; pixels = new Color[width * height]; return true; }
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        public Color[] GetPixels() => (Color[])pixels.Clone();
        /// <summary>
        /// Apply does nothing in this stub, and pixels set with SetPixel can be read back at once;
        /// Unity's Apply uploads those changes to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object { public Texture2D texture; }
    public class CanvasGroup : Behaviour { public float alpha = 1; public bool interactable = true, blocksRaycasts = true, ignoreParentGroups; }

    public class LineRenderer : Component
    {
        Vector3[] points = new Vector3[0];
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public void SetPositions(Vector3[] positions) => Array.Copy(positions, points, Math.Min(positions.Length, points.Length));
        public Vector3 GetPosition(int index) => points[index];
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public struct AnimatorStateInfo { }
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tile : Object { public Sprite sprite; }
    public class Tilemap : Component { }
}
