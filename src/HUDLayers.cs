/*
 * Keeps one alpha value per named HUD layer, built from the serialized hudlayers array, and
 * notifies subscribers whenever a layer's alpha is set. Elements register a callback per layer id.
 * SetAlpha stores the value and invokes that layer's event, and every fade method drives SetAlpha
 * once per frame from a coroutine. The dictionary is built lazily, so RegisterAlphaUpdate works
 * even when it runs before this component's Awake. Every accessor that takes an id throws for an
 * unknown id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HUDLayers : MonoBehaviour
{
    public HUDLayer[] hudlayers;

    /// <summary>
    /// Built by Initialize from hudlayers; duplicate ids make ToDictionary throw.
    /// </summary>
    Dictionary<string, LayerInfo> layers;

    bool initialized = false;

    public bool fadeInLayers = false;
    public float fadeInTime = 0.5f;

    void Awake() {
        if (!initialized) Initialize();
    }

    void Initialize() {
        layers = hudlayers.ToDictionary(h => h.id, h => new LayerInfo(h.startAlpha));
        initialized = true;
    }

    void Start() {
        // At this point each stored alpha is still the layer's startAlpha, so every layer fades
        // from 0 up to its configured start value.
        if (fadeInLayers) foreach (var layer in layers) FadeLayer(layer.Key, 0, layer.Value.alpha, fadeInTime);
    }

    public void RegisterAlphaUpdate(string id, Action action) {
        if (!initialized) Initialize();
        if (!layers.ContainsKey(id)) throw new Exception("There is no HUDLayer for id " + id);
        layers[id].alphaUpdate.Subscribe(action);
    }

    /// <summary>
    /// Unlike registering, this does not initialize first, so the dictionary must already exist
    /// from Awake or an earlier registration.
    /// </summary>
    public void UnregisterAlphaUpdate(string id, Action action) {
        if (!layers.ContainsKey(id)) throw new Exception("There is no HUDLayer for id " + id);
        layers[id].alphaUpdate.Unsubscribe(action);
    }

    /// <summary>
    /// A from of -1 means the fade starts at the layer's current alpha (see DoFadeAlpha).
    /// </summary>
    public Coroutine FadeAllLayers(float to, float time) {
        return FadeAllLayers(-1, to, time);
    }

    /// <summary>
    /// Starts one coroutine per layer with the same duration and returns only the last one started,
    /// or null when there are no layers. Earlier fades on the same layer are not stopped, so both
    /// keep writing each frame.
    /// </summary>
    public Coroutine FadeAllLayers(float from, float to, float time) {
        Coroutine ret = null;
        foreach (var layer in layers) {
            ret = StartCoroutine(DoFadeAlpha(layer.Key, from, to, time));
        }
        return ret;
    }

    public Coroutine FadeOtherLayers(string id, float to, float time) {
        return FadeOtherLayers(id, -1, to, time);
    }

    public Coroutine FadeOtherLayers(string id, float from, float to, float time) {
        Coroutine ret = null;
        foreach (var layer in layers) {
            if (layer.Key != id) ret = StartCoroutine(DoFadeAlpha(layer.Key, from, to, time));
        }
        return ret;
    }

    public Coroutine FadeLayer(string id, float to, float time) {
        return FadeLayer(id, -1, to, time);
    }

    public Coroutine FadeLayer(string id, float from, float to, float time) {
        return StartCoroutine(DoFadeAlpha(id, from, to, time));
    }

    /// <summary>
    /// Example: from -1 on a layer at 0.8, fading to 0 over 2 s, reads 0.8 and then sets Lerp(0.8,
    /// 0, progress) every frame while the timer runs.
    /// </summary>
    IEnumerator DoFadeAlpha(string id, float from, float to, float time) {
        if (from < 0) from = GetAlpha(id);
        Timer t = new Timer(time, true);
        while (t) {
            SetAlpha(id, Mathf.Lerp(from, to, t.progress));
            yield return null;
        }
        // Sets the exact target, because the last frame's lerp may stop short of progress 1.
        SetAlpha(id, to);
    }

    public void SetGlobalAlpha(float alpha) {
        foreach (var layer in layers) SetAlpha(layer.Key, alpha);
    }

    /// <summary>
    /// Subscribers are invoked on every call, even when the value is unchanged.
    /// </summary>
    public void SetAlpha(string id, float alpha) {

        if (!layers.ContainsKey(id)) throw new Exception("There is no HUDLayer for id " + id);
        layers[id].alpha = alpha;
        layers[id].alphaUpdate.Invoke();
    }

    public void SetOtherAlpha(string id, float alpha) {
        foreach (var layer in layers) {
            if (layer.Key != id) SetAlpha(layer.Key, alpha);
        }
    }

    public float GetAlpha(string id) {
        if (!layers.ContainsKey(id)) throw new Exception("There is no HUDLayer for id " + id);
        return layers[id].alpha;
    }

    [Serializable]
    public class HUDLayer
    {
        public string id;
        public float startAlpha = 1;
    }

    /// <summary>
    /// Per-layer state: the current alpha and the event fired by SetAlpha.
    /// </summary>
    class LayerInfo
    {
        public LayerInfo(float alpha) {
            this.alphaUpdate = new EventInfo();
            this.alpha = alpha;
        }
        public float alpha;
        public EventInfo alphaUpdate;
    }
}
