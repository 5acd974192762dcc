/*
 * Renders a translated string into a texture through the tagged TextGenerator and shows it on an
 * icon over a 2D element, sizing the icon to the lines actually used. Start creates the icon with
 * a stretch mode chosen from the horizontal alignment. StartAfterInit draws the first text and
 * marks the component ready. After that, SetText calls and resolution changes redraw it. Before
 * ready, SetText only stores the text.
 */
using UnityEngine;

public class HUDText : HUDElement
{
    public enum VerticalAlign { Upper, Center, Lower }
    
    public string element2D;
    public int maxLines = 1;
    public Font font;
    public string startText = "test";
    public bool useDropShadows;
    public bool overflow = false;
    public TextAlignment horAlign = TextAlignment.Center;
    public VerticalAlign verAlign = VerticalAlign.Center;
    public float lineSpacing = 1;
    public int quality = 12;
    public Color textColor =  Color.white;
    public Color shadowColor = Color.black;
    public float depth = 1;
    
    string text;
    HUDIcon icon;
    int lines = 0;

    /// <summary>
    /// Eight offsets, four straight and four diagonal, passed as shadow copies when useDropShadows
    /// is on.
    /// </summary>
    readonly Vector2[] shadowOffsets = new Vector2[]
    {
        new Vector2(0, -4),
        new Vector2(0, 4),
        new Vector2(-4, 0),
        new Vector2(4, 0),
        new Vector2(-3, -3),
        new Vector2(-3, 3),
        new Vector2(3, -3),
        new Vector2(3, 3),
    };

    TextGenerator _textGen;
    /// <summary>
    /// The lookup is cached; a null result is looked up again on the next access.
    /// </summary>
    TextGenerator textGen { get { return _textGen = _textGen ?? Hierarchy.GetComponentWithTag<TextGenerator>();    } }

    /// <summary>
    /// Translated text from the last draw; HUDNotifications uses its length for timing.
    /// </summary>
    public string displayText { get; private set; }
    public bool ready { get; private set; }

    protected override void Start() {
        HUDIcon.ContentStretch stretching;
        switch (horAlign) {
            case TextAlignment.Left:
                stretching = HUDIcon.ContentStretch.fitWidthLeftAligned;
                break;
            case TextAlignment.Right:
                stretching = HUDIcon.ContentStretch.fitWidthRightAligned;
                break;
            case TextAlignment.Center:
            default:
                stretching = HUDIcon.ContentStretch.fitWidthCenterAligned;
                break;
        }

        icon = HUDUtils.CreateHUDIcon(gameObject, element2D, depth, hudIcon => hudIcon.stretching = stretching);
        // An empty startText leaves text null, so the first draw clears the texture.
        if (!string.IsNullOrEmpty(startText)) text = startText;
        // Paired with the unsubscribe in OnDestroy.
        Master2D.SubscribeToResolutionUpdates(this);

        base.Start();
    }

    protected override void StartAfterInit() {
        base.StartAfterInit();

        UpdateText();
        // Set after the first draw, so SetText and OnResolutionChanged do not draw before the icon
        // is set up.
        ready = true;
    }

    void OnResolutionChanged() {
        // Redraws so the texture matches the resized rectangle; ignored before ready.
        if (ready) UpdateText();
    }

    public Rect SetText(string text) {
        this.text = text;
        // The (-1, -1, -1, -1) rect marks that nothing was laid out yet.
        if (ready) return UpdateText();
        else return new Rect(-1, -1, -1, -1);
    }

    /// <summary>
    /// Returns the full element rect for empty text, and otherwise the rect the text actually
    /// occupies.
    /// </summary>
    Rect UpdateText() {
        if (string.IsNullOrEmpty(text)) {
            icon.texture = null;
            return Master2D.Rectangle(element2D);
        }
        else {
            displayText = translator.Translate(text);

            Rect rect = Master2D.Rectangle(element2D);
            int maxHeight = 0;

            TextGenerator.StyleInfo style = useDropShadows
                                          ? new TextGenerator.StyleInfo(font, quality, horAlign, textColor, shadowColor, Color.white, Color.white, lineSpacing, shadowOffsets)
                                          : new TextGenerator.StyleInfo(font, quality, horAlign, textColor, shadowColor, Color.white, Color.white, lineSpacing, new Vector2[0]);
            // The generator fits the text into the element's width and height and reports
            // maxHeight, which is used below as a count of used lines.
            icon.texture = textGen.GetText(displayText, rect.width, rect.height, out maxHeight, maxLines, overflow, style);

            Rect resultRect = Master2D.Rectangle(element2D);

            // Example: element height 100, maxLines 5 and maxHeight 2 give usedHeight 40.
            float usedHeight = resultRect.height / maxLines * maxHeight;

            // With height 100 and used 40, Upper keeps y, Center moves it down 30 and Lower moves
            // it down 60.
            switch (verAlign) {
                case VerticalAlign.Upper:
                    resultRect = new Rect(resultRect.x, resultRect.y, resultRect.width, usedHeight);
                break;

                case VerticalAlign.Center:
                    resultRect = new Rect(resultRect.x, resultRect.y + (resultRect.height - usedHeight) * 0.5f, resultRect.width, usedHeight);
                break;

                case VerticalAlign.Lower:
                    resultRect = new Rect(resultRect.x, resultRect.y + resultRect.height - usedHeight, resultRect.width, usedHeight);
                break;
            }

            // Example: a 400x50 texture has ratio 8, so at height 40 it is 320 wide. A 200-wide
            // rect grows by 120, and x moves left 60 to stay centered.
            if (overflow) {
                // Stretch rect to text width
                float ratio = (float)icon.texture.width / icon.texture.height;
                float stretchedWidth = resultRect.height * ratio;
                resultRect.x -= (stretchedWidth - resultRect.width) * .5f;
                resultRect.width = stretchedWidth;
            }

            icon.rectangleSettings.rect = resultRect;
            return resultRect;
        }
    }

    protected override void UpdateAlpha(float alpha) {
        icon.alpha = alpha;
    }

    void OnDestroy() {
        Master2D.UnsubscribeFromResolutionUpdates(this);
    }
}
