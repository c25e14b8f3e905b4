// Combat prefabs: the combat GUI's templates (combo counters and labels, bonus list, demo-over screen, end markers).
using UnityEngine;
using UnityEngine.UI;

public static partial class CombatPrefabs
{
	/// <summary>
	/// Built by BuildGui as top-level templates.
	/// </summary>
	public static UIComboGlobal comboGlobal;
	public static UIComboCharacter comboCharacter, streakMiss, streakHit, streakTime;
	public static UIComboBonus comboBonus;
	public static DemoResults demoOver;
	public static Transform lastHitNormal, lastHitSacrifice, endSuccess, endFailure;

	static void BuildGui()
	{
		comboGlobal = Go("Combo Global", null, typeof(Canvas), typeof(UIComboGlobal)).GetComponent<UIComboGlobal>();
		// main and punchRotate are one Transform, and the label, count and circle hang under it.
		comboGlobal.main = comboGlobal.punchRotate = Go("Main", comboGlobal.transform).transform;
		comboGlobal.labelText = Txt("Label", comboGlobal.main, "COMBO");
		comboGlobal.labelCount = Txt("Count", comboGlobal.main, "0");
		comboGlobal.circle = Go<Image>("Circle", comboGlobal.main);
		// The four character labels share one layout and differ only in name and starting text.
		// comboCharacter starts blank.
		comboCharacter = Label("Combo Character", "");
		streakMiss = Label("Streak Miss", "MISSED");
		streakHit = Label("Streak Hit", "HIT");
		streakTime = Label("Streak Time", "TIME");
		comboBonus = Go("Combo Bonus", null, typeof(Canvas), typeof(UIComboBonus)).GetComponent<UIComboBonus>();
		comboBonus.scaler = Go("Scaler", comboBonus.transform).transform;
		comboBonus.rotater = Go("Rotater", comboBonus.scaler).transform;
		comboBonus.slider = Go("Slider", comboBonus.rotater).transform;
		// The bonus item template is top-level, not a child of comboBonus.
		comboBonus.prefabBonusItem = Go<UIComboBonusItem>("Bonus Item", null);
		comboBonus.prefabBonusItem.labelText = Txt("Label", comboBonus.prefabBonusItem.transform, "");
		demoOver = Go("Demo Over", null, typeof(Canvas), typeof(DemoResults)).GetComponent<DemoResults>();
		demoOver.text = Txt("Text", demoOver.transform, "DEMO OVER");
		// These four are empty objects that carry only a Transform.
		lastHitNormal = Go("Last Hit", null).transform;
		lastHitSacrifice = Go("Last Hit Sacrifice", null).transform;
		endSuccess = Go("Fight Won", null).transform;
		endFailure = Go("Fight Lost", null).transform;
	}

	/// <summary>
	/// Go&lt;Text&gt; gives the label a RectTransform, because Text is a UI Graphic.
	/// </summary>
	public static Text Txt(string name, Transform parent, string text)
	{
		var t = Go<Text>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>
	/// Nests Label under Rotater under Scaler, the same layout the bonus list's scaler and rotater
	/// use.
	/// </summary>
	static UIComboCharacter Label(string name, string text)
	{
		var label = Go<UIComboCharacter>(name, null);
		label.scaler = Go("Scaler", label.transform).transform;
		label.rotater = Go("Rotater", label.scaler).transform;
		label.labelText = Txt("Label", label.rotater, text);
		return label;
	}
}
