/*
 * Draws a small island map preview into a texture shown by a RawImage. Generate builds a falloff
 * mask that rises toward the borders and subtracts it from Perlin height noise. For every pixel it
 * picks a tile from a height layer and a second biome noise, then paints that tile's average
 * sprite color. A second pass outlines land by painting black every background pixel that touches
 * a non-background pixel. Tile layers are initialised in Awake and OnValidate before any
 * generation uses them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class PreviewGenerator : MonoBehaviour
{
    public Texture2D tex;

    [Header("General")]
    public int size = 60;
    public float detail = 3;

    [Header("Seed")]
    public bool generateSeed = true;
    [DisplayWithoutEdit] public int seed = 0;

    [Header("Tiles")]
    [FormerlySerializedAs("tiles")]
    public List<GeneratedTiles> tileLayers;
    public Tile waterTile;

    RawImage image;
    /// <summary>
    /// Caches each tile's averaged color, so a sprite's pixels are summed only once per tile.
    /// </summary>
    Dictionary<Tile, Color> tcol = new Dictionary<Tile, Color>();

    /// <summary>
    /// Background color, used for water and for the pixels the outline pass examines.
    /// </summary>
    Color BG = new Color(0.9411765f, 0.8901961f, 0.7254902f);

    [Header("Biomes")]
    public BiomeHeights biomeHeights;
    public float biomeDetail;

    [Header("Falloff")]
    [FormerlySerializedAs("falloffvar3")] public float falloffPower = 3;
    [FormerlySerializedAs("fallofvar4")] public float falloffNeg = 2.2f;

    [Header("Debug")]
    public bool recordTime = false;
    public bool regenerateOnValidate = false;

    void Awake()
    {
        foreach (var t in tileLayers)
            t.Init();
    }

    void Start()
    {
        image = GetComponent<RawImage>();

        if (generateSeed)
        {
            // Gives a magnitude from 0 to 1000, which the next line negates half the time.
            seed = Mathf.RoundToInt(Random.value * 1000);
            seed = (Random.value > 0.5 ? seed : -seed);
        }

        Generate();
    }

    void OnValidate()
    {
        foreach (var t in tileLayers)
            t.Init();

        if (!Application.isPlaying)
            return;

        if (regenerateOnValidate)
            Generate();
    }

    #region Main Generation
    void Generate()
    {
        float timer = Time.realtimeSinceStartup;

        size = Mathf.Abs(size);

        #region Falloff Calc
        // Falloff map generation
        float[,] falloff = new float[size, size];
        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                // Maps column 0 to -1 and column size-1 to just under 1, so v is the distance to
                // the nearer border on a square scale.
                float x = (float)j / size * 2 - 1;
                float y = (float)i / size * 2 - 1;
                float v = Mathf.Max(Mathf.Abs(x), Mathf.Abs(y));
                // At the centre v is 0, so f is 0. At the border v is 1, the second term becomes 0
                // and f is 1. falloffPower sets how sharply f climbs between the two. f crosses
                // one half at v = falloffNeg / (1 + falloffNeg), about 0.69 for 2.2.
                float f = Mathf.Pow(v, falloffPower) / (Mathf.Pow(v, falloffPower) + Mathf.Pow(falloffNeg - falloffNeg * v, falloffPower));
                falloff[j, i] = f;
            }
        }
        #endregion

        tex.Resize(size, size);
        Color[,] pxls = new Color[size, size];
        tex.Apply();

        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                // Height is noise minus falloff, so the edges sink low. The seed offsets both
                // noise lookups, so different seeds sample different areas.
                GenerateTile(i, j, Mathf.PerlinNoise(i / detail + seed, j / detail + seed) - falloff[i, j], Mathf.PerlinNoise(i / biomeDetail + seed, j / biomeDetail + seed), ref pxls);
            }
        }

        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                Color p = pxls[i, j];
                // Only background pixels can become outline.
                if (p != BG)
                    continue;

                if (CheckEdge(ref pxls, ref i, ref j))
                {
                    // The color array keeps the background value, so a pixel blackened here still
                    // reads as background to its neighbours' checks. This keeps outlines one pixel
                    // wide.
                    pxls[i, j] = p;
                    tex.SetPixel(i, j, Color.black);
                }
            }
        }
        tex.anisoLevel = 1;
        tex.filterMode = FilterMode.Point;
        tex.Apply();

        image.texture = tex;

        float delta = Time.realtimeSinceStartup - timer;
        // Rounds to two decimals, so 0.1234 becomes 0.12.
        delta = Mathf.Round(delta * 100) / 100;
        if (recordTime) print(string.Format("Generating took {0} seconds.", delta));
        DebugExt.SaveTime(delta);
    }

    bool CheckEdge(ref Color[,] colors, ref int x, ref int y)
    {
        bool sw = LookAt(x - 1, y - 1, ref colors);
        bool se = LookAt(x + 1, y - 1, ref colors);
        bool ne = LookAt(x + 1, y + 1, ref colors);
        bool nw = LookAt(x - 1, y + 1, ref colors);
        bool e = LookAt(x + 1, y, ref colors);
        bool w = LookAt(x - 1, y, ref colors);
        bool n = LookAt(x, y + 1, ref colors);
        bool s = LookAt(x, y - 1, ref colors);
        // True when any of the eight neighbours holds a tile color.
        if (!(sw || se || ne || nw || e || w || n))
            return s;
        return true;
    }

    bool LookAt(int _x, int _y, ref Color[,] colors)
    {
        if (_x < 0 || _y < 0)
            return false;
        // Neighbours outside the array count as background, so the map border alone never triggers
        // an outline.
        if (_x > colors.GetLength(0) - 1 || _y > colors.GetLength(1) - 1)
            return false;
        Color c = colors[_x, _y];
        return c != BG && c != Color.black;
    }

    void GenerateTile(int x, int y, float h, float b, ref Color[,] pixels)
    {
        // The layer comes from the height, and the tile within it from the biome noise and
        // biomeHeights.
        GeneratedTiles tiles = tileLayers.GetClosest(h);
        Tile t = tiles.GetTiles(b, biomeHeights).GetItem();
        var color = GetTileColor(t, ref pixels);
        pixels[x, y] = color;
        tex.SetPixel(x, y, color);
    }

    Color GetTileColor(Tile t, ref Color[,] pixels)
    {
        if (tcol.TryGetValue(t, out Color p))
            return p;
        // Water maps to the background color and is not cached.
        if (t == waterTile)
            return BG;
        Texture2D tex = t.sprite.texture;
        Color[] colors = tex.GetPixels();
        float r = 0, g = 0, b = 0;
        for (int z = 0; z < colors.Length; z++)
        {
            r += colors[z].r;
            g += colors[z].g;
            b += colors[z].b;
        }
        int len = colors.Length;
        // The mean of all sprite pixels, with alpha left at one. For example, one red and one blue
        // pixel give (0.5, 0, 0.5).
        Color col = new Color(r / len, g / len, b / len);
        tcol.Add(t, col);
        return col;
    }
    #endregion

    #region External Generation
    public void GenerateNew(bool newSeed)
    {
        // Does nothing in edit mode.
        if (!Application.isPlaying)
            return;
        if (newSeed)
        {
            seed = Mathf.RoundToInt(Random.value * 1000);
            seed = (Random.value > 0.5 ? seed : -seed);
        }
        Generate();
    }
    #endregion
}
