// Stand-in for UnityEngine.SystemInfo: the device description.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Android Device"; } }
	}
}
