/*
 * Displays the global streak: a count that pulses and wobbles on each update above 2, a timer
 * circle, and an end animation whose flash color depends on the reason. End stops any running
 * count pulse, sinks and shrinks the panel, and schedules Remove, which scales it to zero and
 * destroys it. SetCount must not be called before Start, since the pulse scales from countScale,
 * which Start records.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIComboGlobal : MonoComponent
{
	public Text labelText;
    public Text labelCount;
    public Image circle;
    public Transform main;
    public Transform punchRotate;
    Vector3 countScale;
	void Start()
	{
		if(Global.use.debugDisableAllGUI)
		{
			GetComponent<Canvas>().enabled = false;
		}

         # region Transform
        // The label's scale from the prefab is saved before any tween runs, so every pulse returns
        // to it and does not compound.
        countScale = labelCount.rectTransform.localScale;

        main.localScale = Vector3.one * 0.1f;
        main.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack);
        #endregion
    }
    public void SetCount(int count)
    {
        labelCount.text = string.Empty + count;
        // Counts of 2 or less update the text without any animation.
        if(count > 2)
        {
            #region
            // Kept in a field so End can kill a count pulse that is still running.
            sequenceCount = DOTween.Sequence();

        sequenceCount.Append(labelCount.transform.DOScale(countScale * 1.2f, 0.15f).SetEase(Ease.OutBack));
        sequenceCount.Append(labelCount.transform.DOScale(countScale, 0.25f).SetEase(Ease.InOutSine));
        sequenceCount.Play();
        #endregion

        #region
        Sequence sequencePunch = DOTween.Sequence();
        sequencePunch.Append(punchRotate.DOLocalRotate(new Vector3(0, 0, Random.Range(-10f, 10f)), 0.35f).SetEase(Ease.InSine));
        sequencePunch.Append(punchRotate.DOLocalRotate(punchRotate.localEulerAngles, 0.25f).SetEase(Ease.InOutSine));
        sequencePunch.Play();

        Sequence sequenceWobble = DOTween.Sequence();
        sequenceWobble.Append(labelCount.transform.DOLocalRotate(new Vector3(0, 0, Random.Range(-2f, 2f)), 0.25f).SetEase(Ease.InSine));
        sequenceWobble.Append(labelCount.transform.DOLocalRotate(labelCount.transform.localEulerAngles, 0.25f).SetEase(Ease.OutSine));
        sequenceWobble.Play();
        #endregion
        }
    }
	public void SetTime(float percent)
	{
		// A full timer is shown as an empty circle, while other values are written as they are.
		if(Mathf.Approximately(percent, 1)) 
		{
			percent = 0;
		}
		circle.fillAmount = percent;
	}
	public void End(string reason)
    {
    	labelText.text = "STREAK";
			
    	circle.gameObject.SetActive(false);

        // Reasons other than "missed", "time" and "hit" change the text and hide the circle but do
        // not flash any color.
        if(reason == "missed") 
		{
            FlashColor(Color.yellow);
		}
        if(reason == "time") 
        {
            FlashColor(Color.yellow);
        }
        if(reason == "hit") 
        {
            FlashColor(Color.red);
        }

        if (sequenceCount != null) sequenceCount.Kill();
        tweenFinish = DOTween.Sequence();
        // Both tweens are inserted at time 0, so the panel drops 50 units and scales to 0.8
        // together over 0.45 seconds.
        tweenFinish.Insert(0, main.DOMove(main.position + new Vector3(0, -50, 0), 0.45f).SetEase(Ease.InSine));
        tweenFinish.Insert(0, main.DOScale(Vector3.one * 0.8f, 0.45f).SetEase(Ease.InSine));
        tweenFinish.Play();

		// The 1.85-second delay leaves time for the drop and the color flashes to play before
		// Remove shrinks the panel.
		Invoke("Remove", 1.85f);
    }
    Sequence tweenFinish;
    Sequence sequenceCount;
    void FlashColor(Color color)
    {

        Sequence sequenceCountFlash = DOTween.Sequence();
        sequenceCountFlash.Append(labelCount.DOColor(color, 0.23f).SetEase(Ease.OutBack));
        // The color returned to is the one the label has when FlashColor runs; after that the
        // label settles on the flash color, which is where it ends about 0.93 seconds later.
        sequenceCountFlash.Append(labelCount.DOColor(labelCount.color, 0.2f).SetEase(Ease.InOutSine));
        sequenceCountFlash.Append(labelCount.DOColor(color, 0.5f).SetEase(Ease.InOutSine));
        sequenceCountFlash.Play();

        Sequence sequenceTextFlash = DOTween.Sequence();
        sequenceTextFlash.Append(labelText.DOColor(color, 0.23f).SetEase(Ease.OutBack));
        sequenceTextFlash.Append(labelText.DOColor(labelText.color, 0.2f).SetEase(Ease.InOutSine));
        sequenceTextFlash.Append(labelText.DOColor(color, 0.5f).SetEase(Ease.InOutSine));
        sequenceTextFlash.Play();
    }
    void Remove()
    {
        if(tweenFinish != null) tweenFinish.Kill();
    	main.DOScale(Vector3.zero, 0.45f).SetEase(Ease.InBack);
    	Destroy(gameObject, 0.45f);
    }
}
