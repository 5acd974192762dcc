/*
 * Button that opens the translation of linkText as a URL when clicked, first leaving fullscreen if
 * the game is in it. The translation is resolved only after level initialization.
 */
using System.Collections;
using UnityEngine;

public class HUDLinkButton : HUDTilingButton
{
    public string linkText = string.Empty;

    string link = string.Empty;

    protected override void Start() {
        base.Start();
        StartCoroutine("WaitForInit");
    }

    private IEnumerator WaitForInit() {
        yield return LevelInitialization.WaitUntilReady();
        // Until this runs, link stays empty, and a click passes an empty string to OpenURL.
        link = translator.Translate(linkText);
    }

    protected override void OnClick() {
        GoToLink();
    }

    protected void GoToLink() {
        if (Screen.fullScreen) GameSettings.ToggleFullScreen();
        Application.OpenURL(link);
    }
}
