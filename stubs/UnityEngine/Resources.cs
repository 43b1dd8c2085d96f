// Stand-in for UnityEngine.Resources: text assets from Resources/, blank placeholders for art and prefabs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_aCache = new Dictionary<string, Object>();
		internal static void Reset() { s_aCache.Clear(); }

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FindFile(Path.Combine(EngineLoop.ProjectRoot, "Resources"), path);
			if (systemTypeInstance == typeof(TextAsset) || (systemTypeInstance == null && file != null))
				return file == null ? null : new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
			return Placeholder(systemTypeInstance ?? typeof(GameObject), path);
		}

		public static Object LoadAssetAtPath(string assetPath, Type type)
		{
			string rel = assetPath.StartsWith("Assets/") ? assetPath.Substring(7) : assetPath;
			string file = FindFile(EngineLoop.ProjectRoot, rel) ?? (Path.HasExtension(rel) ? FindFile(EngineLoop.ProjectRoot, Path.ChangeExtension(rel, null)) : null);
			if (type == typeof(TextAsset)) return file == null ? null : new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
			if (file != null && !AssetBundle.IsArt(type))
			{
				try { var o = AssetBundle.FromJson(File.ReadAllText(file), type) as Object; if (o != null) o.name = Path.GetFileNameWithoutExtension(file); return o; }
				catch (Exception e) { Debug.LogError(assetPath + " is not valid JSON: " + e.Message); return null; }
			}
			return Placeholder(type, rel);
		}
		public static T LoadAssetAtPath<T>(string assetPath) where T : Object { return LoadAssetAtPath(assetPath, typeof(T)) as T; }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_bDone = true }; }
		public static void UnloadAsset(Object assetToUnload) { }

		/// The file at dir/path as is or with any extension, or null.
		internal static string FindFile(string dir, string path)
		{
			string full = Path.Combine(dir, path);
			if (File.Exists(full)) return full;
			string d = Path.GetDirectoryName(full);
			if (!Directory.Exists(d)) return null;
			string[] a = Directory.GetFiles(d, Path.GetFileName(full) + ".*");
			Array.Sort(a, StringComparer.Ordinal);
			return a.Length > 0 ? a[0] : null;
		}

		/// A blank asset of that type named after the path's last part, the same one for the same path;
		/// a GameObject is a placeholder prefab (outside the scene), a component type one on such a prefab.
		internal static Object Placeholder(Type type, string path)
		{
			string key = type.FullName + "|" + path;
			if (s_aCache.TryGetValue(key, out Object o) && o) return o;
			string name = Path.GetFileNameWithoutExtension(path);
			if (type == typeof(GameObject) || type == typeof(Object)) o = new GameObject(name, false) { m_bPlaceholder = true };
			else if (typeof(Component).IsAssignableFrom(type)) o = ((GameObject)Placeholder(typeof(GameObject), path)).GetComponent(type);
			else if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
			else { o = (Object)Activator.CreateInstance(type, true); o.name = name; }
			if (o != null) s_aCache[key] = o;
			return o;
		}
	}
}
