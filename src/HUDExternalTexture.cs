/*
 * Shows an image fetched by ID from ExternalImages as this HUDTexture's texture once the images
 * are ready. If fadeTime is above zero, it then fades the image from transparent to opaque over
 * fadeTime seconds.
 */
using System.Collections;
using UnityEngine;

public class HUDExternalTexture : HUDTexture
{
    public float fadeTime = 0.5f;

    public string externalImageID;

    protected override void Start() {
        // Clears any texture set in the inspector, so the icon is created empty until the external
        // image arrives.
        _texture = null;
        base.Start();
        StartCoroutine(GetExternalImage());
    }

    IEnumerator GetExternalImage() {
        yield return ExternalImages.WaitUntilReady();
        texture = ExternalImages.GetImage(externalImageID);
        if (fadeTime > 0) StartCoroutine(FadeTexture());
    }

    IEnumerator FadeTexture() {
        alpha = 0;
        Timer t = new Timer(fadeTime);
        while (t) {
            alpha = Mathf.Lerp(0, 1, t.progress);
            yield return null;
        }
        alpha = 1;
    }
}
