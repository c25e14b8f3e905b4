/*
 * Holds one bonus entry's value and label; every SetText call replaces the label and plays a quick
 * 1.2x scale pop that settles back to normal size.
 */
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
    	Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(Vector3.one * 1.2f, 0.15f).SetEase(Ease.OutBack));
        sequence.Append(transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.InOutSine));
        sequence.Play();
    }
}
