// Stand-in for UnityEngine.ScriptableObject: a data asset class.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			// A constructor whose parameters are all optional serves as the parameterless one, as `new T()` would.
			ConstructorInfo ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).OrderBy(c => c.GetParameters().Length).First(c => c.GetParameters().All(p => p.IsOptional));
			var o = (ScriptableObject)ctor.Invoke(ctor.GetParameters().Select(p => p.DefaultValue).ToArray());
			EngineLoop.Call(o, "Awake"); EngineLoop.Call(o, "OnEnable");
			return o;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
