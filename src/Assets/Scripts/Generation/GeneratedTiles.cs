/*
 * Weighted tile pools for generation: Init repeats each tile weight times per biome, and GetTiles
 * returns the pool whose index BiomeHeights picks for a value; Init must run before GetTiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Tilemaps;

[Serializable]
public class WeightedTile
{
    public Tile tile;
    public int weight = 1;
}

[Serializable]
public class BiomeTiles
{
    public List<WeightedTile> tiles;
}

[Serializable]
public class GeneratedTiles
{
    public float height;
    public List<BiomeTiles> biomes;
    List<List<Tile>> pools;

    public void Init()
    {
        pools = biomes.Select(b => b.tiles.SelectMany(t => Enumerable.Repeat(t.tile, t.weight)).ToList()).ToList();
    }

    public List<Tile> GetTiles(float b, BiomeHeights biomeHeights) => pools[biomeHeights.GetBiome(b)];
}

[Serializable]
public class BiomeHeights
{
    public List<float> heights;

    public int GetBiome(float b)
    {
        // The first threshold at or above b wins: heights [0.3, 0.7] give 1 for b = 0.5, and b =
        // 0.9 matches none and falls to the last, 1.
        int i = heights.FindIndex(x => b <= x);
        return i == -1 ? heights.Count - 1 : i;
    }
}
