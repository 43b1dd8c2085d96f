// Stand-in for UnityEngine.TextAsset: a text or binary file loaded as an asset.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_aBytes = new byte[0];
		public TextAsset() { }
		internal TextAsset(string name, byte[] bytes) { this.name = name; m_aBytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(m_aBytes).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return m_aBytes; } }
		public override string ToString() { return text; }
	}
}
