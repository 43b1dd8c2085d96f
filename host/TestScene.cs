// The host's part of the scene test build: its three build scenes, and what its screen shows.
using System.Linq;
using System.Text;
using UnityEngine;

public partial class GameHost
{
	/// <summary>The test build's scenes by build index, as SceneLoaderTest names them.</summary>
	private static readonly string[] s_aTestScenes = { "main_UI", "Stage_000", "Stage_001" };

	/// <summary>
	/// Build scene 0, main_UI, holds the three test scripts (it is the scene `--scene test` starts);
	/// each stage holds only its root object, tagged Stage.
	/// </summary>
	private void BuildTestScene(string name)
	{
		int index;
		if (int.TryParse(name, out index)) name = s_aTestScenes[index];
		if (name != "test" && name != s_aTestScenes[0])
		{
			GameObject stage = Build(name, null);
			stage.tag = "Stage";
			Activate(stage);
			return;
		}
		GameObject loader = Build("SceneLoaderTest", null, typeof(SceneLoaderTest));
		GameObject chara = Build("Character", null, typeof(Animator), typeof(AnimatorOverrideControllerTest));
		chara.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = "Character" };
		chara.GetComponent<AnimatorOverrideControllerTest>().animationClipPairList = new[] { ClipPair("Idle", "Idle_test"), ClipPair("Dance1", "Dance1_test") };
		// The rig's scale carries the camera's near clip, far clip and field of view, as the converter reads them.
		GameObject rig = Build("CameraRig", null, typeof(MayaCameraConverter));
		rig.transform.localScale = new Vector3(0.1f, 500f, 40f);
		Build("Camera", rig, typeof(Camera));
		Activate(loader, chara, rig);
	}

	private static AnimationClipPair ClipPair(string original, string replacement)
	{
		return new AnimationClipPair { originalClip = new AnimationClip { name = original }, overrideClip = new AnimationClip { name = replacement } };
	}

	/// <summary>The loaded scenes (main_UI and each stage whose object stands), the animator's controller and the camera's settings.</summary>
	private static void PrintTestScene(StringBuilder sb)
	{
		GameObject chara = GameObject.Find("Character");
		if (GameObject.Find("SceneLoaderTest") == null || chara == null) return;
		sb.Append("scenes: ").AppendLine(string.Join(", ", new[] { s_aTestScenes[0] }.Concat(GameObject.FindGameObjectsWithTag("Stage").Select(s => s.name))));
		sb.Append("Character controller: ").AppendLine(Describe(chara.GetComponent<Animator>().runtimeAnimatorController));
		Camera camera = GameObject.Find("CameraRig/Camera").GetComponent<Camera>();
		sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "CameraRig/Camera near {0}, far {1}, field of view {2}", camera.nearClipPlane, camera.farClipPlane, camera.fieldOfView).AppendLine();
	}

	private static string Describe(RuntimeAnimatorController controller)
	{
		AnimatorOverrideController over = controller as AnimatorOverrideController;
		if (over == null) return controller.name;
		return "override of " + Describe(over.runtimeAnimatorController) + " (" + string.Join(", ", over.clips.Select(p => p.originalClip.name + " -> " + p.overrideClip.name)) + ")";
	}
}
