/*
 * Draws a textured quad as a screen-space HUD element, with its own mesh copy and renderer.
 * UpdatePosition projects a screen rectangle through its layer's camera into world space, then
 * sizes, rotates and places the quad there. Property setters and the nested cutoff and rectangle
 * settings raise a shared dirty flag, and a change in the resolved rectangle also counts as dirty,
 * so the next UpdatePosition call from HUDIconLayer rebuilds the geometry. Materials come from
 * generated shader source and are cached statically by blend type and texture. Sprite-sheet frames
 * are chosen through UV coordinates, which also apply cutoff and mirroring, and WriteDigits uses
 * frames to show a number across several icons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HUDIcon : MonoBehaviour {
	[System.Serializable]
	public class RectangleCutoff {
		[HideInInspector]
		public HUDIcon icon;
		public float _left = 0;
		public float _right = 1;
		public float _top = 1;
		public float _bottom = 0;
		
		public RectangleCutoff(float l, float r, float t, float b) {
			left = l;
			right = r;
			top = t;
			bottom = b;
		}
		
		public float left {
			get { return _left; }
			set {
				if(_left != value) {
					_left = value;
					dirty = true; 
				}
			}
		}
		public float right {
			get { return _right; }
			set {
				if(_right != value) {
					_right = value;
					dirty = true; 
				}
			}
		}
		public float top {
			get { return _top; }
			set {
				if(_top != value) {
					_top = value;
					dirty = true; 
				}
			}
		}
		public float bottom {
			get { return _bottom; }
			set {
				if(_bottom != value) {
					_bottom = value;
					dirty = true; 
				}
			}
		}
		
		/// <summary>
		/// Write-only: true is forwarded to the owning icon once Awake has linked it, and false
		/// does nothing.
		/// </summary>
		public bool dirty { set { if(icon && value) icon.dirty = true; } }
		
		/// <summary>
		/// True for any range other than the full 0-1 default, which makes UpdatePosition rebuild
		/// the UVs.
		/// </summary>
		public bool isAbnormal { get { return !(left == 0 && right == 1 && bottom == 0 && top == 1); } }
	}
	
	/// <summary>
	/// Unity render queue values; GetMaterial puts overlay icons at 3000 and background icons at
	/// 2000.
	/// </summary>
	public const int renderQueueBackground = 1000;
	public const int renderQueueGeometry = 2000;
	public const int renderQueueTransparent = 3000;
	public const int renderQueueOverlay = 4000;
	
	public bool initalized { get; private set; }
	
	public Material overrideMaterial = null;
	public int startFrame = 0;
	public int layerID = 0;
	
	public enum Mirror { none, mirrorX, mirrorY, mirrorXY };
	public Mirror mirror = HUDIcon.Mirror.none;
	
	public enum ContentStretch { stretch, fitWidthLeftAligned, fitWidthCenterAligned, fitWidthRightAligned };
	public ContentStretch stretching = HUDIcon.ContentStretch.stretch;
	
	public enum Sorting { overlay, background };
	public Sorting sorting = HUDIcon.Sorting.overlay;
	
	public enum BlendType { normal, add, multiply, masked };
	public BlendType blending = HUDIcon.BlendType.normal;
	
	public int horizontalCount = 1;
	public int verticalCount = 1;
	
	public float startAlpha = 1;
	
	/// <summary>
	/// Shared by all icons, keyed by blend type and then texture; entries survive scene loads.
	/// </summary>
	static Dictionary<BlendType, Dictionary<Texture2D, Material>> matSet = new Dictionary<BlendType, Dictionary<Texture2D, Material>>();
	static Mesh _quad = null;
	
	public Texture2D _texture = null;
	public float _angle = 0;
	public float _depth = 0;
	
	public RectangleSettings rectangleSettings = new RectangleSettings();
	public RectangleCutoff cutoffSettings = new RectangleCutoff(0, 1, 1, 0);
	
	float _scale = 1;
	/// <summary>
	/// Starts at -1 so the assignment in Awake differs and writes the vertex colors even for a
	/// startAlpha of 0 or 1.
	/// </summary>
	float _alpha = -1;
	/// <summary>
	/// -1 means no frame is applied yet, so SetFrame(startFrame) in Awake builds the UVs even for
	/// frame 0.
	/// </summary>
	int currentFrame = -1;
	// True while the UVs show a cut part of the frame, so a return to the full range rebuilds them.
	bool uvCut;
	
	Renderer _ren;
	Mesh mesh;
	TextureMapper mapper;
	
	Rect lastRect;
	
	[HideInInspector]
	bool _dirty = false;
	
	public float scale { 
		get { 
			return _scale;
		}
		set {
			if(_scale != value) {
				_scale = value;
				dirty = true;
			}
		}
	}
	
	/// <summary>
	/// Writes the alpha into every vertex color together with mainColor's RGB and re-evaluates
	/// visible, so alpha 0 turns the renderer off; needs mesh, which Awake assigns.
	/// </summary>
	public float alpha {
		get { return _alpha; }
		set { 
			if(_alpha != value) {
				_alpha = value;
				ren.enabled = visible;
				Color[] colors = mesh.colors;
				for(int i = 0; i < colors.Length; i++) {
					colors[i] = new Color(mainColor.r, mainColor.g, mainColor.b, _alpha);
				}
				mesh.colors = colors;
			}
		}
	}
	
	public Texture2D texture {
		get { return _texture; }
		set { 
			// A non-null texture selects the cached material for the current blending and sorting;
			// null keeps the old material but disables the renderer through visible.
			if(_texture != value) {
				_texture = value;
				ren.enabled = visible;
				if(_texture != null)
					ren.sharedMaterial = GetMaterial(blending, sorting, _texture);
				dirty = true;
			}
		}
	}
	
	public float angle { 
		get { 
			return _angle;
		}
		set { 
			if(_angle != value) {
				_angle = value;
				dirty = true;
			}
		}
	}
	
	public float depth { 
		get { 
			return _depth;
		} 
		set { 
			// Depth is kept in 0..1; UpdatePosition places the quad at nearClipPlane + 1.1 -
			// depth, so 0 sits 1.1 units past the near plane and 1 sits 0.1 past it.
			float clamp = Mathf.Clamp01(value);
			if(_depth != clamp) {
				_depth = clamp;
				dirty = true;
			}
		}
	}
	
	Renderer ren {
		get {
			// Adds a MeshRenderer on first use, so a setter reaching ren before Awake also creates
			// it.
			if(_ren == null)
				_ren = gameObject.AddComponent<MeshRenderer>();
			return _ren;
		}
	}
	
	public Color _mainColor = Color.white;
	public Color mainColor {
		get { return _mainColor; }
		set {
			// Only RGB is compared and written; vertex alpha always comes from _alpha, so the
			// alpha of the assigned color is ignored.
			if(_mainColor.r != value.r || _mainColor.g != value.g || _mainColor.b != value.b) {
				_mainColor = value;
				ren.enabled = visible;
				Color[] colors = mesh.colors;
				for(int i = 0; i < colors.Length; i++) {
					colors[i] = new Color(_mainColor.r, _mainColor.g, _mainColor.b, _alpha);
				}
				mesh.colors = colors;
			}
		}
	}
	
	public bool dirty {
		// Also dirty when the resolved rectangle differs from the one used at the last update,
		// which catches Master2D layout changes with no setter call.
		get { return _dirty || rectangleSettings.rect != lastRect; }
		set { _dirty = value; }
	}
	
	HUDIconLayer _layer;
	public HUDIconLayer layer {
		get { return _layer; }
		set {
			if(value != null)
				initalized = true;
			_layer = value;
		}
	}
	
	// Create quad mesh
	public static Mesh quadMesh {
		get {
			if(_quad == null) {
				_quad = new Mesh();
				// Unit quad with corners at ±1, later replaced by RotateScaleMesh; vertex 0 at
				// left-top gets u = 1, the corner order SetUV keeps.
				_quad.vertices = new Vector3[] { new Vector3(-1,1,0), new Vector3(1,1,0), new Vector3(1,-1,0), new Vector3(-1,-1,0) };
				_quad.colors = new Color[] { Color.white, Color.white, Color.white, Color.white };
				_quad.uv = new Vector2[] { new Vector2(1,1), new Vector2(0,1), new Vector2(0,0), new Vector2(1,0) };
				_quad.normals = new Vector3[] { new Vector3(0,0,-1), new Vector3(0,0,-1), new Vector3(0,0,-1), new Vector3(0,0,-1) };
				_quad.triangles = new int[] {0, 2, 1, 0, 3, 2};
				DontDestroyOnLoad(_quad);
			}
			return _quad;
		}
	}
	
	public Rect maskRect {
		get {
			if(blending != BlendType.masked)
				throw new System.Exception("HUDIcon needs 'masked' blending to access HUDIcon.maskRect");
			// ren.material gives this renderer its own material instance, so mask values stay per
			// icon rather than going into the cached shared material; stored as screen fractions,
			// so x 0.5 on a 1920-pixel screen returns 960.
			Vector4 rect = ren.material.GetVector("_Rectangle");
			rect.x *= Screen.width;
			rect.y *= Screen.height;
			rect.z *= Screen.width;
			rect.w *= Screen.height;
			return new Rect(rect.x, rect.y, rect.z, rect.w);
		}
		set {
			if(blending != BlendType.masked)
				throw new System.Exception("HUDIcon needs 'masked' blending to access HUDIcon.maskRect");
			Vector4 rect = new Vector4(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height);
			ren.material.SetVector("_Rectangle", rect);
		}
	}
	
	public Vector2 fadeSize {
		get {
			if(blending != BlendType.masked)
				throw new System.Exception("HUDIcon needs 'masked' blending to access HUDIcon.fadeSize");
			Vector4 size = ren.material.GetVector("_FadeSize");
			size.x *= Screen.width;
			size.y *= Screen.height;
			return new Vector2(size.x, size.y);
		}
		set {
			if(blending != BlendType.masked)
				throw new System.Exception("HUDIcon needs 'masked' blending to access HUDIcon.fadeSize");
			// z and w hold the size of one pixel as a screen fraction, so assigning the value
			// again after a resolution change refreshes them.
			Vector4 size = new Vector4(value.x / Screen.width, value.y / Screen.height, 1f / Screen.width, 1f / Screen.height);
			ren.material.SetVector("_FadeSize", size);
		}
	}
	
	// Build shader source for the given blend type
	public static string GetShader(BlendType type, Sorting sorting) {
		// Defaults for normal blending: alpha blend of texture times vertex color.
		string blend = "\t\tBlend SrcAlpha OneMinusSrcAlpha";
		string pass = "\t\tPass { SetTexture [_MainTex]{Combine texture * primary} }";
		switch(type) {
			case BlendType.normal:
				break;
			case BlendType.add:
				blend = "\t\tBlend One One";
				// The second stage multiplies the color by its own alpha, so transparent texels
				// add nothing.
				pass = "\t\tPass { SetTexture [_MainTex]{Combine texture * primary} SetTexture [_]{Combine previous * previous alpha} }";
				break;
			case BlendType.multiply:
				blend = "\t\tBlend DstColor Zero ";
				break;
		}
		
		return "Shader \"Hidden/HUDIcon\"{" +
			"\tProperties\t{" +
			"\t\t_MainTex (\"Base (RGB)\", 2D) = \"white\" {}" +
			"\t}" +
			"\tSubshader\t{" +
			"\t\tTags {\"IgnoreProjector\"=\"True\"  }" +
			"\t\tZWrite Off" +
			"\t\tLighting Off" +
			"\t\tColorMask RGB" +
			"\t\tCull Back" + blend +
			"\t\tBindChannels\t\t{" +
			"\t\t\tBind \"Color\", color" +
			"\t\t\tBind \"Vertex\", vertex" +
			"\t\t\tBind \"TexCoord\", texcoord" +
			"\t\t}" +
			"\t\t" + pass +
			"\t}}";
	}
	
	public bool visible { get { return (texture != null || overrideMaterial != null) && alpha > 0; } }
	
	public static Material GetMaterial(BlendType type, Sorting sorting, Texture2D tex) {
		if(!matSet.ContainsKey(type))
			matSet.Add(type, new Dictionary<Texture2D, Material>());
		Dictionary<Texture2D, Material> blendSet = matSet[type];
		
		if(!blendSet.ContainsKey(tex)) {
			Material mat;
			// Masked materials use a shader looked up by name; the other blend types compile the
			// generated source.
			if(type == BlendType.masked) {
				mat = new Material(Shader.Find("RectangleFaded"));
			}
			else {
				mat = new Material(GetShader(type, sorting));
			}
			
			switch(sorting) {
				case Sorting.overlay:
					mat.renderQueue = renderQueueTransparent;
					break;
				case Sorting.background:
					mat.renderQueue = renderQueueGeometry;
					break;
			}
			mat.mainTexture = tex;
			DontDestroyOnLoad(mat);
			blendSet.Add(tex, mat);
		}
		
		return blendSet[tex];
	}
	
	protected void Awake() {
		cutoffSettings.icon = this;
		rectangleSettings.icon = this;
		MeshFilter f = gameObject.AddComponent<MeshFilter>();
		f.mesh = quadMesh;
		// Reading f.mesh back gives this icon its own instance of the shared quad, so its vertex,
		// UV and color writes leave the static quad unchanged.
		mesh = f.mesh;
		
		if(overrideMaterial != null) {
			ren.sharedMaterial = overrideMaterial;
		}
		else if(texture != null) {
			ren.sharedMaterial = GetMaterial(blending, sorting, texture);
		}
		else {
			ren.enabled = false;
		}
		// mesh must exist before alpha is assigned and mapper before SetFrame, since both write
		// through them.
		mapper = new TextureMapper(horizontalCount, verticalCount);
		gameObject.tag = "HUDIcon";
		alpha = startAlpha;
		SetFrame(startFrame);
	}
	
	protected virtual void Start() {
		// HUDIconLayer keeps icons in a dictionary, so registering the same icon twice throws.
		HUDIconLayer.Register(this);
	}
	
	void OnDestroy() {
		HUDIconLayer.Unregister(this);
	}
	
	
	
	public struct FadeData {
		public float alpha;
		public float duration;
		public bool useRealTime;
		
		public FadeData(float to, float dur) : this(to, dur, false) {}
		public FadeData(float to, float dur, bool realTime) {
			alpha = to;
			duration = dur;
			useRealTime = realTime;
		}
	}
	
	public Coroutine FadeAlphaTo(float alpha, float duration) {
		// Stopping by name ends a fade these overloads started, so one fade runs at a time and the
		// new one starts from the current alpha.
		StopCoroutine("FadeImpl");
		return StartCoroutine("FadeImpl", new FadeData(alpha, duration));
	}
	
	public Coroutine FadeAlphaTo(float alpha, float duration, bool useRealTime) {
		StopCoroutine("FadeImpl");
		return StartCoroutine("FadeImpl", new FadeData(alpha, duration, useRealTime));
	}
	
	IEnumerator FadeImpl(FadeData f) {
		Timer t = new Timer(f.duration, f.useRealTime);
		float from = alpha;
		while(t) {
			alpha = Mathf.Lerp(from, f.alpha, t.progress);
			yield return null;
		}
		// Writes the exact target after the timer ends, since the last lerp step may fall short of
		// it.
		alpha = f.alpha;
	}
	
	void RotateScaleMesh(float x, float y) {
		// Corners in quadMesh order: left-top, right-top, right-bottom, left-bottom; the Z
		// rotation in degrees is baked into the vertices, so the transform stays aligned with the
		// HUD camera.
		Vector3[] verts = new Vector3[] {new Vector3(-x, y, 0), new Vector3(x, y, 0), new Vector3(x, -y,0), new Vector3(-x, -y, 0)};
		if(angle != 0) {
			Quaternion rot = Quaternion.Euler(0, 0, angle);
			for(int i = 0; i < verts.Length; i++) {
				verts[i] = rot * verts[i];
			}
		}
		
		mesh.vertices = verts;
		mesh.RecalculateBounds();
	}
	
	// Update icon
	public void UpdatePosition() {
		if(blending == BlendType.masked) {
			// The getter-setter round trip keeps the fade width and refreshes the per-pixel terms
			// of _FadeSize for the current screen size.
			fadeSize = fadeSize;
		}
		// A changed sheet grid rebuilds the mapper and reapplies UVs, even when the icon is not
		// dirty.
		if(mapper.width != horizontalCount || mapper.height != verticalCount)	 {
			mapper = new TextureMapper(horizontalCount, verticalCount);
			SetUV(cutoffSettings, currentFrame);
		}
		// Check if icon is visible and if the icon is out of date
		if(!visible || !dirty) return;
		
		Rect rect = rectangleSettings.rect;
		
		if(stretching == ContentStretch.fitWidthLeftAligned || stretching == ContentStretch.fitWidthRightAligned || stretching == ContentStretch.fitWidthCenterAligned) {
			// Fit modes keep the texture's aspect ratio at the rectangle's height: for a 300x50
			// rect and a 128x64 texture, f = 50/64 and w = 100; right alignment moves x by 200,
			// center by 100.
			float f = rect.height / texture.height;
			float w = texture.width * f;
			if(stretching == ContentStretch.fitWidthRightAligned)
				rect.x += rect.width - w;
			else if(stretching == ContentStretch.fitWidthCenterAligned)
				rect.x += (rect.width - w)*.5f;
			rect.width = w;
		}
			
		// Project the screen rectangle corners into the HUD camera's world space
		Camera cam = layer.HUDCamera;
		// Rect y is measured from the top of the screen, hence Screen.height minus it; with the
		// default cutoff, a 1080-pixel screen and rect (100,200,300,50), lT is screen (100,880)
		// and rB is (400,830).
		Vector3 lT = cam.ScreenToWorldPoint(new Vector3(rect.x + rect.width * cutoffSettings.left,    Screen.height - (rect.height * cutoffSettings.bottom + rect.y), cam.nearClipPlane + 1.1f - depth));
		Vector3 rB = cam.ScreenToWorldPoint(new Vector3(rect.x + rect.width * cutoffSettings.right,   Screen.height - (rect.height * cutoffSettings.bottom + rect.y + rect.height * cutoffSettings.top), cam.nearClipPlane + 1.1f - depth));
		
		Vector3 size = rB - lT;
		transform.position = (lT + rB) * .5f;
		transform.forward = -layer.HUDTransform.forward;
		
		// Projecting the world diagonal onto the camera's right and up axes gives the width and
		// height; they are halved because the mesh spans -x..x.
		RotateScaleMesh(Vector3.Project(size, layer.HUDTransform.right).magnitude * .5f * scale, Vector3.Project(size, layer.HUDTransform.up).magnitude * .5f * scale);
		
		
		// A frame shown in full already has correct UVs, so a rebuild is needed only while cut, or
		// just after a cut ends.
		if(cutoffSettings.isAbnormal || uvCut)
			SetUV(cutoffSettings, currentFrame);
		
		// Stores the rect after the fit adjustment; dirty then stays clear until a setter or a
		// rect change raises it.
		lastRect = rect;
		dirty = false;
	}
	
	float MirrorX(float x) {
		// Flips within the whole 0-1 texture range, not within the frame's cell: x 0.25 becomes
		// 0.75.
		return (mirror == Mirror.mirrorX || mirror == Mirror.mirrorXY) ? (1-x) : x;
	}
	
	float MirrorY(float y) {
		return (mirror == Mirror.mirrorY || mirror == Mirror.mirrorXY) ? (1-y) : y;
	}

	// Cut off uv start and end
	public void SetUV(RectangleCutoff cutoffSettings, int frame) {
		// Each corner adds the cutoff fraction, scaled by the mapper's width or height, to the
		// frame's cell offset.
		Vector2 offset = mapper.GetOffset(frame);
		mesh.uv = new Vector2[4] {
			new Vector2(MirrorX(offset.x + mapper.width * cutoffSettings.right), MirrorY(offset.y + mapper.height * cutoffSettings.top)),
			new Vector2(MirrorX(offset.x + mapper.width * cutoffSettings.left), MirrorY(offset.y + mapper.height * cutoffSettings.top)),
			new Vector2(MirrorX(offset.x + mapper.width * cutoffSettings.left), MirrorY(offset.y + mapper.height * cutoffSettings.bottom)),
			new Vector2(MirrorX(offset.x + mapper.width * cutoffSettings.right), MirrorY(offset.y + mapper.height * cutoffSettings.bottom))
		};
		
		currentFrame = frame;
		// Remembering a cut lets UpdatePosition restore the full range once the cutoff returns to
		// default.
		uvCut = cutoffSettings.isAbnormal;
	}

	public void SetFrame(int frame) {
		// Skips an unchanged frame, so a changed cutoff or mirror needs SetUV to take effect.
		if(frame != currentFrame)
			SetUV(cutoffSettings, frame);
	}

	public void NextFrame() {
		// Wraps over the grid: with 4 by 4 cells, frame 15 goes to 0.
		SetUV(cutoffSettings, (currentFrame + 1) % (verticalCount * horizontalCount));
	}
	
	public enum Align { left, right };
	
	public static void WriteDigits(HUDIcon[] location, int number) {
		WriteDigits(location, number, true, HUDIcon.Align.left);
	}
	
	public static void WriteDigits(List<HUDIcon> location, int number) {	
		WriteDigits(location, number, true, HUDIcon.Align.left);
	}
	
	/// <summary>
	/// Digit index i goes to slot Length-1-i, so index 0 lands in the last slot; where
	/// Math.HasDigit reports no digit and hideExcessDigits is set, frame 15 is written instead.
	/// </summary>
	public static void WriteDigits(HUDIcon[] location, int number, bool hideExcessDigits, Align align) {
		if(align == Align.right) {
			for(int i = 0; i < location.Length; i++) {
				int j = location.Length - 1 - i;
				int val = (!Math.HasDigit(number, i)) && hideExcessDigits ? 15 : Math.GetDigit(number, i);
				location[j].SetFrame(val);
			}
		}
		else {
			// Every digit shifts left by cut slots, and the last cut slots get frame 15 regardless
			// of hideExcessDigits: with 4 slots and digits only at indices 0 and 1, cut is 2,
			// index 0 goes to slot 1, index 1 to slot 0, index 2 gives -1 and stops, then slots 3
			// and 2 get 15.
			int cut = 0;
			for(int i = 0; i < location.Length; i++)
				if(!Math.HasDigit(number, i)) cut++;
			
			for(int i = 0; i < location.Length; i++) {
				int j = location.Length - 1 - i - cut;
				if(j < 0) break;
				int val = (!Math.HasDigit(number, i)) && hideExcessDigits ? 15 : Math.GetDigit(number, i);
				location[j].SetFrame(val);
			}
			for(int i = 0; i < cut; i++)
				location[location.Length - 1 - i].SetFrame(15);
		}
	}
	
	/// <summary>
	/// Same steps as the array overload.
	/// </summary>
	public static void WriteDigits(List<HUDIcon> location, int number, bool hideExcessDigits, Align align) {
		if(align == Align.right) {
			for(int i = 0; i < location.Count; i++) {
				int j = location.Count - 1 - i;
				int val = (!Math.HasDigit(number, i)) && hideExcessDigits ? 15 : Math.GetDigit(number, i);
				location[j].SetFrame(val);
			}
		}
		else {
			int cut = 0;
			for(int i = 0; i < location.Count; i++)
				if(!Math.HasDigit(number, i)) cut++;
			
				for(int i = 0; i < location.Count; i++) {
				int j = location.Count - 1 - i - cut;
				if(j < 0) break;
				int val = (!Math.HasDigit(number, i)) && hideExcessDigits ? 15 : Math.GetDigit(number, i);
				location[j].SetFrame(val);
			}
			for(int i = 0; i < cut; i++)
				location[location.Count - 1 - i].SetFrame(15);
		}
	}
	
	[System.Serializable]
	public class RectangleSettings {
		[HideInInspector]
		public HUDIcon icon;
		
		public bool useElement2D = true;
		public bool getColumn = false;
		public bool getRow = false;
		public string element2DName = string.Empty;
		public int column = 0;
		public int row = 0;
		public Rect _rect;
		
		public Rect rect { 
			get {
				if(useElement2D) {
					if(!getColumn && !getRow)
						return Master2D.Rectangle(element2DName);
					else if(getColumn && !getRow)
						return Master2D.RectangleColumn(element2DName, column);
					else if(!getColumn && getRow)
						return Master2D.RectangleRow(element2DName, row);
					else
						return Master2D.Rectangle(element2DName, column, row);
				}
				else
					return _rect;
			}
			
			set {
				if(_rect != value) {
					useElement2D = false;
					_rect = value;
					dirty = true;
				}
			}
		}
		
		public bool dirty { set { if(icon && value == true) icon.dirty = true; } }
	}
}
