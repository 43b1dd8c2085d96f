// Stand-in for UnityEngine.AssetBundle: packed data as JSON {"assetName": {field: value}}; art gives placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly Dictionary<string, JsonElement> m_aAssets = new Dictionary<string, JsonElement>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Object> m_aLoaded = new Dictionary<string, Object>();

		public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
		{
			try
			{
				var b = new AssetBundle();
				// The packed data starts with its 8-byte signature ("UnityRaw"), then the JSON.
				using (JsonDocument doc = JsonDocument.Parse(binary.AsMemory(8)))
					foreach (JsonProperty p in doc.RootElement.EnumerateObject()) b.m_aAssets[p.Name] = p.Value.Clone();
				return b;
			}
			catch (Exception e) { Debug.LogError("AssetBundle data is not valid: " + e.Message); return null; }
		}
		/// <summary>
		/// Here the bundle is built before this returns and the request is already done; in Unity
		/// the load is asynchronous and isDone turns true on a later frame.
		/// </summary>
		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary) { return new AssetBundleCreateRequest { m_Bundle = CreateFromMemoryImmediate(binary), m_bDone = true }; }

		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type)
		{
			string key = name + "|" + type.FullName;
			if (m_aLoaded.TryGetValue(key, out Object o)) return o;
			bool has = m_aAssets.TryGetValue(name, out JsonElement e);
			if (IsArt(type) || (type == typeof(Object) && !has)) o = Resources.Placeholder(type == typeof(Object) ? typeof(GameObject) : type, name);
			else if (!has) return null;
			else o = ToObject(e, type) as Object;
			if (o != null) { if (string.IsNullOrEmpty(o.name)) o.name = name; m_aLoaded[key] = o; }
			return o;
		}
		public Object[] LoadAll() { return LoadAll(typeof(Object)); }
		public Object[] LoadAll(Type type)
		{
			var list = new List<Object>();
			// For an art type this gives an empty array, where Unity returns the bundle's assets
			// of that type.
			if (!IsArt(type)) foreach (string n in m_aAssets.Keys) { Object o = Load(n, type); if (o != null && type.IsInstanceOfType(o)) list.Add(o); }
			return list.ToArray();
		}
		/// <summary>
		/// The argument is ignored and objects already loaded stay alive; in Unity, Unload(true)
		/// also destroys every object loaded from the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { m_aAssets.Clear(); m_aLoaded.Clear(); }

		/// Art and scene types: they carry no data here and come as blank placeholders.
		internal static bool IsArt(Type type)
		{
			return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)
				|| (type.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(type) && type != typeof(Object) && type != typeof(TextAsset) && type != typeof(ScriptableObject));
		}

		internal static object FromJson(string json, Type type) { using (JsonDocument d = JsonDocument.Parse(json)) return ToObject(d.RootElement, type); }

		/// A value of that type from JSON: primitives, enums, arrays, lists, and classes/structs by their fields.
		internal static object ToObject(JsonElement e, Type t)
		{
			if (e.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t == typeof(object)) return e.Clone();
			if (t == typeof(TextAsset)) return new TextAsset("", Encoding.UTF8.GetBytes(e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText()));
			if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
			if (t == typeof(bool)) return e.ValueKind == JsonValueKind.String ? bool.Parse(e.GetString()) : e.GetBoolean();
			if (t.IsPrimitive || t == typeof(decimal))
				return Convert.ChangeType(e.ValueKind == JsonValueKind.String ? (object)e.GetString() : e.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
			if (t.IsArray)
			{
				Type et = t.GetElementType();
				Array a = Array.CreateInstance(et, e.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in e.EnumerateArray()) a.SetValue(ToObject(x, et), i++);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (JsonElement x in e.EnumerateArray()) l.Add(ToObject(x, t.GetGenericArguments()[0]));
				return l;
			}
			if (IsArt(t)) return Resources.Placeholder(t, e.ValueKind == JsonValueKind.String ? e.GetString() : "");
			if (e.ValueKind != JsonValueKind.Object) return null;
			object o = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null && !t.IsValueType
				? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);	// Unity's serializer runs no constructor with parameters
			foreach (JsonProperty p in e.EnumerateObject())
			{
				FieldInfo f = t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f == null || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
				f.SetValue(o, ToObject(p.Value, f.FieldType));
			}
			return o;
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundle m_Bundle;
		public AssetBundle assetBundle { get { return m_Bundle; } }
	}
}
