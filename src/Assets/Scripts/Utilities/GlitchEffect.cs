using System;
using UnityEngine;

public class GlitchEffect : MonoBehaviour {
	public Material glitchMaterial;
	public Shader glitchReplaceShader;
	[Range(0, 0.01f)]
	public float glitchWavelength;
	[Range(0, 0.01f)]
	public float glitchMagnitude;

	private Camera shaderCamera;
	private int shaderCullingMask;
	private Rect normalizedRect;
	private RenderTexture replaceRenderTexture;

	public void Start()
	{
		if (!SystemInfo.supportsImageEffects) {
			Debug.Log("Disabling the Glitch Effect. Image effects are not supported (do you have Unity Pro?)");
			enabled = false;
		}

		normalizedRect = new Rect(0f, 0f, 1f, 1f);
		shaderCullingMask = camera.cullingMask;
	}

	public void OnEnable()
	{
		replaceRenderTexture = new RenderTexture((int)camera.pixelWidth, (int)camera.pixelHeight, 16 /* Screen.depth */, RenderTextureFormat.ARGB32);
		replaceRenderTexture.wrapMode = TextureWrapMode.Clamp;
		replaceRenderTexture.useMipMap = false;
		#if !UNITY_3_5												
		replaceRenderTexture.filterMode = FilterMode.Bilinear;
		#endif 
		replaceRenderTexture.Create();
		
		glitchMaterial.SetTexture("_MainTex", replaceRenderTexture);
		
		shaderCamera = new GameObject("Glitch Effect", typeof(Camera)).camera;
		shaderCamera.gameObject.hideFlags = HideFlags.HideAndDontSave;
	}

	public void OnDisable()
	{
		glitchMaterial.mainTexture = null;
		camera.targetTexture = null;
		DestroyObject(shaderCamera.gameObject);
		DestroyObject(replaceRenderTexture);
	}

	public void OnPreRender()
	{
		// copy all relevant variables from the main camera
		shaderCamera.CopyFrom(camera);
		
		// clear the background so only the replaced objects remain
		shaderCamera.backgroundColor = Color.clear;
		shaderCamera.clearFlags = CameraClearFlags.SolidColor;

		// render the replacement pass with forward rendering
		shaderCamera.renderingPath = RenderingPath.Forward;

		// replace shaders for all objects
		shaderCamera.targetTexture = replaceRenderTexture;
		shaderCamera.rect = normalizedRect;
		shaderCamera.cullingMask = shaderCullingMask;
		shaderCamera.RenderWithShader(glitchReplaceShader, "RenderType");
	}

	public void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		glitchMaterial.SetFloat( "_Glitchbandwidth", glitchWavelength );
		glitchMaterial.SetFloat("_GlitchMagnitude", glitchMagnitude);
	
		RenderGlitch ( source, destination );
	}


	private void RenderGlitch(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit (source, destination, glitchMaterial);
	}
}
