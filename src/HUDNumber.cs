/*
 * Displays an integer with one icon per digit column of a 2D element, each icon showing its digit
 * from a grid font sheet. Start creates a new 2D element per column and shifts it left to tighten
 * the spacing. It then builds an icon on that element and writes beginNumber. Setting number later
 * stores the value and rewrites the digits through HUDIcon.WriteDigits.
 */
using UnityEngine;

public class HUDNumber : HUDElement
{
    public string element2D;
    public Texture2D fontSheet;
    public float spacingOffset = 0.2f;
    public int horCount = 4;
    public int verCount = 4;
    public int beginNumber = 0;
    public bool hideAccces = false;
    public float depth = 1;

    public HUDIcon.Align align;

    public int number {
        get {
            return _number;
        }
        set {
            UpdateNumber(value);
        }
    }

    private int _number;
    HUDIcon[] icons;

    protected override void Start() {
        // The element's column count sets how many digits fit.
        int count = Master2D.GetColumnCount(element2D);
        icons = new HUDIcon[count];

        Master2D rootMaster = Hierarchy.GetComponentWithTag<Master2D>();
        Element2D baseElement = Master2D.GetElement2D(element2D);

        for (int i = 0; i < count; i++) {
            string name = "DIGIT_" + element2D + "_" + i;

            // Each digit gets its own element, cut from column i of the base element's rectangle.
            Element2D element = HUDUtils.CreateElement2D(rootMaster, baseElement.gameObject, name, name, Master2D.Rectangle(element2D, i, 0));
            Rect elemRect = new Rect(element.rect);
            // Example: with spacingOffset 0.2 and a width of 30, column 2 moves left by 12 while
            // column 0 stays, so neighbours overlap by 6.
            elemRect.x -= spacingOffset * elemRect.width * i;
            element.rect = elemRect;

            HUDIcon.RectangleSettings elemRectSettings = new HUDIcon.RectangleSettings();
            elemRectSettings.useElement2D = true;
            elemRectSettings.element2DName = name;

            // The icon takes its rectangle from the new per-digit element by name and cuts the
            // sheet into horCount by verCount cells.
            HUDIcon icon = HUDUtils.CreateHUDIcon(gameObject, name, depth,
                                                  hudIcon => hudIcon.texture = fontSheet,
                                                  hudIcon => hudIcon.verticalCount = verCount,
                                                  hudIcon => hudIcon.horizontalCount = horCount,
                                                  hudIcon => hudIcon.rectangleSettings = elemRectSettings);

            icons[i] = icon;
        }

        UpdateNumber(beginNumber);

        // Runs after the icons exist, since UpdateAlpha iterates them.
        base.Start();
    }

    protected override void UpdateAlpha(float alpha) {
        foreach (var icon in icons) icon.alpha = alpha;
    }

    /// <summary>
    /// The getter returns the stored value, not anything read back from the icons.
    /// </summary>
    public void UpdateNumber(int number) {
        _number = number;
        HUDIcon.WriteDigits(icons, number, hideAccces, align);
    }
}
