/*
 * Checks the NGUI helper extensions. Adding a sprite reuses one already on the object, takes a
 * depth above every widget under it, and sizes itself from the atlas. The child search lists
 * matching components depth first, root and inactive ones included.
 */
using AstroLords.UI.Shop.Helper;
using UnityEngine;
using Xunit;

public class SpriteTests : GameTest
{
    [Fact]
    public void TheSpriteHelpersReuseASpriteTakeTheNextDepthAndTheAtlasSize()
    {
        UISprite existing = Add<UISprite>("atlas", WidgetTests.Atlas("icon", 32, 16), "depth", 2);
        NGUITools.AddWidget<UILabel>(existing.gameObject).depth = 6;
        UISprite sprite = NGUIToolsHelper.AddUISprite("icon", Vector3.one, new Vector3(5f, 0f, 0f), existing.gameObject);
        Assert.Same(existing, sprite);
        // Label depth 6 is the highest under the object, so the sprite takes 7. Its scale comes
        // from the atlas icon size, 32 by 16.
        Assert.Equal(7, sprite.depth);
        Assert.Equal("icon", sprite.spriteName);
        Assert.Equal(new Vector3(32f, 16f, 1f), sprite.transform.localScale);
        Assert.Equal(new Vector3(5f, 0f, 0f), sprite.transform.localPosition);

        UISlicedSprite frame = NGUIToolsHelper.AddUISlicedSprite("frame", new Vector3(4f, 4f, 1f), Vector3.zero, existing.gameObject);
        Assert.Same(existing.transform, frame.transform.parent);
        // The sliced sprite is a new child whose depth is one above the sprite's 7.
        Assert.Equal(8, frame.depth);
        Assert.Equal(new Vector3(4f, 4f, 1f), frame.transform.localScale);
    }

    [Fact]
    public void TheComponentSearchWalksTheTreeDepthFirstFromItsRoot()
    {
        UISprite root = Add<UISprite>();
        UILabel label = NGUITools.AddWidget<UILabel>(root.gameObject);
        UISprite inner = NGUITools.AddWidget<UISprite>(label.gameObject);
        UITexture texture = NGUITools.AddWidget<UITexture>(root.gameObject);
        texture.gameObject.SetActive(false);
        // The order is root, label, the sprite under the label, and then the inactive texture.
        Assert.Equal(new UIWidget[] { root, label, inner, texture }, root.gameObject.GetAllChilds<UIWidget>());
        Assert.Equal(new[] { root, inner }, root.transform.GetAllChilds<UISprite>());
        Assert.Empty(label.transform.GetAllChilds<UITexture>());
    }
}
