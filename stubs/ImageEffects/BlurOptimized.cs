// Replacement for the standard assets' BlurOptimized image effect: a camera component holding the blur settings;
// whether it blurs is its enabled flag. Nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour
	{
		[Range(0, 2)]
		public int downsample = 1;
		[Range(0f, 10f)]
		public float blurSize = 3f;
		[Range(1, 4)]
		public int blurIterations = 2;
	}
}
