using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The demo-over screen. A result text set right after it is made replaces the prefab's text; an
/// empty one keeps it.
/// </summary>
public class DemoResults : MonoComponent
{
	public Text text;
	public string resultText = string.Empty;

	void Start()
	{
		if (this.text && !string.IsNullOrEmpty(this.resultText))
			this.text.text = this.resultText;
		Debug.Log("Demo over" + (this.text ? ": " + this.text.text.Replace("\n", ", ") : string.Empty));
	}
}
