// Replacement for DOTween (DG.Tweening): the chained settings; each returns the tween it was called on.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		// loops: how many times to play (-1: for ever); each loop restarts from the start values.
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			t.loops = loops;
			return t;
		}

		// Seconds to wait before starting (and reading the start values).
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		// true: run on unscaled time, so the tween moves even at timeScale 0.
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
		{
			t.updateType = updateType;
			t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onKill = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onUpdate = action;
			return t;
		}
	}
}
