// The host's part of Unity: builds the scenes' objects, runs frames, and turns typed commands into touches and keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public partial class GameHost : IDisposable
{
	private readonly TextWriter m_Out;
	private GameServer.Server m_Server;
	private int m_iOpenedURLs;
	private string m_strScene = string.Empty;
	private readonly HashSet<UIBase> m_aShownScreens = new HashSet<UIBase>();
	private static readonly FieldInfo s_In = typeof(UIBase).GetField("m_bIn", BindingFlags.Instance | BindingFlags.NonPublic);
	private static readonly FieldInfo s_Prefabs = typeof(UIBase).GetField("m_aPrefabs", BindingFlags.Instance | BindingFlags.NonPublic);

	public GameHost(string dataPath, TextWriter output)
	{
		m_Out = output;
		Directory.CreateDirectory(dataPath);
		EngineLoop.PersistentDataPath = dataPath;
	}

	public bool Quit { get { return EngineLoop.QuitRequested; } }

	/// <summary>Starts the game server stand-in and loads the first scene: "logo", or the chart editor or scene test a developer names.</summary>
	public void Start(string scene = "logo", string level = null)
	{
		// The server keeps its players beside the data folder, so they outlive the app and its data.
		m_Server = GameServer.Server.Start(EngineLoop.ProjectRoot, Path.TrimEndingDirectorySeparator(EngineLoop.PersistentDataPath) + ".server.json", () => Time.time);
		EngineLoop.SceneBuilder = BuildScene;
		BuildScene(scene);
		Advance(1f);
		// The editor runs a frame with its chart, which shows the level-play button.
		if (scene == "editor") { SetEditLevel(level); Step(); }
	}

	public void Dispose()
	{
		if (m_Server != null) m_Server.Stop();
	}

	/// <summary>Runs one typed command, then one second of game time (none after press, release, screen and quit; the given time after wait).</summary>
	public void Execute(string line)
	{
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		float seconds = 1f;
		try
		{
			switch (words[0])
			{
			case "tap":
				// A tap with no PATH touches the screen where no widget is.
				GameObject tapped = words.Length > 1 ? FindByPath(words[1]) : null;
				if (words.Length > 1 && tapped == null) break;
				Input.SimulateMouseDown();
				UICamera.Press(tapped);
				UICamera.Release(tapped);
				break;
			case "press":
				// The halves of a touch run no game time, so that a wait between them is the hold.
				GameObject pressed = FindByPath(words[1]);
				if (pressed != null) UICamera.Press(pressed);
				return;
			case "release":
				GameObject released = FindByPath(words[1]);
				if (released != null) UICamera.Release(released);
				return;
			case "type":
				string text = words.Length > 2 ? words[2] : string.Empty;
				if (words[1] == "keyboard") { TouchScreenKeyboard.SimulateInput(text); break; }
				GameObject field = Unshown(words[1]) ?? FindByPath(words[1]);
				if (field == null) break;
				UIInput[] inputs = Held<UIInput>(field);
				UISlider[] sliders = Held<UISlider>(field);
				// A slider takes TEXT as the value from 0 to 1 that a drag would leave it at.
				if (inputs.Length == 0 && sliders.Length > 0) { sliders[0].value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture); break; }
				if (inputs.Length == 0) { m_Out.WriteLine("no input at " + words[1]); break; }
				inputs[0].value = text;
				inputs[0].Submit();
				break;
			case "key":
				Input.SimulateKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				break;
			case "keydown":
			case "keyup":
				// A key held down across commands, then let go.
				Input.SimulateKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words[0] == "keydown");
				break;
			case "drag":
				// A touch on PATH that moves DX screen pixels sideways before it lifts; NGUI delivers the three a frame apart.
				GameObject dragged = FindByPath(words[1]);
				if (dragged == null) break;
				Vector2 delta = new Vector2(float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture), 0f);
				UICamera.Press(dragged);
				Step();
				UICamera.Drag(delta);
				Step();
				UICamera.Release(dragged);
				break;
			case "pause":
				EngineLoop.ApplicationPause(true);
				break;
			case "resume":
				EngineLoop.ApplicationPause(false);
				break;
			case "wait":
				seconds = float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
				break;
			case "screen":
				PrintScreen();
				return;
			case "quit":
				EngineLoop.QuitRequested = true;
				return;
			default:
				m_Out.WriteLine("unknown command: " + words[0]);
				return;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			m_Out.WriteLine("usage: tap|press|release PATH, type PATH TEXT, key|keydown|keyup NAME, drag PATH DX, pause, resume, wait SECONDS, screen, quit");
			return;
		}
		Advance(seconds);
	}

	/// <summary>Runs frames for the given game time and reports what the display would show changing.</summary>
	private void Advance(float seconds)
	{
		float end = Time.time + seconds;
		while (Time.time < end && !EngineLoop.QuitRequested)
		{
			Step();
		}
		if (EngineLoop.QuitRequested) m_Out.WriteLine("quit");
	}

	/// <summary>Runs one frame and reports it.</summary>
	private void Step()
	{
		EngineLoop.Step();
		Report();
	}

	private void Report()
	{
		NoteShownScreens();
		while (m_iOpenedURLs < EngineLoop.OpenedURLs.Count)
		{
			m_Out.WriteLine("open url: " + EngineLoop.OpenedURLs[m_iOpenedURLs++]);
		}
		string scene = CurrentScene();
		if (scene != m_strScene)
		{
			m_strScene = scene;
			m_Out.WriteLine("scene: " + scene);
		}
		ReportDanceButtons();
	}

	private static string CurrentScene()
	{
		GameObject logo = GameObject.Find("LogoScene");
		if (logo != null) return "Logo";
		SceneManager manager = UnityEngine.Object.FindObjectOfType(typeof(SceneManager)) as SceneManager;
		return manager == null ? string.Empty : manager.CurrentScene.ToString();
	}

	// ---- scenes -------------------------------------------------------------------------------

	private void BuildScene(string name)
	{
		switch (name)
		{
		case "logo":
			GameObject network = NetworkManagerObject();
			GameObject splash = Build("Panel_splash", null);
			Build("BG_01", splash);
			Build("BG_03", splash, typeof(TweenAlpha));
			GameObject movie = Build("Movie", null, typeof(CriManaPlayer));
			movie.SetActive(false);
			GameObject logo = Build("LogoScene", null, typeof(LogoScene));
			SetField(logo.GetComponent<LogoScene>(), "m_Panel_splash", splash);
			SetField(logo.GetComponent<LogoScene>(), "m_Movie", movie);
			Activate(network, splash, logo);
			break;
		case "main":
			GameObject uiRoot = Build("UI Root", null, typeof(UIRoot), typeof(NGUIUtilScalableUIRoot));
			foreach (string anchor in new[] { "Anchor_Top", "Anchor_TopLeft", "Anchor_TopRight", "Anchor_Center", "Anchor_Bottom", "Anchor_BottomLeft", "Anchor_BottomRight", "Anchor_Left", "Anchor_Right" })
			{
				Build(anchor, uiRoot, typeof(UIAnchor));
			}
			// The title's debug menu: a stage row and a unit row, each with a value label and left/right buttons.
			GameObject debugMenu = Build("TitleDebugMenu", uiRoot.transform.Find("Anchor_Center").gameObject);
			foreach (string row in new[] { "Label_StageID", "Label_UnitID" })
			{
				GameObject label = Build(row, debugMenu, typeof(UILabel));
				Build(row + "_Value", label, typeof(UILabel));
				Build(row + "_Left", label, typeof(UIButton));
				Build(row + "_Right", label, typeof(UIButton));
			}
			Build("StaticUI", uiRoot);
			GameObject viewUI = Build("View UI", uiRoot);
			Build("CameraMap", viewUI, typeof(Camera), typeof(UIDraggableCamera), typeof(UIViewport));
			Build("Anchor_worldMap", viewUI);
			Build("Camera_CharacterInfo", viewUI, typeof(Camera));
			Build("Anchor_characterInfo", viewUI);
			Build("Camera_accessory", viewUI, typeof(Camera), typeof(UIViewport));
			Build("Anchor_accessory", viewUI, typeof(UIAnchor));
			GameObject root2D = Build("UI Root(2D)", null, typeof(UIRoot));
			Build("Camera2D", uiRoot, typeof(Camera), typeof(UICamera));
			GameObject root3D = Build("UI Root(3D)", null, typeof(UIRoot));
			Build("Camera3D", root3D, typeof(Camera), typeof(UICamera));
			GameObject debug = Build("Debug", null);
			GameObject net = NetworkManagerObject();
			GameObject game = Build("GameManager", null, typeof(GameManager));
			GameObject scenes = Build("SceneManager", null, typeof(SceneManager));
			// The battle's light and the character positions, which the battle and the tutorial look up by name.
			GameObject battle = Build("Battle", null);
			Build("Light_Character", battle);
			foreach (string position in new[] { "Position_Ending", "Position_enemy", "Position_enemy_Prelude", "Position_player", "Position_player_Prelude", "Position_SPM" })
			{
				Build(position, battle);
			}
			Activate(uiRoot, root2D, root3D, debug, net, game, scenes, battle);
			break;
		case "editor":
			BuildEditorScene();
			break;
		case "test":
			// The scene test build loads its scenes by build index.
		case "0":
		case "1":
		case "2":
			BuildTestScene(name);
			break;
		}
	}

	private GameObject NetworkManagerObject()
	{
		GameObject obj = Build("NetworkManager", null, typeof(NetworkManager));
		NetworkManager manager = obj.GetComponent<NetworkManager>();
		manager.m_URL = m_Server.ApiURL;
		manager.m_ResourceURL = m_Server.ResourceURL;
		manager.m_WebURL = m_Server.WebURL;
		manager.m_LogURL = m_Server.LogURL;
		SetField(manager, "m_Enable", true);
		return obj;
	}

	/// <summary>Makes an inactive object, as a scene file holds it before load; Activate wakes it.</summary>
	private static GameObject Build(string name, GameObject parent, params Type[] components)
	{
		GameObject obj = new GameObject(name);
		if (parent == null) obj.SetActive(false);
		else obj.transform.parent = parent.transform;
		foreach (Type type in components) obj.AddComponent(type);
		return obj;
	}

	private static void Activate(params GameObject[] roots)
	{
		foreach (GameObject root in roots) root.SetActive(true);
	}

	private static void SetField(object target, string name, object value)
	{
		for (Type type = target.GetType(); type != null; type = type.BaseType)
		{
			FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (field != null) { field.SetValue(target, value); return; }
		}
		throw new MissingFieldException(target.GetType().Name, name);
	}

	// ---- the display ----------------------------------------------------------------------------

	private static IEnumerable<Transform> Walk(Transform transform, HashSet<GameObject> hidden)
	{
		yield return transform;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (hidden.Contains(child.gameObject)) continue;
			foreach (Transform t in Walk(child, hidden)) yield return t;
		}
	}

	/// <summary>
	/// The objects on screen. A screen that has been set out has played its out tween, which the missing
	/// art would have faded away: its objects stay active but show nothing.
	/// </summary>
	private IEnumerable<Transform> ActiveObjects()
	{
		HashSet<GameObject> hidden = new HashSet<GameObject>(m_aShownScreens.Where(ui => ui != null && !(bool)s_In.GetValue(ui))
			.SelectMany(ui => ui is UIMenus ? SlidOut(ui) : (List<GameObject>)s_Prefabs.GetValue(ui)));
		return EngineLoop.RootObjects().Where(o => !hidden.Contains(o)).SelectMany(o => Walk(o.transform, hidden)).Where(t => t.gameObject.activeInHierarchy);
	}

	/// <summary>The menu bar slides out of view but leaves its arrow (Button_menu) on screen.</summary>
	private static IEnumerable<GameObject> SlidOut(UIBase menus)
	{
		return ((List<GameObject>)s_Prefabs.GetValue(menus)).SelectMany(p => p.transform.Find("menus").Cast<Transform>())
			.Where(t => t.name != "Button_menu").Select(t => t.gameObject);
	}

	/// <summary>Notes the screens that have been set in, so that setting them out hides them.</summary>
	private void NoteShownScreens()
	{
		foreach (UIBase ui in UnityEngine.Object.FindObjectsOfType(typeof(UIBase)))
		{
			// The menu bar is on screen from its start, whether it was ever set in or not.
			if ((bool)s_In.GetValue(ui) || ui is UIMenus) m_aShownScreens.Add(ui);
		}
		m_aShownScreens.RemoveWhere(ui => ui == null);
	}

	private static string PathOf(Transform transform)
	{
		return transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
	}

	/// <summary>The active object whose hierarchy path ends with PATH; PATH@N picks the Nth (from 1) of several.</summary>
	private GameObject FindByPath(string spec)
	{
		int index = 1;
		int at = spec.LastIndexOf('@');
		if (at > 0 && int.TryParse(spec.Substring(at + 1), out index)) spec = spec.Substring(0, at);
		List<Transform> found = ActiveObjects().Where(t => { string p = PathOf(t); return p == spec || p.EndsWith("/" + spec); }).ToList();
		if (index < 1 || index > found.Count)
		{
			m_Out.WriteLine("not found: " + spec + (found.Count > 0 ? " (" + found.Count + " found)" : string.Empty));
			return null;
		}
		return found[index - 1].gameObject;
	}

	/// <summary>An input field the code reads only later: found under the deepest shown object on PATH, as the placeholder prefab would hold it.</summary>
	private GameObject Unshown(string spec)
	{
		string[] parts = spec.Split('/');
		if (spec.Contains('@') || ActiveObjects().Any(t => { string p = PathOf(t); return p == spec || p.EndsWith("/" + spec); })) return null;
		for (int i = parts.Length - 1; i > 0; i--)
		{
			string head = string.Join("/", parts, 0, i);
			Transform t = ActiveObjects().FirstOrDefault(o => { string p = PathOf(o); return p == head || p.EndsWith("/" + head); });
			Transform field = t?.Find(string.Join("/", parts, i, parts.Length - i));
			if (field != null) { field.GetComponent<UIInput>(); return field.gameObject; }
		}
		return null;
	}

	/// <summary>The components the object and its children hold; unlike GetComponentsInChildren, never adds one to a placeholder.</summary>
	private static T[] Held<T>(GameObject obj) where T : Component
	{
		return obj.GetComponentsInChildren<Transform>(true).SelectMany(t => t.GetComponents<T>()).ToArray();
	}

	/// <summary>The component if the object holds one; unlike GetComponent, never adds one to a placeholder.</summary>
	private static T Shown<T>(Transform t) where T : Component
	{
		T[] found = t.GetComponents<T>();
		return found.Length > 0 ? found[0] : null;
	}

	private void PrintScreen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (Transform t in ActiveObjects())
		{
			UILabel label = Shown<UILabel>(t);
			UISprite sprite = Shown<UISprite>(t);
			UIButton button = Shown<UIButton>(t);
			UIInput input = Shown<UIInput>(t);
			WebViewObject web = Shown<WebViewObject>(t);
			UISlider slider = Shown<UISlider>(t);
			if (label == null && sprite == null && button == null && input == null && web == null && slider == null) continue;
			sb.Append(PathOf(t));
			if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" [").Append(sprite.spriteName).Append(']');
			if (input != null) sb.Append(" <input \"").Append(input.value).Append("\">");
			if (web != null && web.m_bVisible) sb.Append(" <web \"").Append(web.m_strURL).Append("\">");
			if (slider != null) sb.Append(" <slider ").Append(slider.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)).Append('>');
			if (button != null) sb.Append(button.isEnabled ? " (button)" : " (button, disabled)");
			sb.AppendLine();
		}
		PrintEditor(sb);
		PrintTestScene(sb);
		m_Out.Write(sb.ToString());
	}
}
