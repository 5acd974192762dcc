/*
 * Draws texture-backed menu buttons through static methods that use the textures and style of the
 * last MenuButton to start. RenderButton asks the ButtonManager for the selected, pressed and
 * clicked state of a named 2D element and picks the normal, hover or click texture. It then draws
 * outlined text and reports a click only when the button is active. RenderButtonWithIcon reuses it
 * for the background and draws an icon and text in separate element rectangles.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {

    public Texture2D normal;
    public Texture2D hover;
    public Texture2D click;
    
    public GUIStyle textStyle;
    
    private static MenuButton instance;
    
    private void Start () {
        // Every static method reads this instance, so a MenuButton must have started before any
        // button is drawn; the last one to start wins.
        instance = this;
    }
    
    private void OnDestroy () {
        // Destroying any MenuButton clears the shared reference, whichever one set it.
        instance = null;
    }
    
    #region Static Methods
    
    public static bool RenderButton (ButtonManager manager, string element2D, string text) {
        return RenderButton(manager, element2D, new GUIContent(text), true);
    }

    public static bool RenderButton (ButtonManager manager, string element2D, string text, bool active) {
        return RenderButton(manager, element2D, new GUIContent(text), active);
    }
    
    public static bool RenderButton (ButtonManager manager, string element2D, GUIContent content) {
        return RenderButton(manager, element2D, content, true);
    }
    
    public static bool RenderButton (ButtonManager manager, string element2D, GUIContent content, bool active) {
        bool selected = manager.IsSelected(element2D);
        bool clicked = manager.IsBeingClicked(element2D);
        Rect rect = Master2D.Rectangle(element2D);
        // Pressed takes priority over hover, and an inactive button always shows the normal
        // texture; selected and clicked but inactive still draws normal.
        GUI.DrawTexture(rect, clicked && active ? instance.click : (selected && active ? instance.hover : instance.normal));
        RenderButtonText(element2D, content.text, instance.textStyle, selected);
        // Clicks on an inactive button are reported as false.
        return manager.WasClicked(element2D) && active;
    }
    
    public static bool RenderButtonWithIcon (ButtonManager manager, string backgroundElement2D, string iconElement2D, string textElement2D, GUIContent content, bool active) {
        bool selected = manager.IsSelected(backgroundElement2D);
        // Empty text draws only the background in its state texture; the caption goes into its own
        // element below.
        bool wasClicked = RenderButton(manager, backgroundElement2D, string.Empty, active);
        
        GUI.DrawTexture(Master2D.Rectangle(iconElement2D), content.image, ScaleMode.ScaleToFit);
        // GUIStyle is a class, so this is the shared style itself, not a copy; its backgrounds are
        // cleared only for the text call and put back right after.
        GUIStyle noBackground = instance.textStyle;
        Texture2D normal = noBackground.normal.background;
        Texture2D hover = noBackground.hover.background;
        noBackground.normal.background = null;
        noBackground.hover.background = null;
        RenderButtonText(textElement2D, content.text, noBackground, selected);
        noBackground.normal.background = normal;
        noBackground.hover.background = hover;
        return wasClicked;
    }
    
    private static void RenderButtonText (string element2D, string text, GUIStyle style, bool selected) {
        // The normal text colour is swapped for the hover colour only during this call.
        Color oldTextColor = style.normal.textColor;
        
        if (selected) {
            style.normal.textColor = style.hover.textColor;
        }
        //Placing this before the background will result in overlap.
        Master2D.TextWithOutline(Master2D.Rectangle(element2D), text, style, Color.black, new Vector2(1, 1));
        instance.textStyle.normal.textColor = oldTextColor;
    }

    #endregion
    
}
