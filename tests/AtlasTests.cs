/*
 * Checks how ManagedAtlas loads and unloads an atlas texture. A texture stays loaded while any
 * widget retains it, and it can come from the resources folder, a DLC address or a quality
 * subfolder. Png writes minimal image files whose width is then read back from the material.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using Assets.Scripts.AstroLords.Config;
using UnityEngine;
using Xunit;

public class AtlasTests : GameTest
{
    private readonly UIAtlas _atlas;

    public AtlasTests()
    {
        // Each test gets a new atlas with an empty material, since xUnit builds the class anew per
        // test.
        _atlas = Add<UIAtlas>("spriteMaterial", new Material());
    }

    [Fact]
    public void AnAtlasTextureStaysLoadedWhileAWidgetRetainsIt()
    {
        Png(64, Dir, "Atlases", "ui.png");
        Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", Dir);
        ManagedAtlas managed = new ManagedAtlas(_atlas, "Atlases/ui", true);
        UISprite first = Add<UISprite>("hidden", true);
        UISprite second = Add<UISprite>();
        managed.Retain(first);
        managed.Retain(second);
        // Retaining shows a hidden widget.
        Assert.False(first.hidden);
        Assert.Equal(64, _atlas.spriteMaterial.mainTexture.width);

        managed.Release(first);
        // A second release of the same widget must not count against the other retainer.
        managed.Release(first);
        Assert.NotNull(_atlas.spriteMaterial.mainTexture);
        managed.Release(second);
        Assert.Null(_atlas.spriteMaterial.mainTexture);

        // With false as the last argument, retaining loads nothing.
        new ManagedAtlas(_atlas, "Atlases/ui", false).Retain(first);
        Assert.Null(_atlas.spriteMaterial.mainTexture);
    }

    [Fact]
    public void ADlcPreloadUnhidesTheWidgetsOrUnloadsWhenNoneIsLeft()
    {
        Png(128, Dir, "dlc", "ships");
        AppGlobalVariables.UseDLC = true;
        AppGlobalVariables.DlcUrl = "file://" + Dir + "/dlc/";
        ManagedAtlas managed = new ManagedAtlas(_atlas, "Atlases/ships", true);
        UISprite first = Add<UISprite>();
        UISprite second = Add<UISprite>();
        managed.Retain(first);
        managed.Release(first);
        // Released before its load completes, so the load must end with nothing kept.
        Frames(2);
        Assert.False(managed.IsTexturePreloaded);
        Assert.Null(_atlas.spriteMaterial.mainTexture);

        managed.Retain(first);
        managed.Retain(second);
        // While the preload runs, both widgets stay hidden; once it is done, they are shown.
        Assert.True(first.hidden && second.hidden && managed.IsTexturePreloading);
        Frames(2);
        Assert.False(first.hidden || second.hidden);
        Assert.Equal(128, _atlas.spriteMaterial.mainTexture.width);
    }

    [Fact]
    public void AQualityReloadTakesTheChosenQualitysTextureAndRestoredNamesStay()
    {
        // Quality 0 is expected to pick the Low folder, whose texture is 16 wide.
        Png(16, Dir, "Low", "Full", "Atlases", "ui.png");
        Png(64, Dir, "High", "Full", "Atlases", "ui.png");
        Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", Dir);
        PlayerPrefs.SetInt("ResourceQuality", 0);
        new ManagedAtlas(_atlas, "Atlases/ui", true).UpdateTextureQuality();
        Assert.Equal(16, _atlas.spriteMaterial.mainTexture.width);

        Assert.False(ManagedAtlas.GetAtlasRestored("ui"));
        ManagedAtlas.SetAtlasRestored("ui");
        Assert.True(ManagedAtlas.GetAtlasRestored("ui"));
    }

    /// <summary>
    /// Writes only what a size reader needs: "PNG" from offset 1, and the width as both width and
    /// height, big-endian at offsets 16 and 20 as in a PNG header chunk.
    /// </summary>
    private static void Png(int width, params string[] path)
    {
        byte[] png = new byte[24];
        "PNG"u8.CopyTo(png.AsSpan(1));
        BinaryPrimitives.WriteInt32BigEndian(png.AsSpan(16), width);
        BinaryPrimitives.WriteInt32BigEndian(png.AsSpan(20), width);
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(path)));
        File.WriteAllBytes(Path.Combine(path), png);
    }
}
