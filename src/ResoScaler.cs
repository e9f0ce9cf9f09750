/*
 * Renders the camera at reduced resolution. Before each render it takes a temporary texture of
 * screen size divided by scale and makes it the camera target. OnRenderImage blits with
 * filterMode, then releases it.
 */
using UnityEngine;
using UnityEngine.Rendering;


[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class ResoScaler : MonoBehaviour {

	public FilterMode filterMode;
	[Range(1.0f, 8.0f)]
	public float scale = 1.0f;
	RenderTexture rt;

	public static ResoScaler instance;

	void Start () {
		instance = this;
	}

	void OnPreRender() {
		int rtW, rtH;
		// For example, a 1920-pixel-wide screen at scale 2.5 gives a 768-pixel-wide texture.
		rtW = Mathf.RoundToInt(Screen.width / scale);
		rtH = Mathf.RoundToInt(Screen.height / scale);

		rt = RenderTexture.GetTemporary(rtW, rtH, 24);
		GetComponent<Camera>().targetTexture = rt;
	}

	void OnPostRender() {
		// Clears the target so the next frame's render doesn't reuse the released texture.
		GetComponent<Camera>().targetTexture = null;
		RenderTexture.active = null;
	}

	void OnRenderImage(RenderTexture src, RenderTexture dest) {
		src.filterMode = filterMode;
		Graphics.Blit(src, dest);
		RenderTexture.ReleaseTemporary(rt);
	}

	public void IncreaseScale() {
		scale += 0.2f;
	}

	public void DecreaseScale() {
		scale -= 0.2f;
		// Scale is clamped only at its lower bound of 1.
		if (scale < 1f) {
			scale = 1f;
		}
	}
}
