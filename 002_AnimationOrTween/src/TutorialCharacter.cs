/*
 * Tutorial character whose model is placed under the Position_enemy object; it picks a motion by
 * setting Mecanim bool parameters.
 */
using UnityEngine;
using System.Collections;

public class TutorialCharacter : Character
{
	protected override IEnumerator SetupModel()
	{
		GameObject Position_enemy = GameObject.Find("Position_enemy");
		m_Model = Utility.CreateGameObject("Prefabs/Models/Characters/Cha_Tutorial", Position_enemy.transform, false);
		yield break;
	}

	public void PlayMotion(string motion_name)
	{
		if(m_Animation == null)
		{
			return;
		}

		var mecanimState = m_Animation.animator;
		if ( mecanimState == null ) { return; }

		// All five flags are cleared first, so at most one is true afterwards; "idle" leaves all
		// of them false.
		string[] names =  new string[]{"Tutorial01", "Tutorial02", "Tutorial03", "Tutorial04", "Tutorial05"};
		foreach(string name in names)
		{
			mecanimState.SetBool(name, false);
		}	

		if(motion_name != "idle")
		{
			mecanimState.SetBool(motion_name, true);
		}
	}
}
