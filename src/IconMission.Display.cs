using DG.Tweening;
using UnityEngine;

/// <summary>
/// The display states of a mission icon. Each state stores the name of a parameterless method in
/// lastDisplay, which _RangeExit invokes to return from the in-range highlight.
/// </summary>
public partial class IconMission
{
	const float displayTime = 0.33f;

	static Vector3 scaleSelected = new Vector3(1.3f, 1.3f, 1.3f);
	static Vector3 scaleInRange = new Vector3(1.15f, 1.15f, 1.15f);

	/// <summary>
	/// The mission's icon in its border, at normal size.
	/// </summary>
	void DisplayVisible(bool initial)
	{
		lastDisplay = "ShowVisible";
		Display(1.0f, 0.0f, 0.0f, Vector3.one, initial);
	}

	/// <summary>
	/// Unexplored: a question mark in place of the icon.
	/// </summary>
	void DisplayHidden(bool initial)
	{
		lastDisplay = "ShowHidden";
		Display(0.0f, 1.0f, 0.0f, Vector3.one, initial);
	}

	/// <summary>
	/// Under the selector: the icon enlarged, with its stars.
	/// </summary>
	void DisplaySelectable(bool initial)
	{
		lastDisplay = "ShowSelectable";
		Display(1.0f, 0.0f, 1.0f, scaleSelected, initial);
	}

	void ShowVisible()
	{
		DisplayVisible(false);
	}

	void ShowHidden()
	{
		DisplayHidden(false);
	}

	void ShowSelectable()
	{
		DisplaySelectable(false);
	}

	/// <summary>
	/// A selected move reaches this mission: the icon grows a little and shows its stars. lastDisplay
	/// is left alone so _RangeExit restores the state from before.
	/// </summary>
	void _RangeEnter()
	{
		KillTweens();
		groupStars.DOFade(1.0f, displayTime).SetEase(Ease.OutSine);
		groupStars.transform.DOScale(Vector3.one, displayTime).SetEase(Ease.OutBack);
		groupAll.transform.DOScale(scaleInRange, displayTime).SetEase(Ease.OutBack);
	}

	/// <summary>
	/// Moves every part to the given alphas and scale; initial sets them at once, with no tween.
	/// </summary>
	void Display(float iconAlpha, float questionAlpha, float starsAlpha, Vector3 scale, bool initial)
	{
		KillTweens();

		// Hidden stars also shrink, so they pop out when shown again.
		Vector3 starsScale = Vector3.one * (0.5f + 0.5f * starsAlpha);

		if(initial) {
			imageIcon.SetAlpha(iconAlpha);
			imageQuestion.SetAlpha(questionAlpha);
			imageBorder.SetAlpha(1.0f);
			groupStars.alpha = starsAlpha;
			groupStars.transform.localScale = starsScale;
			groupAll.alpha = 1.0f;
			groupAll.transform.localScale = scale;
			return;
		}

		imageIcon.DOFade(iconAlpha, displayTime).SetEase(Ease.InOutSine);
		imageQuestion.DOFade(questionAlpha, displayTime).SetEase(Ease.InOutSine);
		imageBorder.DOFade(1.0f, displayTime).SetEase(Ease.InOutSine);
		groupStars.DOFade(starsAlpha, displayTime).SetEase(Ease.InOutSine);
		groupStars.transform.DOScale(starsScale, displayTime).SetEase(Ease.OutBack);
		groupAll.DOFade(1.0f, displayTime).SetEase(Ease.OutSine);
		groupAll.transform.DOScale(scale, displayTime).SetEase(Ease.OutBack);
	}
}
