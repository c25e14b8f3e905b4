/*
 * At Start, fades this object's Image alpha from fadeFrom to fadeTo after a delay. It tweens
 * percent toward 1, and each tween update turns percent into the image's alpha.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SimpleImageFadeDelay : MonoComponent
{
	public float delay;
	public float fadeFrom;
	public float fadeTo;
	public float fadeTime;
	public Ease easeType;
	private Image image;
	[HideInInspector]
	public float percent;

	private void Start()
	{
		this.image = this.GetComponent<Image>();
		// Alpha is set first so the image shows fadeFrom while the delay runs.
		this.image.color = this.image.color.SetAlpha(this.fadeFrom);
		// Tweens percent from its current value to 1. SetUpdate(true) makes the fade ignore
		// Time.timeScale.
		DOTween.To(() => this.percent, delegate(float x)
		{
			this.percent = x;
		}, 1f, this.fadeTime).SetEase(this.easeType).OnUpdate(this.OnUpdate).SetUpdate(true).SetDelay(this.delay);
	}

	private void OnUpdate()
	{
		// percent runs 0..1; with fadeFrom 1 and fadeTo 0, percent 0.25 gives alpha 0.75.
		this.image.color = this.image.color.SetAlpha(Mathf.Lerp(this.fadeFrom, this.fadeTo, this.percent));
	}
}
