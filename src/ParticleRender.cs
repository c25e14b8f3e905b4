/*
 * Camera image effect that renders BloodParticle-layer objects separately and merges them into the
 * frame. At Start every camera stops drawing that layer, and ParticleCamera is disabled so it
 * renders only when called. OnRenderImage has the particle camera draw the rest of the scene with
 * a replacement shader, then the blood layer on top, into a temporary half-float texture. That
 * texture is blitted through the metaball material, and the compositor material combines the
 * result with the source. Material copies are created lazily and destroyed in OnDisable.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof(Camera))]
public class ParticleRender : MonoBehaviour {
    private const string particleCameraName = "Particle Camera";

    public Material particleCompositorMat;
    public Material metaballMat;

    public Shader particleOpaqueReplacementShader;

    private Material _metaballMat;
    private Material _particleCompositorMat;

    /// <summary>
    /// Cloned on first use so that SetTexture calls change the copy rather than the assigned asset.
    /// </summary>
    private Material ParticleCompositorMat {
        get {
            if (_particleCompositorMat == null) {
                _particleCompositorMat = new Material(particleCompositorMat);
            }
            return _particleCompositorMat;
        }
    }
    
    private int bloodParticleLayer;

	// Use this for initialization
	private void Start () {
        bloodParticleLayer = LayerMask.NameToLayer("BloodParticle");

        for (int i = 0; i < Camera.allCameras.Length; i++) {
            var camera = Camera.allCameras[i];
            camera.cullingMask = ZeroBit(camera.cullingMask, bloodParticleLayer);
        }
        
        ParticleCamera.enabled = false;
	}
    
    public Camera ParticleCamera;
    
    //отсекает кровавые частицы в камере для получения пустого фонового изображения

    
    // Called by the camera to apply the image effect
    void OnRenderImage (RenderTexture source, RenderTexture destination) {
        // An antiAliasing value of 0 means MSAA is off, but a temporary texture needs a sample
        // count of at least 1.
        var msaaQuality = (QualitySettings.antiAliasing == 0) ? 1 : QualitySettings.antiAliasing;

        var particleRenderTempTex = RenderTexture.GetTemporary(
            width:                  Screen.width,
            height:                 Screen.height,
            depthBuffer:            16,
            format:                 RenderTextureFormat.ARGBHalf,
            readWrite:              RenderTextureReadWrite.Default,
            antiAliasing:           msaaQuality);

        ParticleCamera.targetTexture = particleRenderTempTex;

         ParticleCamera.clearFlags = CameraClearFlags.SolidColor;
         // First pass: clear to solid colour and draw everything except the blood layer, choosing
         // replacement subshaders by each shader's RenderType tag.
         ParticleCamera.cullingMask = ~(1 << bloodParticleLayer);
         ParticleCamera.RenderWithShader(this.particleOpaqueReplacementShader, "RenderType");
         ParticleCamera.clearFlags = CameraClearFlags.Depth;
         // Second pass clears only depth, keeping the first pass's colour, and draws just the
         // blood layer.
         ParticleCamera.cullingMask = (1 << bloodParticleLayer);
         ParticleCamera.Render();
       
        ParticleCamera.targetTexture = null;
        RenderTexture.active = null;

        var metaballTex = RenderTexture.GetTemporary(
            width:                  particleRenderTempTex.width,
            height:                 particleRenderTempTex.height,
            depthBuffer:            0,
            format:                 particleRenderTempTex.format,
            readWrite:              RenderTextureReadWrite.Default,
            antiAliasing:           msaaQuality);

        if (_metaballMat == null) {
            _metaballMat = new Material(metaballMat);
        }
        Graphics.Blit(particleRenderTempTex, metaballTex, _metaballMat);
        RenderTexture.ReleaseTemporary(particleRenderTempTex);

        ParticleCompositorMat.SetTexture("_ParticleRenderTex", metaballTex);

        //надо смешать холст и частицы воедино
        Graphics.Blit(source, destination, ParticleCompositorMat);

        RenderTexture.ReleaseTemporary(metaballTex);

    }

    private void OnDisable () {
        SafeDestroy(_particleCompositorMat);
        SafeDestroy(_metaballMat);
    }

    /// <summary>
    /// Clears one bit. For layer 9, the mask ~(1&lt;&lt;9) keeps every bit except 512.
    /// </summary>
    private static int ZeroBit(int value, int position) {
        return value & ~(1 << position);
    }

    private void SafeDestroy(Object o) {
        if (o == null) {
            return;
        }

        // Destroy is deferred and meant for play mode; in edit mode, where ExecuteInEditMode also
        // runs this, DestroyImmediate is used.
        bool playerIsPlaying = Application.isPlaying;

        if (!playerIsPlaying) {
            DestroyImmediate(o);
        }
        else {
            Destroy(o);
        }
    }
}
