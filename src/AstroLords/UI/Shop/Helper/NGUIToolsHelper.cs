/*
 * Creates or reuses an NGUI sprite, either sliced or plain, on a parent object and sets it up from
 * one name that serves as both the object name and the atlas sprite name. Each sprite kind has two
 * overloads. One takes an explicit depth so callers can plan the order of several sprites; the
 * other takes the next free depth under the parent and forwards to it.
 */
using UnityEngine;

namespace AstroLords.UI.Shop.Helper
{
    public static class NGUIToolsHelper
    {
        public static UISlicedSprite AddUISlicedSprite(string name, Vector3 localScale, Vector3 localPosition, GameObject parent)
        {
            // The depth is worked out before any widget is added, so it counts only the widgets
            // already under the parent.
            int depth = NGUITools.CalculateNextDepth(parent);
            return AddUISlicedSprite(name, localScale, localPosition, parent, depth);
        }

        /* 
         * I want to reserve this depth for the next button.
         * I assumed to use NGUIToolsHelper.AddUISlicedSprite() method repeatedly and would like to control each depth.
         * This method can control it.
         */
        public static UISlicedSprite AddUISlicedSprite(string name, Vector3 localScale, Vector3 localPosition, GameObject parent, int depth)
        {
            UISlicedSprite sprite = parent.GetComponent<UISlicedSprite>();
            // If the parent already has this component, it is reconfigured in place rather than a
            // second one being added.
            sprite = (null == sprite) ? NGUITools.AddWidget<UISlicedSprite>(parent) : sprite;

            sprite.name = name;
            sprite.depth = depth;
            // The name doubles as the sprite name, so the atlas must hold a sprite called exactly
            // the same as the object.
            sprite.spriteName = name;
            sprite.transform.localScale = localScale;
            sprite.transform.localPosition = localPosition;
            sprite.MakePixelPerfect();

            return sprite;
        }

        public static UISprite AddUISprite(string name, Vector3 localScale, Vector3 localPosition, GameObject parent)
        {
            // These steps match the sliced overload but apply to a plain UISprite.
            int depth = NGUITools.CalculateNextDepth(parent);
            return AddUISprite(name, localScale, localPosition, parent, depth);
        }

        public static UISprite AddUISprite(string name, Vector3 localScale, Vector3 localPosition, GameObject parent, int depth )
        {
            UISprite sprite = parent.GetComponent<UISprite>();
            // Reuses an existing UISprite on the parent in the same way.
            sprite = (null == sprite) ? NGUITools.AddWidget<UISprite>(parent) : sprite;

            sprite.name = name;
            sprite.depth = depth;
            sprite.spriteName = name;
            sprite.transform.localScale = localScale;
            sprite.transform.localPosition = localPosition;
            sprite.MakePixelPerfect();

            return sprite;
        }
    }
}
