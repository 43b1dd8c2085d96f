// Stand-in for UnityEngine.AndroidJavaClass and AndroidJavaObject: the game's activity, answering as a device with no purchase made.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		protected readonly string m_strClass;

		public AndroidJavaObject(string className, params object[] args) { m_strClass = className; }

		public void Call(string methodName, params object[] args) { }

		/// <summary>Billing answers unpaid: the request status is CANCELED (1), buy is false, no receipt, no restore.</summary>
		public T Call<T>(string methodName, params object[] args)
		{
			object r = null;
			switch (methodName)
			{
			case "getRequest":
			case "getResponseCode":
				r = 1;
				break;
			}
			if (r == null && typeof(T) == typeof(string)) r = string.Empty;
			return r is T ? (T)r : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly AndroidJavaObject m_Instance;

		public AndroidJavaClass(string className) : base(className) { m_Instance = new AndroidJavaObject(className); }

		/// <summary>Static fields: sInstance is the activity; anything else its default.</summary>
		public T GetStatic<T>(string fieldName)
		{
			if (fieldName == "sInstance" && m_Instance is T) return (T)(object)m_Instance;
			return typeof(T) == typeof(string) ? (T)(object)string.Empty : default(T);
		}
	}
}
