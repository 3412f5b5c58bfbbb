/*
 * Renders a texture through a material into a render target by building a hidden, disabled camera
 * that carries BlitTextureOffsetTexCoords, aiming it at the target, rendering once and destroying
 * it.
 */
using UnityEngine;

public class GraphicsX : MonoBehaviour {
	public static void Blit (Texture source, RenderTexture target, Material material) 
	{
		GameObject cameraObject = new GameObject("Proxy Camera");
		cameraObject.AddComponent<Camera>();
		cameraObject.camera.enabled = false;
		cameraObject.hideFlags = HideFlags.HideAndDontSave;
		cameraObject.AddComponent<BlitTextureOffsetTexCoords>();
		BlitTextureOffsetTexCoords cameraParams = cameraObject.GetComponent<BlitTextureOffsetTexCoords>();
				
		material.SetTexture("_MainTex", source);
		cameraParams.mMaterial = material;
		
		cameraObject.camera.targetTexture = target;
		cameraObject.camera.Render();
		Destroy(cameraObject);
	} 
}
