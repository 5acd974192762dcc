/*
 * Blends a stack of numbered camera layers into one main-camera pose every LateUpdate. CrossFade
 * and HardCut find or create the layer with the given number and hand the script to it. Layers are
 * kept sorted with the highest number first, and UpdateCamera walks them in that order, giving
 * each layer a share of weight until the total reaches 1. Any weight left over keeps the camera's
 * current pose. Additive scripts then add a position offset, and the blended field of view is
 * copied to every camera gathered in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class CameraControl : MonoBehaviour
{
    public Camera mainCamera;
    /// <summary>
    /// Gathered once in Awake from mainCamera's object and its children, so only those cameras
    /// receive the blended field of view.
    /// </summary>
    private Camera[] allCameras;

	public CameraScript mainScript;
    public AdditiveCameraScript defaultAdditiveScript;
    
	public List<CameraLayer> layers = new List<CameraLayer>(4);
	
	/// <summary>
	/// Maps a layer number to the same CameraLayer objects held in layers; CreateLayer and
	/// RemoveLayer keep the two in step.
	/// </summary>
	Dictionary<int, CameraLayer> layerIndex = new Dictionary<int, CameraLayer>(4);

	private List<AdditiveCameraScript> additiveCameraScripts = new List<AdditiveCameraScript>(2);

    public bool updateAutomatically = true;
    
    void Awake()
    {
        if (mainCamera == null)
            mainCamera = camera;
        allCameras = mainCamera.GetComponentsInChildren<Camera>();
    }
    
    /// <summary>
    /// The component is disabled for one frame after the initial cut, so LateUpdate skips that
    /// frame and the first blend runs on the next frame.
    /// </summary>
    IEnumerator Start()
    {
        if (defaultAdditiveScript)
        {
            AddAdditiveCamera(defaultAdditiveScript);
        }
        if (mainScript)
        {
            HardCut(mainScript);
        }
        enabled = false;
        yield return null;
        enabled = true;
    }

    public void AddAdditiveCamera(AdditiveCameraScript c)
    {
        additiveCameraScripts.Add(c);
    }

    public void RemoveAdditiveCamera(AdditiveCameraScript c)
    {
        additiveCameraScripts.Remove(c);
    }
	
	/// <summary>
	/// A layer is created on first use with weight 0 and no script, so fading a script into a new
	/// number takes the layer's fade-in path.
	/// </summary>
	public Coroutine CrossFade(CameraScript script, float duration, int layer, EasingType t, bool useTimeScale)
	{        
        CameraLayer l = null;
		if (!layerIndex.TryGetValue(layer, out l))
			l = CreateLayer(layer);

		return l.CrossFade(script, duration, t, useTimeScale);
	}
	
	public Coroutine CrossFade(CameraScript script, float duration)
	{
		return CrossFade(script, duration, 0, EasingType.none, true);
	}
	
	public Coroutine CrossFade(CameraScript script, float duration, int layer)
	{
		return CrossFade(script, duration, layer, EasingType.none, true);
	}
	
	public Coroutine CrossFade(CameraScript script, float duration, EasingType t)
	{
		return CrossFade(script, duration, 0, t, true);
	}
        
	public Coroutine HardCut(CameraScript script, int layer)
	{
        CameraLayer l = null;
		if (!layerIndex.TryGetValue(layer, out l))
			l = CreateLayer(layer);

		return l.HardCut(script);
	}
	
	public Coroutine HardCut(CameraScript script)
	{
		return HardCut(script, 0);	
	}
	
	/// <summary>
	/// The operands are swapped so Sort orders layers from high to low number, for example 0, 4, 2
	/// becomes 4, 2, 0.
	/// </summary>
	static int CompareCameraLayers(CameraLayer a, CameraLayer b)
	{
		return b.layerNumber.CompareTo(a.layerNumber);
	}
		
	CameraLayer CreateLayer(int i)
	{
        CameraLayer l = new CameraLayer(this, i);
		layers.Add(l);
		layerIndex.Add(i, l);
		layers.Sort(CompareCameraLayers);
		return l;
	}
	
	/// <summary>
	/// A number that has no layer is ignored.
	/// </summary>
	public void RemoveLayer(int i)
	{
		if (layerIndex.ContainsKey(i))
		{
			var l = layerIndex[i];
			layerIndex.Remove(i);
			layers.Remove(l);
		}
	}

    void LateUpdate()
    {
        if (updateAutomatically)
            UpdateCamera();
    }
    
    /// <summary>
    /// Each layer is asked for its pose starting from the camera's current pose, so a layer without
    /// a script returns that pose unchanged.
    /// </summary>
    public void UpdateCamera()
    {
        Vector3 pos = mainCamera.transform.position;
        Vector3 fwd = mainCamera.transform.forward;
        Vector3 up = mainCamera.transform.up;
        Vector3 lp = Vector3.zero;
        Vector3 lfwd = Vector3.zero;
        Vector3 lup = Vector3.zero;
        float fov = mainCamera.fieldOfView;
        float lfov = 0f;
        float totalWeight = 0f;
        
        foreach (var l in layers)
        {
            var lppos = pos;
            var lpfwd = fwd;
            var lpup = up;
            var lpfov = fov;

            // This clips a layer's weight to whatever share is left. With totalWeight 0.7 and a
            // layer weight of 0.5, the min term is -0.2, so w is 0.3 and the total reaches 1.0,
            // which ends the loop. With a layer weight of 0.2, w stays 0.2.
            var w = Mathf.Clamp01(l.weight + Mathf.Min(1f - (totalWeight + l.weight), 0f));

            if (w > 0)
            {
                totalWeight += w;
                l.GetPositionAndLookVector(ref lppos, ref lpfwd, ref lpup, ref lpfov);

                lp += lppos * w;
                lfwd += lpfwd * w;
                lup += lpup * w;
                lfov += lpfov * w;
            }

            if (totalWeight >= 1)
                break;
        }
        
        // Any weight short of 1 keeps part of the camera's current pose; the layer sums are already
        // weighted.
        pos = pos * (1f - totalWeight) + lp;
        fwd = fwd * (1f - totalWeight) + lfwd;
        up = up * (1f - totalWeight) + lup;
        fov = fov * (1f - totalWeight) + lfov;
        
        Vector3 posOffset = Vector3.zero;
        
        // Offsets accumulate in registration order, and each script receives the blended forward
        // and up vectors.
        foreach (var a in additiveCameraScripts)
        {
            a.GetPositionOffset(ref posOffset, fwd, up);
            
        }
        
        pos += posOffset;
        
        mainCamera.transform.position = pos;

        // A zero forward vector, for example when opposing layer directions cancel out, leaves the
        // rotation as it was.
        if (fwd.magnitude != 0)
        {
            mainCamera.transform.rotation = Quaternion.LookRotation(fwd, up);
        }

        foreach (var camera in allCameras)
        {
            camera.fieldOfView = fov;
        }
    }
}
