// Stand-in for UnityEngine.LayerMask and Space: layer names and transform spaces.
namespace UnityEngine
{
	public struct LayerMask
	{
		/// <summary>Unity's built-in layer names and the user layers 8 to 31 by their own names.</summary>
		static readonly string[] s_aNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		static readonly System.Collections.Generic.List<string> s_aUser = new System.Collections.Generic.List<string>();

		/// <summary>Built-in names give their index; any other name gets the next free user layer.</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = System.Array.IndexOf(s_aNames, layerName);
			if (i >= 0) return i;
			i = s_aUser.IndexOf(layerName);
			if (i < 0) { if (s_aUser.Count >= 24) return -1; s_aUser.Add(layerName); i = s_aUser.Count - 1; }
			return 8 + i;
		}
	}

	public enum Space { World = 0, Self = 1 }
}
