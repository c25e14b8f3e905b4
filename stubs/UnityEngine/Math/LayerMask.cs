// Engine stand-in: LayerMask, a 32-bit layer mask; layer names come from the host (Engine.SetLayerName).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		// Filled by UnityEngine.Hosting.Engine.SetLayerName; null or "" = unnamed layer.
		internal static string[] layerNames = new string[32];

		int m_Mask;

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= 32) return "";
			return layerNames[layer] ?? "";
		}

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			for (int i = 0; i < 32; i++)
				if (layerNames[i] == layerName) return i;
			return -1;
		}
	}
}
