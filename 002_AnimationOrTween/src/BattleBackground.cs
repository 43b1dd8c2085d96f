/*
 * Loads the current stage's resources through the resource manager, then adds the matching stage
 * scene to the running scene.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// バトル背景クラス.
/// </summary>
public class BattleBackground : Background
{
	/// <summary>
	/// セットアップ.
	/// </summary>
	protected override IEnumerator Setup()
	{
		string map_id = BattleGlobalInterface.Parameter.GetStageParameter().map_ID;
		// Map "000" skips the resource load, but its scene is still added.
		if( map_id != "000" ){
			yield return StartCoroutine( SingletonMonoBehaviour<ResourceManager>.Instance.LoadStage( map_id ) );
		}
		Application.LoadLevelAdditive( "Stage_" + map_id );
		yield break;
	}
}
