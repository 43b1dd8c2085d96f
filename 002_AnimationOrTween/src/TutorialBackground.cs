/*
 * Tutorial background that additively loads the Stage_000 scene.
 */
using UnityEngine;
using System.Collections;

public class TutorialBackground : Background
{
	protected override IEnumerator Setup()
	{
		Application.LoadLevelAdditive( "Stage_000" );
		yield break;
	}
}
