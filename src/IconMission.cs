/*
 * Mission icon on the map. On Start it attaches to its Marker and raises its canvas. Fog-of-war
 * visibility changes and range or selection messages are turned into DisplayVisible, DisplayHidden
 * and DisplaySelectable calls, and KillTweens stops its running animations.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public partial class IconMission : MonoComponent
{
	public Marker marker;
	public bool offset;

	#region Links
	[InspectorNote("Links", "Prefab setup links")]public bool noteLinks;
	public Canvas canvas;
	public Image imageIcon;
	public Image imageBorder;
	public Image imageQuestion;
	public CanvasGroup groupStars;
	public CanvasGroup groupAll;
	#endregion

	/// <summary>
	/// Method name that _RangeExit replays through Invoke, so it must name a method on this
	/// component.
	/// </summary>
	string lastDisplay;

	/// <summary>
	/// Canvas local offsets; offset icons sit higher (y 0.35 instead of 0.1).
	/// </summary>
	static Vector3 positionNormal = new Vector3(0.0f, 0.1f, 0.35f);
	static Vector3 positionOffset = new Vector3(0.0f, 0.35f, 0.35f);

	void Start()
	{
		if(marker) {
			transform.position = marker.transform.position;
			transform.parent = marker.transform;

			canvas.transform.localPosition = offset ? positionOffset : positionNormal;
		}
	}

	public void SetIcon(Sprite icon)
	{
		imageIcon.sprite = icon;
	}

	void _OnVisibilityChange(VisibilityChange change)
	{
		// Stale counts as visible; any other state besides Hidden gets no display change.
		if(change.to == FOWVisibility.Visible || change.to == FOWVisibility.Stale) {
			DisplayVisible(change.initial);
		}
		if(change.to == FOWVisibility.Hidden) {
			DisplayHidden(change.initial);
		}
	}

	[InspectorButton()]
	void _RangeExit()
	{
		Invoke(lastDisplay, 0.0f);
	}

	[InspectorButton()]
	void _SelectEnter()
	{
		DisplaySelectable(false);
	}

	[InspectorButton()]
	void _SelectExit()
	{
		DisplayVisible(false);
	}

	/// <summary>
	/// Passing false stops each tween where it is without jumping to its end values.
	/// </summary>
	void KillTweens()
	{
		DG.Tweening.DOTween.Kill(imageQuestion, false);
		DG.Tweening.DOTween.Kill(imageIcon, false);
		DG.Tweening.DOTween.Kill(imageBorder, false);
		DG.Tweening.DOTween.Kill(groupStars, false);
		DG.Tweening.DOTween.Kill(groupStars.transform, false);
		DG.Tweening.DOTween.Kill(groupAll, false);
		DG.Tweening.DOTween.Kill(groupAll.transform, false);
	}
}
