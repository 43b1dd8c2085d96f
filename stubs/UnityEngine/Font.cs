// Stand-in for UnityEngine.Font: a blank font.
namespace UnityEngine
{
	public class Font : Object
	{
		public void RequestCharactersInTexture(string characters, int size) { }
	}
}
