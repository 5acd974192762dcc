/*
 * Lays out a button background around its text: a left cap, a right cap, and repeated center tiles
 * filling the gap between them. Every piece switches to its hover texture on hover. InitButton
 * starts a coroutine that waits for the text to be ready, measures it, and pads it by the spacing
 * between the configured background and text elements. It then creates a new 2D element and icon
 * for each piece, each named with a running index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Button that tiles the texture over the hover region, besides the static left and right texture.
/// </summary>
public abstract class HUDTilingButton : HUDButton
{    
    public Texture2D leftTexture;
    public Texture2D rightTexture;
    public Texture2D leftTextureHover;
    public Texture2D rightTextureHover;

    /// <summary>
    /// Scales the tile count: values above 1 pack more, narrower tiles into the same gap.
    /// </summary>
    public float tiling = 1;

    HUDIcon leftIcon;
    HUDIcon rightIcon;
    List<HUDIcon> centerIcons = new List<HUDIcon>();

    /// <summary>
    /// Suffix that makes each created element name unique within this button.
    /// </summary>
    int index = 0;

    protected override void InitButton() {
        StartCoroutine(SetupButton());
    }

    /// <summary>
    /// Runs once per InitButton call; every piece is created anew.
    /// </summary>
    IEnumerator SetupButton() {
        while (!hudtxt.ready) yield return null;

        bool useCenter = true;

        // The text is ready here, so this returns the laid-out text rect rather than the -1 rect.
        Rect textRect = hudtxt.SetText(text);
        
        //Fix width
        Rect textRectOrg = Master2D.Rectangle(elemText);

        // Narrower text is widened back to the element's width around its center. Example: text 80
        // wide in a 120 element moves x left by 20 and becomes 120 wide.
        if (textRect.width < textRectOrg.width) {
            textRect.x -= (textRectOrg.width - textRect.width) / 2;
            textRect.width = textRectOrg.width;
        }

        //Size it to the text rectangle
        //  - Add spacing (padding)
        Rect spacing = GetSpacing();
        // The padding is the background rect minus the text rect. Example: a background 10 larger
        // on each side gives x - 10 and width + 20.
        Rect rect = new Rect(textRect.x + spacing.x,
                             textRect.y + spacing.y,
                             textRect.width + spacing.width,
                             textRect.height + spacing.height);

        //  - Add size of side textures if required
        float minWidth = GetWidth(rect, leftTexture) + GetWidth(rect, rightTexture);
        // When the caps alone are wider, the rect grows symmetrically and no center tiles are
        // placed. Example: caps of 30 + 30 on a 50-wide rect widen it to 60 and move x left 5.
        if (rect.width < minWidth) {
            float dif = minWidth - rect.width;
            rect.width = minWidth;
            rect.x -= dif / 2;
            useCenter = false;
        }

        //Place sides using specified texture
        Rect leftPlacedPos;
        leftIcon = PositionImage(Side.Left, out leftPlacedPos, rect, leftTexture);

        //Place other side using specified texture
        Rect rightPlacedPos;
        rightIcon = PositionImage(Side.Right, out rightPlacedPos, rect, rightTexture);

        //Place center in left over area
        if (!useCenter) {
            // Without center tiles the caps still get their state textures before Initialize.
            CheckState ();
            Initialize();
            yield break;
        }

        float xl = (leftPlacedPos.x + leftPlacedPos.width);
        float xr = (rightPlacedPos.x);
        // The gap runs from the left cap's right edge to the right cap's left edge.
        float totalCenterWidth = (xr - xl);

        float centerWidth = GetWidth(rect, normalBackground);

        float percentage = totalCenterWidth / centerWidth;

        //Calculate amount of center textures to prevent overlapping
        int textures = Mathf.Max(Mathf.FloorToInt(percentage * tiling), 1);

        int textureWidth = Mathf.CeilToInt(totalCenterWidth / textures) + 1;

        for (int i = 0; i < textures; i++) {
            // Tile i starts at floor(xl - 1 + 35i) - i, so the first starts 1 left of the gap and
            // neighbours overlap by 1. The last tile is one unit wider.
            float x = Mathf.Floor(xl - 1 + textureWidth * i) - 1 * i;
            float width = textureWidth;
            if (i == textures - 1) width++;

            Rect centerRect = new Rect(x, rect.y, width, rect.height);
            var centerIcon = PlaceImage(centerRect, normalBackground);
            centerIcons.Add(centerIcon);
        }
        
        CheckState ();

        Initialize();
    }

    /// <summary>
    /// Hover uses the hover textures; every other state uses the normal ones.
    /// </summary>
    protected override void SetState(State state) {
        leftIcon.texture  = state == State.Hover ? leftTextureHover  : leftTexture;
        rightIcon.texture = state == State.Hover ? rightTextureHover : rightTexture;
        foreach (var icon in centerIcons) icon.texture = state == State.Hover ? hoverBackground : normalBackground;
    }

    Rect GetSpacing() {
        Rect backgroundRect = Master2D.Rectangle(elemBackground);
        Rect textRect = Master2D.Rectangle(elemText);
        return new Rect(backgroundRect.x - textRect.x,
                        backgroundRect.y - textRect.y,
                        backgroundRect.width - textRect.width,
                        backgroundRect.height - textRect.height);
    }

    /// <summary>
    /// Width of the texture when scaled to the rect's height, truncated. Example: a 20x64 texture
    /// at height 32 gives 10.
    /// </summary>
    int GetWidth(Rect rect, Texture2D texture) {
        float scale = rect.height / texture.height;
        return (int) (texture.width * scale);
    }

    enum Side { Left, Right }
    HUDIcon PositionImage(Side side, out Rect placedPos, Rect rect, Texture2D texture) {

        int width = GetWidth(rect, texture);

        Rect newRect;
        
        switch (side) {
            case Side.Left: default:
                newRect = new Rect(rect.x, rect.y, width, rect.height);
            break;
            
            case Side.Right:
                // The right piece is flush with the rect's right edge.
                newRect = new Rect(rect.x + rect.width - width, rect.y, width, rect.height);
            break;
        }

        placedPos = newRect;

        return PlaceImage(newRect, texture);
    }

    HUDIcon PlaceImage(Rect rect, Texture2D texture) {
        Master2D root = Hierarchy.GetComponentWithTag<Master2D>();
        Element2D parentElement = Master2D.GetElement2D(elemBackground);

        
        // Each call adds a new child element under the background element, named from
        // elemBackground and the running index.
        Element2D element = HUDUtils.CreateElement2D(root, parentElement.gameObject, texture.name, elemBackground + "_HUDButton_" + index, rect);
        index++;
        
        return HUDUtils.CreateHUDIcon(gameObject, element.identifier, backgroundDepth, texture);
    }

    protected override void UpdateAlpha(float alpha) {
        base.UpdateAlpha(alpha);

        // Null checks cover alpha updates that arrive before SetupButton has placed the caps.
        if (leftIcon  != null) leftIcon.alpha   = alpha;
        if (rightIcon != null) rightIcon.alpha  = alpha;

        foreach (HUDIcon icon in centerIcons) {
            icon.alpha = alpha;
        }
    }
}
