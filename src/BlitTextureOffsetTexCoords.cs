/*
 * Replaces a camera's output with a full-screen quad drawn by the material, its texture
 * coordinates pushed past 0 and 1 by the offsets; with no material the camera image is copied
 * unchanged.
 */
using UnityEngine;

// Blit image with offset texcoords attribute
[RequireComponent(typeof(Camera))]
public class BlitTextureOffsetTexCoords : MonoBehaviour {
	public Material mMaterial;
	public Vector2 offsets = Vector2.zero;

	void OnRenderImage (RenderTexture source, RenderTexture dest) {
		if (!mMaterial) {
            Graphics.Blit (source, dest);
            return;
        }

		RenderTexture.active = dest;

		GL.PushMatrix();
		GL.LoadOrtho();
		mMaterial.SetPass(0);

		GL.Begin(GL.QUADS);
		// With offsets (0.1, 0) the quad samples u from -0.1 to 1.1 and v from 0 to 1.
		GL.TexCoord2(0-offsets.x, 0-offsets.y);		GL.Vertex3(0.0f, 0.0f, 0.1f);
		GL.TexCoord2(1+offsets.x, 0-offsets.y);  	GL.Vertex3(1.0f, 0.0f, 0.1f);
		GL.TexCoord2(1+offsets.x, 1+offsets.y);  	GL.Vertex3(1.0f, 1.0f, 0.1f);
		GL.TexCoord2(0-offsets.x, 1+offsets.y);  	GL.Vertex3(0.0f, 1.0f, 0.1f);
		GL.End();
		GL.PopMatrix();
	}
}
