/*
 * Unity components are tested one at a time by building game objects in code and advancing frames
 * through Game. A NetworkGameobject's activeSelf is checked to follow its Active flag both ways,
 * CanHit is checked to set the animator's CanHit bool, and EaseTester to fill a LineRenderer.
 * PreviewGenerator is configured while inactive, then activated, and its texture is checked for
 * allowed colours, for unchanged output on the same seed and for changed output on a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fusion;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
    [Fact]
    public void NetworkGameobjectFollowsActive()
    {
        Game.Menu();
        new GameObject("Runner").AddComponent<NetworkRunner>();
        var net = new GameObject("Net").AddComponent<NetworkGameobject>();
        net.Active = true;
        // Each Run(0.05f) is exactly one 0.05 s tick, which gives the component one frame to apply
        // the new Active value before the next assert.
        Game.Run(0.05f);
        net.Active = false;
        Game.Run(0.05f);
        Assert.False(net.gameObject.activeSelf);
        net.Active = true;
        Game.Run(0.05f);
        Assert.True(net.gameObject.activeSelf);
    }

    [Fact]
    public void CanHitSetsTheAnimatorBool()
    {
        var animator = new GameObject("Animated").AddComponent<Animator>();
        new CanHit { CanHitDuringThisAnimation = true }.OnStateEnter(animator, default, 0);
        Assert.True(animator.GetBool("CanHit"));
    }

    [Fact]
    public void EaseTesterDrawsOutSine()
    {
        Game.Menu();
        var line = new GameObject("Line").AddComponent<LineRenderer>();
        line.gameObject.AddComponent<EaseTester>().lr = line;
        Game.Run(0.05f);
        Assert.Equal(500, line.positionCount);
        // Point 3 is expected at x = 3 and y = sin(0.6·π/2)·55, about 0.809·55 ≈ 44.5.
        Assert.Equal(new Vector3(3, MathF.Sin(0.6f * MathF.PI / 2) * 55, 0), line.GetPosition(3));
    }

    static Tile Tile(Color color)
    {
        var texture = new Texture2D(1, 1);
        texture.SetPixel(0, 0, color);
        return new Tile { sprite = new Sprite { texture = texture } };
    }

    /// <summary>
    /// Builds a layer at the given height with one BiomeTiles per tile passed, each holding that
    /// tile as its only WeightedTile.
    /// </summary>
    static GeneratedTiles Layer(float height, params Tile[] perBiome) => new GeneratedTiles
    {
        height = height,
        biomes = perBiome.Select(t => new BiomeTiles { tiles = new List<WeightedTile> { new WeightedTile { tile = t } } }).ToList(),
    };

    [Fact]
    public void PreviewGeneratorDrawsAnIslandFromItsSeed()
    {
        Game.Menu();
        Color sand = new(1, 1, 0), grass = new(0, 1, 0), forest = new(0, 0.5f, 0), background = new(0.9411765f, 0.8901961f, 0.7254902f);
        var water = Tile(Color.white);
        var obj = new GameObject("Preview");
        // Unity holds back Awake and OnEnable for components on an inactive object, so every field
        // below is set before the generator first runs at SetActive(true).
        obj.SetActive(false);
        obj.AddComponent<RawImage>();
        var generator = obj.AddComponent<PreviewGenerator>();
        generator.tex = new Texture2D(1, 1);
        generator.size = 40;
        generator.generateSeed = false;
        generator.seed = 7;
        generator.waterTile = water;
        generator.biomeHeights = new BiomeHeights { heights = new List<float> { 0.5f, 1 } };
        generator.biomeDetail = 5;
        generator.tileLayers = new List<GeneratedTiles> { Layer(-1, water, water), Layer(0.3f, Tile(sand), Tile(sand)), Layer(0.7f, Tile(grass), Tile(forest)) };
        // Baseline for the count of DebugExt.Times entries; the startup generation and the later
        // GenerateNew calls are expected to add at least three.
        int times = DebugExt.Times.Count;
        obj.SetActive(true);
        Game.Run(0.05f);

        var first = generator.tex.GetPixels();
        Assert.Equal(background, first[0]);
        Assert.Contains(Color.black, first);
        Assert.Contains(first, c => c != background && c != Color.black);
        Assert.All(first, c => Assert.Contains(c, new[] { background, Color.black, sand, grass, forest }));
        Assert.Same(generator.tex, obj.GetComponent<RawImage>().texture);

        generator.GenerateNew(false);
        Assert.Equal(first, generator.tex.GetPixels());
        // A new random seed can still come out as 7, so generation repeats until the seed differs;
        // the pixels must then change.
        do generator.GenerateNew(true);
        while (generator.seed == 7);
        Assert.True(DebugExt.Times.Count >= times + 3);
        Assert.NotEqual(first, generator.tex.GetPixels());
    }
}
