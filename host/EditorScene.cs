// The host's part of the dance-chart editor: its scene's objects, the chart the editor window hands it, and what its screen shows.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public partial class GameHost
{
	private static readonly FieldInfo s_Step = typeof(EditerManager).GetField("step", BindingFlags.Instance | BindingFlags.NonPublic);
	private static readonly FieldInfo s_LevelPlay = typeof(EditerManager).GetField("isLevelPlayMode", BindingFlags.Instance | BindingFlags.NonPublic);
	private static readonly FieldInfo s_Chara = typeof(EditerManager).GetField("nowChara", BindingFlags.Instance | BindingFlags.NonPublic);
	private static readonly FieldInfo s_PressBtn = typeof(EditerManager).GetField("isPressBtn", BindingFlags.Instance | BindingFlags.NonPublic);
	private readonly bool[] m_abDanceButtons = new bool[5];

	/// <summary>
	/// The editor's scene: the EditerManager object with the sources, characters, prefabs and UI it holds, and
	/// `UI Root`, which the markers' drags look up by name.
	/// </summary>
	private void BuildEditorScene()
	{
		// The sound catalogue and its cue sheets, which the editor's sound plugin has loaded in the editor.
		CriAtomAcfInfo.GetCueInfo(false);
		foreach (CriAtomAcfInfo.AcbInfo acb in CriAtomAcfInfo.acfInfo.acbInfoList) CriAtom.AddCueSheet(acb.name, acb.acbPath, acb.awbPath, null);

		GameObject editorObj = Build("EditerManager", null, typeof(EditerManager), typeof(AnimationManager));
		EditerManager editor = editorObj.GetComponent<EditerManager>();
		GameObject sound = Build("Sound", null);
		editor.bgmSource = sound.AddComponent<CriAtomSource>();
		editor.seSource = new CriAtomSource[5];
		for (int i = 0; i < editor.seSource.Length; i++)
		{
			editor.seSource[i] = sound.AddComponent<CriAtomSource>();
			editor.seSource[i].cueSheet = "SE";
			editor.seSource[i].cueName = "se001";
		}
		GameObject charas = Build("Characters", null);
		editor.charas = new[] { "Chara01", "Chara02" }.Select(n => Build(n, charas, typeof(Animator), typeof(CharacterAnimator)).GetComponent<CharacterAnimator>()).ToArray();

		GameObject uiRoot = Build("UI Root", null, typeof(UIRoot), typeof(NGUIUtilScalableUIRoot));
		NGUIUtilScalableUIRoot scalable = uiRoot.GetComponent<NGUIUtilScalableUIRoot>();
		scalable.manualWidth = 1280;
		scalable.manualHeight = 720;
		editor.playButton = EditorButton("Button_Play", uiRoot, editorObj, "PlayButtonEvent", "play", "pause");
		editor.recordButton = EditorButton("Button_Record", uiRoot, editorObj, "RecordButtonEvent", "Record");
		editor.levelPlayModeButton = EditorButton("Button_LevelPlay", uiRoot, editorObj, "ChangeLevelPlayMode", "on");
		GameObject slider = Build("Slider", uiRoot, typeof(UISlider));
		Build("Thumb", slider);
		editor.editorSlider = slider.GetComponent<UISlider>();
		GameObject[] dance = new GameObject[5];
		for (int i = 0; i < dance.Length; i++)
		{
			dance[i] = Build("DanceButton" + (i + 1), uiRoot, typeof(UIButtonMessage));
			UIButtonMessage message = dance[i].GetComponent<UIButtonMessage>();
			message.target = editorObj;
			message.functionName = "ButtonEvent" + (i + 1);
			// Press and release both reach the editor, which tells them apart itself.
			message.trigger = AnimationOrTween.Trigger.OnPress;
		}
		editor.DanceButton1 = dance[0];
		editor.DanceButton2 = dance[1];
		editor.DanceButton3 = dance[2];
		editor.DanceButton4 = dance[3];
		editor.DanceButton5 = dance[4];
		// The count-down: 3, 2, 1, a second each; recording starts when "1" has faded.
		editor.countDown = Build("CountDown", uiRoot);
		foreach (string count in new[] { "3", "2", "1" })
		{
			TweenAlpha tween = Build(count, editor.countDown, typeof(TweenAlpha)).GetComponent<TweenAlpha>();
			tween.to = 0f;
			tween.delay = 3 - int.Parse(count);
		}
		// The timeline: 800 wide from line_start to line_end, with three rows of markers.
		GameObject phraseLine = Build("PhraseLine", uiRoot);
		Build("line_start", phraseLine);
		Build("line_end", phraseLine).transform.localPosition = new Vector3(800f, 0f, 0f);
		editor.phraseLineAnchor = phraseLine.transform;
		editor.markerAnchor = Enumerable.Range(1, 3).Select(i => Build("MarkerRow" + i, uiRoot).transform).ToArray();
		editor.phraseLinePrefab = (GameObject)Resources.Load("Editor/PhraseLine");
		editor.markerPrefab = (GameObject)Resources.Load("Editor/Marker");
		// The marker: its button sprite, and the repeat bar (shown for a hold) with its end handle.
		foreach (string sprite in new[] { "Marker01/scale/Button01", "Marker02/Slider/Foreground", "Marker02/Slider/Thumb/scale/Button02" })
		{
			editor.markerPrefab.transform.Find(sprite).GetComponent<UISprite>();
		}
		editor.markerPrefab.transform.Find("Marker02").gameObject.SetActive(false);
		Activate(editorObj, sound, charas, uiRoot);
	}

	/// <summary>A button that sends its message to the editor when clicked, with the child sprites that show its state.</summary>
	private static GameObject EditorButton(string name, GameObject parent, GameObject editor, string function, params string[] children)
	{
		GameObject button = Build(name, parent, typeof(UIButtonMessage));
		UIButtonMessage message = button.GetComponent<UIButtonMessage>();
		message.target = editor;
		message.functionName = function;
		foreach (string child in children) Build(child, button, typeof(UISprite));
		return button;
	}

	/// <summary>Hands the started editor the stage chart NAME (the first when none is named), as the editor window would.</summary>
	private void SetEditLevel(string name)
	{
		string additions = Path.Combine(EngineLoop.ProjectRoot, "Resources_Additions", "Additions");
		string file = Directory.GetDirectories(additions, "Asset_PD*").OrderBy(d => d, StringComparer.Ordinal)
			.SelectMany(d => Directory.GetFiles(d, "*.json").OrderBy(f => f, StringComparer.Ordinal))
			.FirstOrDefault(f => name == null || Path.GetFileNameWithoutExtension(f) == name);
		if (file == null)
		{
			m_Out.WriteLine("no chart " + name);
			return;
		}
		string path = "Assets/" + Path.ChangeExtension(Path.GetRelativePath(EngineLoop.ProjectRoot, file), ".asset").Replace('\\', '/');
		EditerManager.Instance.SetEditLevel(Resources.LoadAssetAtPath<Level>(path));
	}

	/// <summary>Reports the dance buttons going down and up, from the keys or from playback.</summary>
	private void ReportDanceButtons()
	{
		if (EditerManager.Instance == null) return;
		bool[] pressed = (bool[])s_PressBtn.GetValue(EditerManager.Instance);
		for (int i = 0; i < pressed.Length; i++)
		{
			if (pressed[i] == m_abDanceButtons[i]) continue;
			m_abDanceButtons[i] = pressed[i];
			m_Out.WriteLine("DanceButton" + (i + 1) + (pressed[i] ? " down" : " up"));
		}
	}

	/// <summary>The editor's state: phrase, step, play/record state, character, and each marker with the handles a drag takes.</summary>
	private void PrintEditor(StringBuilder sb)
	{
		EditerManager editor = EditerManager.Instance;
		if (editor == null || editor.editPhrase == null) return;
		sb.Append("editor: phrase ");
		if (editor.editLevel != null) sb.Append(editor.levelPhraseIndex + 1).Append('/').Append(editor.editLevel.phraseData.Count).Append(' ');
		sb.Append(editor.editPhrase.phraseName).Append(", step ").Append(s_Step.GetValue(editor)).Append('/').Append(editor.editPhrase.stepCount);
		sb.Append(", ").Append(editor.editType).Append(", level play ").Append((bool)s_LevelPlay.GetValue(editor) ? "on" : "off");
		sb.Append(", ").Append(((CharacterAnimator)s_Chara.GetValue(editor)).name).AppendLine();
		foreach (MarkerCtrl marker in UnityEngine.Object.FindObjectsOfType(typeof(MarkerCtrl)).Cast<MarkerCtrl>().OrderBy(m => m.stepNum).ThenBy(m => m.buttonType))
		{
			sb.Append("marker ").Append(marker.buttonType).Append(" step ").Append(marker.stepNum);
			if (marker.isRepeat) sb.Append(" to ").Append(marker.stepNumEnd);
			sb.Append(": ").Append(Handle(marker.transform.Find("Marker01/scale/Button01")));
			if (marker.isRepeat) sb.Append(", end ").Append(Handle(marker.transform.Find("Marker02/Slider/Thumb/scale/Button02")));
			sb.AppendLine();
		}
	}

	/// <summary>The PATH@N by which a command finds the marker handle.</summary>
	private string Handle(Transform handle)
	{
		string spec = handle.parent.parent.name + "/" + handle.parent.name + "/" + handle.name;
		return spec + "@" + (ActiveObjects().Where(t => PathOf(t).EndsWith("/" + spec)).ToList().IndexOf(handle) + 1);
	}
}
