using DG.Tweening;
using UnityEngine;

/// <summary>
/// Selecting and unselecting: the selection is told with _SelectEnter/_SelectExit, its texts are
/// shown and the panel fades in or out.
/// </summary>
public partial class Selector
{
	const float fadeTime = 0.33f;

	Tween tweenAll;
	Tween tweenLeft;
	Tween tweenRight;

	/// <summary>
	/// Makes selectable the selection. Passing the current selection refreshes it; null unselects.
	/// </summary>
	public void Select(Selectable selectable)
	{
		if(selectable == null) {
			Unselect();
			return;
		}

		if(selected) {
			selected.SendMessage("_SelectExit", SendMessageOptions.DontRequireReceiver);
		}

		selected = selectable;
		index = System.Array.IndexOf(selectables, selectable);

		textCurrent.text = selectable.textName + "\n" + selectable.textAction;

		// The arrows only show when the bumpers have something else to cycle to.
		float arrows = selectables.Length > 1 ? 1.0f : 0.0f;
		FadeTo(ref tweenAll, groupAll, 1.0f, Ease.OutSine);
		FadeTo(ref tweenLeft, groupLeft, arrows, Ease.OutSine);
		FadeTo(ref tweenRight, groupRight, arrows, Ease.OutSine);

		if(moveCameraToSelection && MonoSingleton<EmpireCamera>.use) {
			// Shifts the camera by the ground distance from the screen center to the selection, so
			// the selection stays chosen once the camera arrives.
			var center = selectable.center ? selectable.center : selectable.transform;
			var shift = center.position - MonoSingleton<EmpireCamera>.use.WorldPosition;
			shift.y = 0.0f;
			MonoSingleton<EmpireCamera>.use.SetDesired(MonoSingleton<EmpireCamera>.use.transform.position + shift);
		}

		selectable.SendMessage("_SelectEnter", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Clears the selection and fades the panel out. index keeps the last selection, so the
	/// bumpers cycle on from it.
	/// </summary>
	public void Unselect()
	{
		if(!selected) return;

		selected.SendMessage("_SelectExit", SendMessageOptions.DontRequireReceiver);
		selected = null;

		FadeTo(ref tweenAll, groupAll, 0.0f, Ease.InSine);
		FadeTo(ref tweenLeft, groupLeft, 0.0f, Ease.InSine);
		FadeTo(ref tweenRight, groupRight, 0.0f, Ease.InSine);
	}

	/// <summary>
	/// Replaces this half's own fade on group; other tweens on it, like the fade out on Pick, are
	/// left running.
	/// </summary>
	void FadeTo(ref Tween tween, CanvasGroup group, float alpha, Ease ease)
	{
		if(tween != null) tween.Kill();
		tween = group.DOFade(alpha, fadeTime).SetEase(ease);
	}
}
