using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Edge Detection (Color)")]
public class EdgeDetectEffect : ImageEffectBase {
	
	// Basic Settings
	public float threshold = 0.2f;
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {	
		// Squared before passing, for example 0.2 becomes 0.04. The name must match the shader
		// property as spelled.
		material.SetFloat ("_Treshold", threshold*threshold);
		Graphics.Blit (source, destination, material);
	}
}
