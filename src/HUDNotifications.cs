/*
 * Shows sequences of text screens on one of several HUD text-and-background pairs, one sequence at
 * a time, chosen by priority. Awake creates a HUDText and a background icon for each configured
 * element set and indexes them by layer; a set for the Default layer must exist.
 * DisplayNotification either starts a sequence at once, preempts a running lower-priority one, or
 * queues a waiting coroutine. Each screen fades in, stays until a key press, for a fixed time or
 * for a time derived from its length, and then fades out through the inherited alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Describes one screen. A time of 0 or less derives the duration from the text length, and a key
/// other than None waits for that key instead of a timer.
/// </summary>
[System.Serializable]
public class NotificiationInfo
{
    public string text = "text";
    public float time = -1;
    public bool useFade = true;
    public float fadeTime = 0.5f;
    public bool useRealTime = false;
    public KeyCode key = KeyCode.None;
    public NotificationElementLayer layer;

    /// <summary>
    /// These constructors leave layer unset, so its enum default applies.
    /// </summary>
    public NotificiationInfo(string text) : this(text, -1, true, 0.5f, KeyCode.None) {}
    public NotificiationInfo(string text, float time) : this(text, time, true, 0.5f, KeyCode.None) {}

    public NotificiationInfo(string text, float time, bool useFade, float fadeTime, KeyCode key) {
        this.text = text;
        this.time = time;
        this.useFade = useFade;
        this.fadeTime = fadeTime;
        this.key = key;
    }
}

/// <summary>
/// Holds the 2D element names for one layer; HUDNotifications.Awake fills in background and text.
/// </summary>
[System.Serializable]
public class NotificationElementSet
{
    public NotificationElementLayer layer;
    public string elemBackground;
    public string elementText;

    HUDIcon _background;
    public HUDIcon background { get { return _background; } set { _background = value; } }

    HUDText _text;
    public HUDText text { get { return _text; } set { _text = value; } }
}

public class HUDNotifications : HUDElement
{
    public Texture2D backgroundTexture;
    public Font font;
    public bool useDropShadows = false;
    public float timePerChar = 0.1f;
    public List<NotificationElementSet> elementSets = new List<NotificationElementSet>();

    /// <summary>
    /// Maps each layer to its set; a duplicate layer in elementSets makes Add throw in Awake.
    /// </summary>
    Dictionary<NotificationElementLayer, NotificationElementSet> elementDic = new Dictionary<NotificationElementLayer, NotificationElementSet>();

    public TextAlignment horizontalAlign = TextAlignment.Center;
    public HUDText.VerticalAlign verticalAlign = HUDText.VerticalAlign.Center;
    public float lineSpacing = 1;
    public int lines = 5;
    public int quality = 12;
    public Color textColor =  Color.white;
    public Color shadowColor = Color.black;

    /// <summary>
    /// True while a DisplayScreens sequence runs.
    /// </summary>
    bool displaying = false;
    int displayingPriority = -1;
    /// <summary>
    /// One entry per queued WaitForDisplay; equal priorities appear more than once.
    /// </summary>
    List<int> waitingPriorities = new List<int>();

    /// <summary>
    /// Both resolve through currentElementSet, so they follow whichever layer the current screen
    /// uses.
    /// </summary>
    HUDIcon background { get { return currentElementSet.background; } }
    HUDText text { get { return currentElementSet.text; } }

    NotificationElementSet currentElementSet;

    protected override void Awake() {
        foreach (NotificationElementSet info in elementSets) {
            info.text = gameObject.AddComponent<HUDText>();
            info.text.horAlign = horizontalAlign;
            info.text.verAlign = verticalAlign;
            info.text.element2D = info.elementText;
            info.text.font = font;
            info.text.maxLines = lines;
            info.text.lineSpacing = lineSpacing;
            info.text.quality = quality;
            info.text.textColor = textColor;
            info.text.shadowColor = shadowColor;
            info.text.useDropShadows = useDropShadows;
            info.text.startText = string.Empty;
            info.text.depth = 1;
            info.background = HUDUtils.CreateHUDIcon(gameObject, info.elemBackground, 0.99f, backgroundTexture);
            elementDic.Add(info.layer, info);
        }

        // Throws KeyNotFoundException if no set uses the Default layer.
        currentElementSet = elementDic[NotificationElementLayer.Default];

        foreach (var pair in elementDic) {
            var info = pair.Value;
            // Every set starts hidden.
            info.background.alpha = 0;
            info.text.alpha = 0;
        }
        
        base.Awake();
    }

    public Coroutine DisplayNotification(int priority, params NotificiationInfo[] screens) {
        return DisplayNotification(priority, false, screens);
    }

    /// <summary>
    /// Preemption needs a priority strictly higher than the running one and every waiter; with no
    /// waiters the highest waiter is int.MinValue. Example: with 2 running and a waiter of 3, a new
    /// 4 with the flag stops the current sequence and shows at once, while a new 3 would queue.
    /// </summary>
    public Coroutine DisplayNotification(int priority, bool killLowerPrio, params NotificiationInfo[] screens) {
        // Kill lower prioritized notifications and directly display if allowed
        if (killLowerPrio && priority > displayingPriority && GetHighestPriorityWaiter() < priority) {
            // Both must be stopped because DisplayScreens waits on a DisplayScreen child. Stopping
            // by name affects only coroutines started by string, which is why both are started
            // that way.
            StopCoroutine("DisplayScreens");
            StopCoroutine("DisplayScreen");
            displayingPriority = priority;
            return StartCoroutine("DisplayScreens", screens);
        }
        
        // Directly display if nothing is being displayed or waiting
        if (waitingPriorities.Count <= 0 && !displaying) {
            displayingPriority = priority;
            return StartCoroutine("DisplayScreens", screens);
        }

        // Wait for turn; WaitForDisplay sets the displaying priority once this one shows
        return StartCoroutine(WaitForDisplay(priority, screens));

    }

    /// <summary>
    /// Returns int.MinValue when nothing is waiting.
    /// </summary>
    int GetHighestPriorityWaiter() {
        int maxPriority = int.MinValue;
        foreach (int prio in waitingPriorities) {
            if (prio > maxPriority) maxPriority = prio;
        }
        return maxPriority;
    }

    /// <summary>
    /// Example: with waiters {1, 5}, the priority-1 waiter keeps yielding after the display ends
    /// until 5 has removed itself and started.
    /// </summary>
    IEnumerator WaitForDisplay(int priority, NotificiationInfo[] screens) {
        waitingPriorities.Add(priority);
        // Wait until notifies are done and there is no other wait with higher prio
        while (displaying || (waitingPriorities.Count > 1 && GetHighestPriorityWaiter() > priority)) yield return null;
        // Remove drops a single matching entry, so another waiter with the same priority stays
        // counted.
        waitingPriorities.Remove(priority);

        displayingPriority = priority;
        yield return StartCoroutine("DisplayScreens", screens);
    }

    IEnumerator DisplayScreens(NotificiationInfo[] screens) {
        displaying = true;

        foreach (NotificiationInfo screen in screens) {
            // When the layer changes, the previous set is hidden directly, because UpdateAlpha
            // only reaches the current set.
            var prev = currentElementSet;
            currentElementSet = elementDic[screen.layer];
            if (currentElementSet != prev) {
                prev.background.alpha = 0;
                prev.text.alpha = 0;
            }
            yield return StartCoroutine("DisplayScreen", screen);
        }

        displaying = false;
    }

    IEnumerator DisplayScreen(NotificiationInfo screen) {
        // The HUDText must already be ready, since SetText only draws then.
        text.SetText(screen.text);

        if (screen.useFade) {
            alpha = 0;
            // Fade is not waited for, so the display time counts from the start of the fade-in.
            Fade(1.0f, screen.fadeTime);
        }
        else alpha = 1;

        if (screen.key != KeyCode.None) {
            while (!Input.GetKeyDown(screen.key)) yield return null;
        }
        else {
            float waitTime = screen.time;
            // Example: 40 displayed characters at 0.1 s each give 4 s. The count uses the
            // translated text from the HUDText's last draw.
            if (waitTime <= 0) waitTime = text.displayText.Length * timePerChar;

            Timer t = new Timer(waitTime, screen.useRealTime);
            while (t) yield return null;
        }

        // The fade-out is not waited for, so the next screen can start while it runs.
        if (screen.useFade) Fade(0, screen.fadeTime);
        else alpha = 0;
    }

    /// <summary>
    /// Only the current set follows alpha; other sets are hidden when DisplayScreens switches away
    /// from them.
    /// </summary>
    protected override void UpdateAlpha(float alpha) {
        text.alpha = alpha;
        background.alpha = alpha;
    }
}
