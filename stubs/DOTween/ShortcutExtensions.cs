// Replacement for DOTween (DG.Tweening): the shortcut tweens on engine objects; each one's target is its receiver.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				float from = target.alpha;
				return e => target.alpha = from + (endValue - from) * e;
			});
		}

		// Fades the alpha of an Image, Text or other Graphic.
		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				float from = target.color.a;
				return e =>
				{
					Color c = target.color;
					c.a = from + (endValue - from) * e;
					target.color = c;
				};
			});
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				Color from = target.color;
				return e => target.color = Color.LerpUnclamped(from, endValue, e);
			});
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 from = target.localScale;
				return e => target.localScale = Vector3.LerpUnclamped(from, endValue, e);
			});
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 from = target.position;
				return e => target.position = Vector3.LerpUnclamped(from, endValue, e);
			});
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 from = target.localPosition;
				return e => target.localPosition = Vector3.LerpUnclamped(from, endValue, e);
			});
		}

		// Turns the local rotation to the Euler angles endValue, each axis the short way round.
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 from = target.localEulerAngles;
				Vector3 change = new Vector3(
					Mathf.DeltaAngle(from.x, endValue.x),
					Mathf.DeltaAngle(from.y, endValue.y),
					Mathf.DeltaAngle(from.z, endValue.z));
				return e => target.localRotation = Quaternion.Euler(from + change * e);
			});
		}

		// Kicks the local scale by punch and lets it swing back: vibrato swings, shrinking to
		// nothing, so the scale ends where it started. Its ease is Linear unless set.
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10)
		{
			var tween = new Tweener(target, duration, () =>
			{
				Vector3 from = target.localScale;
				return e =>
				{
					float swing = Mathf.Sin(e * vibrato * 2f * Mathf.PI) * (1f - e);
					target.localScale = from + punch * swing;
				};
			});
			return tween.SetEase(Ease.Linear);
		}
	}
}
