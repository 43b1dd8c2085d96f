// Stand-in for UnityEngine.Resources: text assets from Resources/, blank placeholders for art and prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_aCache = new Dictionary<string, Object>();
		/// What the missing art holds that the code counts, takes by index or is wired to: (prefab path/inner path, count,
		/// null for numbered children or the component kind with its field values; a path ending in * gives it to each numbered child).
		static readonly (string, int, string)[] s_aSlots = {
			("Prefabs/GUI/Panel_main_Bottom/Units_position_Player/pos_support", 5, null), ("Prefabs/GUI/Panel_main_Bottom/Units_position_Enemy/pos_support", 5, null),
			("Prefabs/GUI/Panel_main_Bottom_damages/pos_support", 5, null), ("Prefabs/GUI/Panel_main_Center/cooperation", 2, "TweenAlpha"),
			("Prefabs/GUI/Panel_main_Center/attack_turn/trans_num/num/count001", 1, "UISprite spriteName=d_num0"), ("Prefabs/GUI/Panel_main_Center/attack_turn/trans_num/num/count010", 1, "UISprite spriteName=d_num0"),
			("Prefabs/GUI/Panel_main_Center/attack_turn/trans_num/num/count100", 1, "UISprite spriteName=d_num0"), ("Prefabs/GUI/Panel_main_Center/dance_turn/trans_num/num/count001", 1, "UISprite spriteName=d_num0"),
			("Prefabs/GUI/Panel_main_Center/dance_turn/trans_num/num/count010", 1, "UISprite spriteName=d_num0"), ("Prefabs/GUI/Panel_main_Center/dance_turn/trans_num/num/count100", 1, "UISprite spriteName=d_num0"),
			("Prefabs/GUI/Panel_main_Center/cooperation/num/count01", 1, "UISprite spriteName=d_num0"), ("Prefabs/GUI/Panel_main_Center/cooperation/num/count10", 1, "UISprite spriteName=d_num0"),
			("Prefabs/GUI/Trans_Damage_00/Damages", 1, "UISprite spriteName=d_num0"), ("Prefabs/GUI/Panel_main_Center/Combo/num", 1, "UISprite spriteName=d_num0"),
			("Prefabs/GUI/Panel_main_top/scores/scores", 1, "UISprite spriteName=d_num0"), ("Prefabs/GUI/Panel_Cutin_Center/skillCombo/num", 1, "UISprite spriteName=d_num0"),
			("Prefabs/GUI/Panel_LoginBonus/loginbonus/Sheet/bonus_sheet", 7, null),
			("Prefabs/GUI/Panel_CharacterList_new/BG_Info/Buttons/Button_sort1/Label_list/*", 6, "UILabel"), ("Prefabs/GUI/Panel_CharacterList_new/BG_Info/Buttons/Button_sort2/Label_list/*", 7, "UILabel"),
			("Prefabs/GUI/Panel_menus/menus/Button_menu", 1, "UIButtonMessage target=menus functionName=Toggle"),
			("Prefabs/GUI/Panel_Guerrilla_Appear/appear/Eff", 1, "TweenPosition"),	// then the banners: each background's appear and disappear
			("Prefabs/GUI/Panel_events_banner/Trans/Button_banner/Background1", 2, "TweenAlpha"), ("Prefabs/GUI/Panel_events_banner/Trans/Button_banner/Background2", 2, "TweenAlpha"),
			("Prefabs/GUI/Panel_admob_banner/Trans/Button_banner/Background1", 2, "TweenAlpha"), ("Prefabs/GUI/Panel_admob_banner/Trans/Button_banner/Background2", 2, "TweenAlpha") };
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
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				GameObject go = new GameObject(name, false) { m_bPlaceholder = true };
				foreach (var (at, count, kind) in s_aSlots)
					for (int i = 0; at.StartsWith(path + "/") && i < count; i++)
						if (kind == null) go.transform.Find(at.Substring(path.Length + 1) + "/" + (i + 1));
						else
						{
							string[] k = kind.Split(' ');	// the kind, then field=value pairs
							Component c = go.transform.Find(at.Substring(path.Length + 1).Replace("*", (i + 1).ToString())).gameObject.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(k[0])).First(t => t != null));
							foreach (string[] kv in k.Skip(1).Select(f => f.Split('=')))	// a GameObject field names a path in the prefab
							{
								System.Reflection.FieldInfo f = c.GetType().GetField(kv[0]);
								f.SetValue(c, f.FieldType == typeof(GameObject) ? go.transform.Find(kv[1]).gameObject : kv[1]);
							}
						}
				o = go;
			}
			else if (typeof(Component).IsAssignableFrom(type)) o = ((GameObject)Placeholder(typeof(GameObject), path)).GetComponent(type);
			else if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
			else { o = (Object)Activator.CreateInstance(type, true); o.name = name; }
			if (o != null) s_aCache[key] = o;
			return o;
		}
	}
}
