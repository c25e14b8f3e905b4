/*
 * Mission details panel. On Start it copies a hidden template row for each header/text pair built
 * from the mission and stacks the rows downward by each text's fitted height plus padding. Action1
 * then starts the mission and Action2 returns to free camera.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIMissionInfo : MonoComponent
{
	public Text header;
	public RectTransform templateTextPair;

	/// <summary>
	/// Not serialized, so it must be assigned after instantiation and before Start, or Start throws
	/// on mission.name.
	/// </summary>
	[System.NonSerialized]public Mission mission;
	public float padding = 50.0f;

	void Start()
	{
		header.text = "MISSION: " + mission.name.ToUpper();

		// The template is hidden and only used as the source for copies.
		templateTextPair.gameObject.SetActive(false);
		var missionInfo = GetMissionInfo();
		float position = 0.0f;
		foreach(var info in missionInfo) {
			var newPair = Instantiate<RectTransform>(templateTextPair);
			newPair.SetParent(templateTextPair.parent, false);
			newPair.gameObject.SetActive(true);
			newPair.name = info.header;

			newPair.FindChild("Info Header").GetComponent<Text>().text = info.header.ToUpper();
			newPair.FindChild("Info Text").GetComponent<Text>().text = info.text.ToUpper();

			// The first row keeps the template's y, and later rows go below it; with the template
			// at -100, an 80-high text and padding 50, the next row lands at -230.
			if(Mathf.Approximately(position, 0)) {
				position = newPair.localPosition.y;
			}

			newPair.localPosition = newPair.localPosition.SetY(position);

			var sizeFitter = newPair.FindChild("Info Text").GetComponent<ContentSizeFitter>();
			// Forcing the fitter to lay out now makes rect.height reflect the new text in this
			// same frame.
			sizeFitter.SetLayoutHorizontal();
			sizeFitter.SetLayoutVertical();

			float height = sizeFitter.GetComponent<RectTransform>().rect.height;

			position -= height + padding;
		}
	}

	void Update()
	{
		if(InControl.InputManager.ActiveDevice.Action1.WasPressed) {
			MonoSingleton<EmpireGame>.use.PlayMissionFromEmpire(mission);
		}

		if(InControl.InputManager.ActiveDevice.Action2.WasPressed) {
			MonoSingleton<EmpireGame>.use.BeginFreeCamera();
		}
	}

	List<MissionTextPair> GetMissionInfo()
	{
		List<MissionTextPair> results = new List<MissionTextPair>();

		// Builds five rows; only Location and Fight come from the mission, and the other three are
		// fixed text.
		var newInfo = new MissionTextPair();
		newInfo.header = "Location";
		newInfo.text = mission.location;
		results.Add(newInfo);

		newInfo = new MissionTextPair();
		newInfo.header = "Fight";
		newInfo.text = mission.fight;
		results.Add(newInfo);

		newInfo = new MissionTextPair();
		newInfo.header = "Win";
		newInfo.text = "City becomes Empire";
		results.Add(newInfo);

		newInfo = new MissionTextPair();
		newInfo.header = "Lose";
		newInfo.text = "City becomes Dissenting";
		results.Add(newInfo);

		newInfo = new MissionTextPair();
		newInfo.header = "Bonus";
		newInfo.text = "20x combo";
		newInfo.text += "\n-for-";
		newInfo.text += "\n+10 population";
		results.Add(newInfo);

		return results;
	}
}

class MissionTextPair
{
	public string header;
	public string text;
}
