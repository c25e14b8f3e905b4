using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIComboBonusItem : MonoComponent
{
	public Text labelText;
	public int value;
    public void SetText(string text)
    {
    	labelText.text = text;
    	// Each text change gives a short 1.2x pop, then settles back to unit scale.
    	Sequence findsequence = DOTween.Sequence();
        findsequence.Append(transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.OutBack));
        findsequence.Append(transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.InOutSine));
        findsequence.Play();
    }
}
