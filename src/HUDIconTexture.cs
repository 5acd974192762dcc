/*
 * Creates one HUDIcon on this GameObject at Start for each configured mapping of a 2D element name
 * to a texture, depth and blend type.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Generates HUDIcons for every mapped 2D element.
/// </summary>
public class HUDIconTexture : HUDElement
{
    [System.Serializable]
    public class ElementToTexture
    {
        public string elementName = string.Empty;
        public Texture2D texture;
        public float depth;
        public HUDIcon.BlendType blendType;
    }

    public List<ElementToTexture> elementMappers = new List<ElementToTexture>();

    protected override void Start() {
        base.Start();
        GenerateTextures();
    }
    
    /// <summary>
    /// Each call passes every mapping to HUDUtils.CreateHUDIcon and does not keep the returned
    /// icons, so a second call creates another set.
    /// </summary>
    public void GenerateTextures() {
        foreach (ElementToTexture map in elementMappers) {
            HUDUtils.CreateHUDIcon(gameObject, map.elementName, map.depth, map.texture, map.blendType);
        }
    }
    
    /// <summary>
    /// Only the inherited alpha value is stored here; no generated icon is touched.
    /// </summary>
    protected override void UpdateAlpha(float newalpha) {
        alpha = newalpha;
    }
}
