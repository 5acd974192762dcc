using UnityEngine;


public class NormalCameraPreRenderPass : MonoBehaviour
{
	public LayerMask writeZCullingMask;
	public LayerMask writeNormalsCullingMask;
	public Shader   writeZShader;
	
	private Camera    cam;
	
	// Use this for initialization
	void Start ()
	{
		this.cam = this.camera;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only writeNormalsCullingMask layers render here.
		cam.cullingMask = writeNormalsCullingMask.value;
		// Clearing nothing keeps the previous image, so this pass draws over the last frame's
		// pixels and depth.
		cam.clearFlags = CameraClearFlags.Nothing;
		cam.Render();
	}
}
