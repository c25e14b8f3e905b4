/*
 * Base for UI panels created by EmpireGUI.SwitchToHandler. On Start it applies its camera
 * movement, blur and height settings and fades in over 0.33 s; Remove fades it out and then
 * destroys it.
 */
using DG.Tweening;
using UnityEngine;

public class Handler : MonoComponent
{
	public CanvasGroup mainCanvas;

	/// <summary>
	/// Zero leaves the camera height as it is; any other value becomes the camera target's height.
	/// </summary>
	public float startingHeight;
	public bool blurCamera;
	public bool allowCameraMovement = true;

	// Use this for initialization
	void Start()
	{
		MonoSingleton<EmpireGUI>.use.allowCameraMovement = allowCameraMovement;

		MonoSingleton<EmpireCamera>.use.SetBlur(blurCamera);

		if(!Mathf.Approximately(startingHeight, 0)) {
			MonoSingleton<EmpireCamera>.use.SetDesiredY(startingHeight);
		}

		DG.Tweening.ShortcutExtensions.DOFade(mainCanvas, 1.0f, 0.33f).SetEase(Ease.OutSine);
	}

	public void Remove()
	{
		DG.Tweening.ShortcutExtensions.DOFade(mainCanvas, 0.0f, 0.33f).SetEase(Ease.InSine).OnComplete(() => {
			Destroy(gameObject);
		});
	}
}
