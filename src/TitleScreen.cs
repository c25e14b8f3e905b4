/*
 * Drives the title menu buttons. Continue is disabled when there is no saved game or it is still
 * on turn 0. New game starts a wind transition, continue loads "Empire Turn", combat test fades
 * the UI and then loads "Hub", and quit closes the application.
 */
using DG.Tweening;
using Prime31.TransitionKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleScreen : MonoComponent
{
	public UnityEngine.UI.Button buttonContinue;
	public CanvasGroup groupAll;

	private void Start()
	{
		// A null game is checked first, so turn is only read when a save exists.
		if (SaveManager.use.game == null || SaveManager.use.game.turn == 0)
		{
			this.buttonContinue.interactable = false;
		}
	}

	public void PressNewGame()
	{
		WindTransition newScene = new WindTransition
		{
			nextScene = 7,
			duration = 1f,
			size = 0.3f
		};
		// The transition object loads the scene that nextScene sets, so no separate scene load is
		// done here.
		TransitionKit.instance.transitionWithDelegate(newScene);
	}

	public void PressContinueGame()
	{
		Loading.TransitionToLevel("Empire Turn");
	}

	public void PressCombatTest()
	{
		// "Hub" loads only when the 0.7 second fade-out completes, so the UI disappears before the
		// scene changes.
		this.groupAll.DOFade(0f, 0.7f).SetEase(Ease.InSine).OnComplete(delegate
		{
			SceneManager.LoadScene("Hub");
		});
	}

	public void PressQuit()
	{
		Application.Quit();
	}
}
