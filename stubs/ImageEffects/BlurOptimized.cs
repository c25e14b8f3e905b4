// Replacement for the standard assets' BlurOptimized image effect: a camera component;
// whether it blurs is its enabled flag. Nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : MonoBehaviour
	{
	}
}
