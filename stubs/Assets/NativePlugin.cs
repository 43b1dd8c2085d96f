// Stand-in for the device's native plugin: fixed answers of an ordinary Android phone.
using System;
using System.IO;
using UnityEngine;

public static class NativePlugin
{
	/// <summary>An ordinary phone: not rooted, no cheat tools.</summary>
	public static bool IsInnocentDevice() { return true; }

	/// <summary>The app's signing certificate, as text.</summary>
	public static string GetSignature() { return "3082010a0282010100c0ffee0a11ce5e7e11"; }

	/// <summary>An id kept for this install, made on first use.</summary>
	public static string GetBackupID() { return StoredID("native_backup_id", () => Guid.NewGuid().ToString()); }

	/// <summary>The device's Android id (16 hex digits), made on first use.</summary>
	public static string GetAndroidID() { return StoredID("native_android_id", () => Guid.NewGuid().ToString("N").Substring(0, 16)); }

	public static string GetOperatingSystemVersion() { return "4.4.2"; }

	/// <summary>Height of the status bar the UI must leave free; none here.</summary>
	public static float SetStatusBarPadding() { return 0f; }

	public static string GetBundleIdentifier() { return "com.example.game"; }

	/// <summary>There is no clipboard here, so the text goes nowhere.</summary>
	public static void CopyClipboard(string text) { }

	static string StoredID(string file, Func<string> make)
	{
		string path = Path.Combine(Application.persistentDataPath, file);
		if (File.Exists(path))
		{
			string id = File.ReadAllText(path).Trim();
			if (id.Length > 0) return id;
		}
		string newId = make();
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(path, newId);
		return newId;
	}
}
