/*
 * Drives the combat HUD: each frame it polls the score, blood and player-health singletons and
 * writes changed values to the overlay, and it animates the blood meter, the spinning hexagon
 * frame and the god-mode overlay. Messenger events set targets (frame spin speed, god alpha,
 * health throb) that Update then eases toward. The Spawn methods create floating combo labels on
 * the world canvas and keep at most one live label per target transform. Other scripts read its
 * prefab and spawn-point fields, for example to place last-hit markers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CombatGUI : MonoSingleton<CombatGUI>
{
	public Canvas worldCanvas;
	public CanvasGroup groupAllOverlay;
	/// <summary>
	/// Set to -1 so the first Update writes the score text unless the score is itself -1; lastBlood
	/// works the same way.
	/// </summary>
	private int lastScore = -1;
	private int lastBlood = -1;
	/// <summary>
	/// Set far outside the 0..1 fill range so the first eased blood fill is always written to the
	/// image.
	/// </summary>
	private float lastBloodFillAmount = -100;
	private float lastHealth = 1;
    [InspectorNote("Oculus Toggles","")]
	public bool noteOVR;
	public bool useOculus;
	public GameObject cameraOculus;
	public Transform prefabOculusDeath;

    [InspectorNote("Overlay Links","Links for fields in overlay UI")]
	public bool noteText;
	public Text textScore;
	public Text textBlood;
	public Text textClock;
	public RectTransform groupClock;
	public Image meterHealth;
	public Image meterBloodSplat;
	public WeaponUI weaponUI;
    [InspectorNote("Blood Meter", "Tuning blood meter display")]
	public bool noteBlood;
	public Image bloodLevel;
	public Image bloodSpec;
	public Image bloodFrame;
	public Image bloodFrameBlurred;
	public CanvasGroup groupGod;
	public float maxBloodRotateSpeed = 200;
	public float bloodRotateMultiplier = 30;
    [InspectorNote("Templates","Copyable templates for different events")]
	public bool noteTemplates;
	public UIComboGlobal prefabComboGlobal;
    public UIComboCharacter prefabComboCharacter;
    public UIComboBonus prefabComboBonus;
    public UIComboCharacter prefabStreakMiss;
    public UIComboCharacter prefabStreakHit;
    public UIComboCharacter prefabStreakTime;
    public DemoResults prefabDemoOver;
    public Transform prefabLastHitNormal;
    public Transform prefabLastHitSacrifice;
    public Transform prefabEndSuccess;
    public Transform prefabEndFailure;
    public Transform spawnPoint;

	/// <summary>
	/// Health-meter red tint strength, kept in 0..2 by AddMeterThrob and lowered by one unit per
	/// second in Update.
	/// </summary>
	private float meterThrob;
	void OnEnable()
	{
		// Each Listen here is paired with a Stop in OnDisable, so handlers stop running once the
		// component is disabled.
		Messenger.use.Listen<MessageCombatMoveHit>( _CombatMoveHit);
		Messenger.use.Listen<MessageCombatBloodCharged>( _CombatBloodCharged);
		Messenger.use.Listen<MessageCombatBloodUsed>( _CombatBloodUsed);
	}
	void OnDisable()
	{
		Messenger.use.Stop<MessageCombatMoveHit>( _CombatMoveHit);
		Messenger.use.Stop<MessageCombatBloodCharged>( _CombatBloodCharged);
		Messenger.use.Stop<MessageCombatBloodUsed>( _CombatBloodUsed);
	}
	void Awake()
	{
		transform.position = Vector3.zero;
		// Only a root-level object named "Camera" is destroyed; an object with that name under a
		// parent is left alone.
		var goCamera = GameObject.Find("Camera");
		if(goCamera && goCamera.transform.parent == null)
		{
			Debug.LogWarning("The old camera object is still in this scene.  You should kill the \"Camera\" object in scene.  I killed it for now!");
			Destroy(goCamera);
		}

		if(useOculus)
		{
			cameraOculus.SetActive(true);
			// With the Oculus camera on, the ParticleRender found in the children is turned off.
			GetComponentInChildren<ParticleRender>().enabled = false;
		}
	}

	public void DebugHideAll() 
	{
		transform.FindChild("UI - Combat Overlay").gameObject.SetActive (false);
	}

	void _CombatMoveHit(MessageCombatMoveHit msg)
	{
		// Only hits on the player's own object throb the health meter; 2 is the clamp maximum, so
		// a hit gives a full two seconds of fading.
		if(msg.victim.gameObject == MonoSingleton<CombatDirector>.use.player.gameObject)
		{
			AddMeterThrob(2);
		}
	}
	private float bloodFill;
	private float bloodThrob;
	private float bloodFrameSpeed;
	private float bloodFrameTargetSpeed;
	private float godAlphaTarget;
    private float bloodFillAmount;
	void _CombatBloodCharged(MessageCombatBloodCharged msg)
	{
		bloodFrameTargetSpeed = maxBloodRotateSpeed;
		godAlphaTarget = 1;
	}
	void _CombatBloodUsed(MessageCombatBloodUsed msg)
	{
		bloodFrameTargetSpeed = 0;
		// The god overlay fades out one second after blood is used, but the frame spin target
		// drops at once.
		Invoke("DisableGodAlpha", 1);
	}
	void DisableGodAlpha()
	{
		godAlphaTarget = 0;
	}
	void Update()
	{
		// Does not return, so everything below still updates even while the GUI is hidden.
		if(Global.use.debugDisableAllGUI)
		{
			groupAllOverlay.alpha = 0;
			worldCanvas.enabled = false;
		}
		if(CombatScoreDirector.use.score != lastScore)
		{
			textScore.text = Helpers.FormatInt(CombatScoreDirector.use.score);
		}
		lastScore = CombatScoreDirector.use.score;

		if(CombatDirector.use.bloodCount != lastBlood)
		{
			textBlood.text = Helpers.FormatInt(CombatDirector.use.bloodCount);
		}
		lastBlood = CombatDirector.use.bloodCount;

		if(CombatDirector.use.player)
		{
            float healthPercent = CombatDirector.use.player.character.GetHealthPercent();
			// The meter and splat are written only when health has changed; at 0.25 health the
			// splat alpha becomes 0.75.
			if(!Mathf.Approximately(healthPercent, lastHealth))
			{
				meterHealth.fillAmount = healthPercent;
				meterBloodSplat.color = meterBloodSplat.color.SetAlpha(1 - healthPercent);
				lastHealth = healthPercent;
			}
		}

        if (MonoSingleton<CombatDirector>.exists)
        {
            //blood bar fills with an ease out up to the 50% mark and an ease in above it
            //0-50%
            float percent = CombatDirector.use.GetBloodPercent();

            if (percent < 0.5f)
            {
                // Each half remaps its range to a 0..1 input; for example percent 0.75 feeds 0.5
                // into the curve that spans 0.5..1.
                bloodFill = Mathfx.EaseOutSine(0, 0.5f, percent * 2f);
            }
            else
            {
                bloodFill = Mathfx.EaseInSine(0.5f, 1, percent * 2f - 1);
            }

            if (percent >= 1)
            {
                bloodFill = 1f;
            }
            // Smooths the displayed fill toward the target at a rate of about three times per
            // second, so jumps in blood animate in.
            bloodFillAmount = Mathf.Lerp(bloodFillAmount, bloodFill, Time.deltaTime * 3);
            //set the fill
            if (!Mathfx.Approx(bloodFillAmount, lastBloodFillAmount, 0.005f))
            {
                bloodLevel.fillAmount = bloodFillAmount;
                lastBloodFillAmount = bloodFillAmount;
            }

            //this one maps blood percentage onto alpha.
            bloodSpec.color = bloodSpec.color.SetAlpha(Helpers.RemapRange(percent, 0.5f, 1, 1, 0.8f));

            //hexagons
            bloodFrameSpeed = Mathf.Lerp(bloodFrameSpeed, bloodFrameTargetSpeed, 1 * Time.deltaTime);
            // AddBloodThrob can push the speed past the maximum; the clamp here applies it before
            // the speed is used.
            if (bloodFrameSpeed > maxBloodRotateSpeed) bloodFrameSpeed = maxBloodRotateSpeed;
            // Dividing by timeScale keeps the spin rate the same in real time when game time is
            // slowed.
            bloodFrame.rectTransform.Rotate(new Vector3(0, 0, -1) * bloodFrameSpeed * Time.deltaTime / Time.timeScale);
            // Both frame alphas are keyed to spin speed with opposite end values, the sharp frame
            // over 300–500 and the blurred copy over 200–500, so one crossfades into the other as
            // spin rises.
            bloodFrame.color = bloodFrame.color.SetAlpha(Helpers.RemapRange(bloodFrameSpeed, 300, 500, 1, 0));
            bloodFrameBlurred.color = bloodFrameBlurred.color.SetAlpha(Helpers.RemapRange(bloodFrameSpeed, 200, 500, 0, 1));

        }

		// Both throbs drain by one unit per second and stop at zero.
		bloodThrob -= Time.deltaTime;
		if(bloodThrob < 0) bloodThrob = 0;
		meterThrob -= Time.deltaTime;
		if(meterThrob < 0) meterThrob = 0;

		// pulse swings from 0 to 0.5; multiplied by meterThrob (0..2), the health meter can reach
		// full red at peak throb.
		float pulse = (Mathf.Sin(Time.time * 10.5f) + 1) * 0.5f;
		pulse *= 0.5f;
		meterHealth.color = Color.Lerp(Color.white, Color.red, pulse * meterThrob);

		// Prunes labels that have been destroyed, so the count used for depth offsets covers only
		// live labels.
		listComboCharacter.RemoveAll(o=> o == null);

		groupGod.alpha = Mathf.Lerp(groupGod.alpha, godAlphaTarget, Time.deltaTime * 2f);
	}
	private List<UIComboCharacter> listComboCharacter = new List<UIComboCharacter>();
	/// <summary>
	/// Latest label per target transform, used so a new label replaces the previous one for the
	/// same target.
	/// </summary>
	Dictionary<Transform,UIComboCharacter> activeCharacterCombos = new Dictionary<Transform, UIComboCharacter>();
	public UIComboGlobal SpawnGlobalCombo()
	{
		return MonoComponent.Instantiate<UIComboGlobal>(prefabComboGlobal);
	}
	public UIComboCharacter SpawnCharacterCombo(Transform at, Vector3 offset, string text, bool attach)
	{
		return SpawnCharacterComboPrefab(prefabComboCharacter, at, offset, text, attach);
	}
	public UIComboCharacter SpawnStreakMiss(Transform at, Vector3 offset, string text = "", bool attach = false)
    {
		return SpawnCharacterComboPrefab(prefabStreakMiss, at, offset, text, attach);
	}
	public UIComboCharacter SpawnStreakHit(Transform at, Vector3 offset, string text = "", bool attach = false)
	{
		return SpawnCharacterComboPrefab(prefabStreakHit, at, offset, text, attach);
	}
	public UIComboCharacter SpawnStreakTime(Transform at, Vector3 offset, string text = "", bool attach = false)
	{
		return SpawnCharacterComboPrefab(prefabStreakTime, at, offset, text, attach);
	}
	private UIComboCharacter SpawnCharacterComboPrefab(UIComboCharacter prefab, Transform at, Vector3 offset, string text, bool attach)
	{		
        var combo = MonoComponent.Instantiate<UIComboCharacter>(prefab);
		// Parenting with worldPositionStays false, then setting the world position, places the
		// label at the target plus offset.
		combo.transform.SetParent(worldCanvas.transform, false);
		combo.SetText(text);
		combo.transform.position = at.position + offset;
		listComboCharacter.Add(combo);
		listComboCharacter.RemoveAll(item=>item == null);
		// Each label is nudged 0.02 units along its local back axis per live label, so with three
		// live labels the newest moves back by 0.06 and overlaps draw in order.
		combo.transform.Translate(Vector3.forward * -0.02f * listComboCharacter.Count);
		combo.at = at;
		combo.attach = attach;
		combo.offset = offset;
		// The null check also catches a label that has already been destroyed; Remove on the old
		// label starts its shrink-out.
		if(activeCharacterCombos.ContainsKey(at) && activeCharacterCombos[at] != null)
		{
			activeCharacterCombos[at].Remove();
		}
		activeCharacterCombos[at] = combo;
		return combo;
	}
	public UIComboBonus SpawnComboBonus()
	{
        return MonoComponent.Instantiate<UIComboBonus>(prefabComboBonus);
	}
	public void DemoOver(string text)
	{
		DemoResults results = MonoComponent.Instantiate<DemoResults>(prefabDemoOver);
		results.resultText = text;
	}
	public void AddMeterThrob(float amount)
	{
		meterThrob += amount;
		// With a current value of 1.5, adding 2 gives 3.5, which clamps to 2.
		meterThrob = Mathf.Clamp(meterThrob, 0, 2);
	}
	public void AddBloodThrob(float amount)
	{
		bloodThrob += amount;
		bloodThrob = Mathf.Clamp(bloodThrob, 0, 2);
		// Besides the throb, the frame spin gets a kick; an amount of 1 with the default
		// multiplier of 30 adds 30, which Update then eases back toward the target.
		bloodFrameSpeed += amount * bloodRotateMultiplier;
	}
}
