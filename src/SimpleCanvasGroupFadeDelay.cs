/*
 * At Start, fades this object's CanvasGroup alpha from fadeFrom to fadeTo over fadeTime, after a
 * delay, with the chosen easing.
 */
using DG.Tweening;
using UnityEngine;

public class SimpleCanvasGroupFadeDelay : MonoComponent
{
	public float delay;
	public float fadeFrom;
	public float fadeTo;
	public float fadeTime;
	public Ease easeType;
	private CanvasGroup group;
	[HideInInspector]
	public float percent;

	private void Start()
	{
		this.group = this.GetComponent<CanvasGroup>();
		// Alpha is set first so the group shows fadeFrom during the delay and the fade begins from
		// there.
		this.group.alpha = this.fadeFrom;
		this.group.DOFade(this.fadeTo, this.fadeTime).SetEase(this.easeType).SetDelay(this.delay);
	}
}
