// Stand-in of the engine: LayerMask, a bit mask of the 32 layers, and the table of layer names.
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		private int m_Mask;

		// The engine's built-in layers; the host names the user layers with SetLayerName.
		private static readonly string[] s_LayerNames = CreateLayerNames();

		private static string[] CreateLayerNames()
		{
			string[] names = new string[32];
			for (int i = 0; i < names.Length; i++)
				names[i] = "";
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			return names;
		}

		/// <summary>The mask's bits: bit n set for layer n.</summary>
		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask = new LayerMask();
			mask.m_Mask = intVal;
			return mask;
		}

		/// <summary>The index of the layer with this name, or -1 when no layer has it.</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			return Array.IndexOf(s_LayerNames, layerName);
		}

		/// <summary>The name of the layer, or "" for an unnamed layer or an index outside 0..31.</summary>
		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= s_LayerNames.Length)
				return "";
			return s_LayerNames[layer];
		}

		/// <summary>Host side (not the engine's API): names a layer, as the project's tag and layer
		/// settings do; null or "" leaves it unnamed.</summary>
		public static void SetLayerName(int layer, string name)
		{
			if (layer < 0 || layer >= s_LayerNames.Length)
				throw new ArgumentOutOfRangeException("layer", layer, "Layers are numbered 0 to 31.");
			s_LayerNames[layer] = name ?? "";
		}
	}
}
