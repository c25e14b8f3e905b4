// Replacement for Prime31.TransitionKit: screen transitions that run over time and load the next scene; nothing
// is drawn.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Prime31.TransitionKit
{
	// A transition: the kit runs onScreenObscured as a coroutine on its own object, which
	// survives the scene load; the transition is over when the coroutine ends.
	public interface TransitionKitDelegate
	{
		IEnumerator onScreenObscured(TransitionKit transitionKit);
	}

	// Lives on a hidden DontDestroyOnLoad object made on first use. One transition at a time:
	// a request made while one runs is ignored.
	public class TransitionKit : MonoBehaviour
	{
		static TransitionKit _instance;

		public static TransitionKit instance
		{
			get
			{
				if (_instance == null)
				{
					var go = new GameObject("TransitionKit");
					go.hideFlags = HideFlags.HideInHierarchy;
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<TransitionKit>();
				}
				return _instance;
			}
		}

		bool inTransition;

		public void transitionWithDelegate(TransitionKitDelegate transitionKitDelegate)
		{
			if (inTransition || transitionKitDelegate == null) return;
			StartCoroutine(Run(transitionKitDelegate));
		}

		IEnumerator Run(TransitionKitDelegate transitionKitDelegate)
		{
			inTransition = true;
			yield return StartCoroutine(transitionKitDelegate.onScreenObscured(this));
			inTransition = false;
		}
	}

	// A wind wipe of `duration` seconds (real time) across the screen in strips of `size`;
	// at its end the scene with build index nextScene loads (when nextScene >= 0).
	public class WindTransition : TransitionKitDelegate
	{
		public int nextScene = -1;
		public float duration = 0.5f;
		public float size = 0.3f;

		public IEnumerator onScreenObscured(TransitionKit transitionKit)
		{
			Debug.Log("TransitionKit: wind transition (" + duration + " s) to scene " + nextScene);
			float elapsed = 0f;
			while (elapsed < duration)
			{
				yield return null;
				elapsed += Time.unscaledDeltaTime;
			}
			if (nextScene >= 0)
			{
				SceneManager.LoadScene(nextScene);
				// The load happens at the end of this frame; the transition ends once it is in.
				yield return null;
			}
		}
	}
}
