// Stand-in for the Unity engine (UnityEngine.LayerMask): layer names from ProjectSettings/TagManager.asset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public struct LayerMask
	{
		static List<string> s_Layers;

		// The index in the `layers:` list of TagManager.asset; -1 when unknown.
		public static int NameToLayer(string layerName)
		{
			if (s_Layers == null)
			{
				List<string> layers = new List<string>();
				bool inLayers = false;
				foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset")))
				{
					string t = line.Trim();
					if (!t.StartsWith("-"))
						inLayers = t == "layers:";
					else if (inLayers)
						layers.Add(t.Substring(1).Trim());
				}
				s_Layers = layers;
			}
			return string.IsNullOrEmpty(layerName) ? -1 : s_Layers.IndexOf(layerName);
		}
	}
}
