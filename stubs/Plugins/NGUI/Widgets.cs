// Stands in for the NGUI interface library: widgets, sprites, labels, textures and atlases.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int depth;
    public Color color = Color.white;
    public bool hidden;

    // Sets the widget's scale to its natural pixel size where that size is known.
    public virtual void MakePixelPerfect()
    {
    }
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;

    // The sprite's size comes from its atlas; a sprite the atlas does not know keeps its scale.
    public override void MakePixelPerfect()
    {
        UIAtlas.Sprite sprite = atlas != null ? atlas.GetSprite(spriteName) : null;
        if (sprite != null)
        {
            transform.localScale = new Vector3(sprite.width, sprite.height, 1f);
        }
    }
}

public class UISlicedSprite : UISprite
{
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public bool shrinkToFit;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour
{
    public class Sprite
    {
        public string name;
        public int width;
        public int height;
    }

    public Material spriteMaterial;
    public List<Sprite> spriteList = new List<Sprite>();

    public Sprite GetSprite(string name)
    {
        foreach (Sprite sprite in spriteList)
        {
            if (sprite != null && sprite.name == name)
            {
                return sprite;
            }
        }
        return null;
    }
}
