/*
 * Ties an atlas texture's lifetime to the widgets that retain it. When management is on, the
 * constructor unloads the texture. Retain either assigns it straight away, or hides the widget and
 * starts one preload coroutine on DLC.Instance, which assigns the texture and unhides every
 * waiting widget. Releasing the last widget unloads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.AstroLords.Config;

public class ManagedAtlas
{
    private readonly string _texturePath;
    private readonly string _textureName;
    private readonly UIAtlas _atlas;

    private List<UIWidget> _senders;
    private bool _manageAtlas;

    public ManagedAtlas(UIAtlas atlas, string texturePath, bool manageAtlas)
    {
        _texturePath = texturePath;
        // The derived name keys every DLC call, while the path drives loading.
        _textureName = AtlasManager.TexturePathToTextureName(_texturePath);
        _atlas = atlas;
        _senders = new List<UIWidget>();
        _manageAtlas = manageAtlas;

        #region Setting on runtime to loadup the DLC
        if (manageAtlas)
        {
            // The texture is dropped now so it loads only once a widget retains it.
            Resources.UnloadAsset(_atlas.spriteMaterial.mainTexture);
        }
        #endregion

    }
    
    private static List<string> _restoredAtlases = new List<string>();
    
    public UIAtlas Atlas { get { return _atlas; } }

    public void Retain(UIWidget sender)
    {
        // Unmanaged atlases ignore retain and release, so _senders stays empty.
        if (!_manageAtlas) return;
     
        // Each call adds an entry, so a widget retained twice must be released twice before the
        // count reaches zero.
        _senders.Add(sender);

        #region Logic to managed the DLC Uses
        if (!AppGlobalVariables.UseDLC || IsTexturePreloaded)
        {
            sender.hidden = false;
            SetTextureToMaterial();
        }
        else
        {
            sender.hidden = true;
            // Only one preload runs per texture; later callers just stay hidden until it finishes.
            if (!IsTexturePreloading)
            {
                DLC.Instance.StartCoroutine(PreloadingTextureAndSettingIt());
            }
        }
        #endregion

    }

    public void Release(UIWidget sender)
    {
        if (!_manageAtlas) return;

        // Releasing a widget that was never retained does nothing.
        if (_senders.Contains(sender))
        {
            _senders.Remove(sender);
            if (_senders.Count == 0)
            {
                #region Logic to managed the DLC Uses
                // While a preload is still running, nothing is unloaded here; the coroutine checks
                // the count when it ends.
                if (!AppGlobalVariables.UseDLC || IsTexturePreloaded)
                {
                    UnloadTexture();
                }
                #endregion
            }
        }
    }

    #region Coroutines for the DLC controller
    public IEnumerator PreloadingTextureAndSettingIt()
    {
        
		// A null result means there is nothing to wait for, so the code goes straight on.
		Coroutine preloadTexture = DLC.Preload(_textureName, false);
		if(preloadTexture != null)
		{
        	yield return preloadTexture;
		}
        // Every widget may have been released during the wait; in that case the texture is
        // unloaded instead of assigned.
        if (!_manageAtlas || _senders.Count > 0)
        {
            SetTextureToMaterial();
        }
        else
        {
            UnloadTexture();
        }
    }

    private void SetTextureToMaterial()
    {
        _atlas.spriteMaterial.mainTexture = DLC.Load(_texturePath, _textureName, typeof(Texture2D)) as Texture2D;

        // If loading gave null, the widgets stay hidden.
        if (_atlas.spriteMaterial.mainTexture != null)
        {
            foreach (UIWidget sender in _senders)
            {
                sender.hidden = false;
            }
        }
    }

    //Unloads the current atlas texture
    public void UnloadTexture()
    {
        if (AppGlobalVariables.UseDLC)
            DLC.Unload(_textureName);
        else
            Resources.UnloadAsset(Atlas.spriteMaterial.mainTexture);

        Atlas.spriteMaterial.mainTexture = null;
    }

    public void UpdateTextureQuality()
    {
        UnloadTexture();

        // For example, quality "HD" with path "Atlases/Ship" gives "HD/Full/Atlases/Ship", which
        // is loaded from Resources whatever the DLC setting.
        string q = QualityResourcesController.GetCurrResourceQuality() + "/Full/" + _texturePath;
        
        var t = Resources.Load(q, typeof(Texture2D)) as Texture2D;

        _atlas.spriteMaterial.mainTexture = t;

    }

    public bool IsTexturePreloaded
    { get { return DLC.IsAvailable(_textureName); } }

    public bool IsTexturePreloading
    { get { return DLC.IsPreloading(_textureName); } }

    public float PreloadingProgress
    { get { return DLC.GetAssetPreloadingProgress(_textureName); } }

    public bool IsCached
    { get { return DLC.IsAssetBundleCached(_textureName); } }

    #endregion


    /// <summary>
    /// The restored list is static, so it is shared by all instances.
    /// </summary>
    public static bool GetAtlasRestored(string atlasName)
    {
        return _restoredAtlases.Contains(atlasName);
    }
    
    public static void SetAtlasRestored(string atlasName)
    {
        _restoredAtlases.Add(atlasName);
    }

}
