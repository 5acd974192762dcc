/*
 * Shows one texture on an icon over a named 2D element at a set depth and blending. The icon
 * starts at startAlpha and follows the element's alpha afterwards.
 */
using UnityEngine;

/// <summary>
/// Texture that is applied to a defined 2D rectangle.
/// </summary>
public class HUDTexture : HUDElement
{
    public Texture2D _texture;
    public float depth;
    public string elementName;
    public HUDIcon.BlendType blending;

    protected HUDIcon background;
    
    /// <summary>
    /// The setter writes only to the icon and leaves _texture, which the getter returns, unchanged;
    /// it needs Start to have created the icon.
    /// </summary>
    public Texture2D texture { get { return _texture; } set { background.texture = value; } }

    protected override void Start() {
        background = HUDUtils.CreateHUDIcon(gameObject, elementName, depth, texture, blending);
        background.alpha = startAlpha;
        base.Start();
    }
    
    protected override void UpdateAlpha(float alpha) {
        background.alpha = alpha;
    }
}
