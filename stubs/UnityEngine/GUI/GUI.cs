// Engine stand-in: immediate-mode GUI (GUI). Nothing is drawn; a button returns true once when the host
// clicks its label (through the core's click queue) while GUI.enabled.
namespace UnityEngine
{
	public static class GUI
	{
		static GUISkin currentSkin;

		public static bool enabled = true;

		public static GUISkin skin
		{
			get
			{
				if (currentSkin == null) currentSkin = new GUISkin();
				return currentSkin;
			}
			set { currentSkin = value; }
		}

		// Clicks are consumed only by enabled controls.
		internal static bool Clicked(string label)
		{
			return enabled && UnityEngine.Hosting.Engine.InternalConsumeClick(label ?? string.Empty);
		}

		// Called by the core before each OnGUI (as the engine starts each GUI pass afresh).
		internal static void InternalBeginGUI()
		{
			enabled = true;
		}

		internal static void InternalReset()
		{
			InternalBeginGUI();
			currentSkin = null;
		}
	}
}
