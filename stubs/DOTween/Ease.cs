// Replacement for DOTween (DG.Tweening): the ease types and their curves.
using System;

namespace DG.Tweening
{
	// Unset (the value of a field nobody set) means the default ease, OutQuad.
	public enum Ease
	{
		Unset,
		Linear,
		InSine,
		OutSine,
		InOutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InOutCubic,
		InExpo,
		OutExpo,
		InOutExpo,
		InBack,
		OutBack,
		InOutBack
	}

	internal static class EaseCurve
	{
		public const Ease Default = Ease.OutQuad;

		// How far the Back eases overshoot.
		const double Overshoot = 1.70158;

		// Maps t in 0..1 to the eased progress (0 at 0, 1 at 1; Back eases leave 0..1 on the way).
		public static float Evaluate(Ease ease, float t)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			double x = t;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return (float)(1 - Math.Cos(x * Math.PI / 2));
				case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
				case Ease.InOutSine: return (float)((1 - Math.Cos(x * Math.PI)) / 2);
				case Ease.InQuad: return (float)(x * x);
				case Ease.InOutQuad: return (float)(x < 0.5 ? 2 * x * x : 1 - Math.Pow(2 - 2 * x, 2) / 2);
				case Ease.InCubic: return (float)(x * x * x);
				case Ease.OutCubic: return (float)(1 - Math.Pow(1 - x, 3));
				case Ease.InOutCubic: return (float)(x < 0.5 ? 4 * x * x * x : 1 - Math.Pow(2 - 2 * x, 3) / 2);
				case Ease.InExpo: return (float)Math.Pow(2, 10 * x - 10);
				case Ease.OutExpo: return (float)(1 - Math.Pow(2, -10 * x));
				case Ease.InOutExpo: return (float)(x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, 10 - 20 * x)) / 2);
				case Ease.InBack: return (float)(x * x * ((Overshoot + 1) * x - Overshoot));
				case Ease.OutBack:
				{
					double u = x - 1;
					return (float)(1 + u * u * ((Overshoot + 1) * u + Overshoot));
				}
				case Ease.InOutBack:
				{
					double s = Overshoot * 1.525;
					double u = 2 * x;
					if (u < 1) return (float)(u * u * ((s + 1) * u - s) / 2);
					u -= 2;
					return (float)((u * u * ((s + 1) * u + s) + 2) / 2);
				}
				case Ease.OutQuad:
				case Ease.Unset:
				default:
					return (float)(1 - (1 - x) * (1 - x));
			}
		}
	}
}
