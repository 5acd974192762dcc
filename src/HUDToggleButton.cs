/*
 * Button that flips a toggled flag on each click. It swaps its normal and hover backgrounds
 * between the toggle pair and the originals captured in Awake.
 */
using UnityEngine;

public abstract class HUDToggleButton : HUDButton
{
    public bool toggled { get; protected set; }
    
    public Texture2D toggleNormalBackground;
    public Texture2D toggleHoverBackground;

    Texture2D orgNormalBackground;
    Texture2D orgHoverBackground;

    protected override void Awake() {
        // The originals are captured before base Awake, so untoggling can restore them.
        orgNormalBackground = normalBackground;
        orgHoverBackground = hoverBackground;

        base.Awake();
    }
    
    protected override void OnClick() {
        Toggle();
    }

    protected void Toggle() {
        // toggled starts false, so the first click switches to the toggle textures.
        toggled = !toggled;
        if (toggled) {
            normalBackground = toggleNormalBackground;
            hoverBackground = toggleHoverBackground;
        }
        else {
            normalBackground = orgNormalBackground;
            hoverBackground = orgHoverBackground;
        }

        state = HUDButton.State.Dirty;
    }
}
