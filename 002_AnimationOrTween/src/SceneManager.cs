/*
 * Runs one scene at a time as a SceneBase component on its own GameObject, whose type is found by
 * name from the eScene value. A transition is a coroutine that lets the old scene run its
 * transition and destroy callbacks, destroys it, and builds the new scene. It then waits for the
 * new scene's Setup, and only after that clears the transitioning flag and starts Execute;
 * requests made in the meantime are dropped.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// シーン管理 (シーンクラスを自分の子に作り, Setup から Execute へ進め, 次の要求で片付ける)
/// </summary>
public class SceneManager : SingletonMonoBehaviour<SceneManager>
{
	/// <summary>
	/// シーン (名前 + "Scene" がシーンクラス)
	/// </summary>
	public enum eScene
	{
		Invalid = -1,
		Title,
		Tutorial,
		SelectStage,
		Battle,
		BattleResult,
		Character,
		DanceHall,
		GalmetroCard,
		Player,
		Shop,
		System,
	}

	private eScene		m_eCurrentScene = eScene.Invalid;	// 現在のシーン
	private SceneBase	m_Scene;							// 現在のシーンクラス
	private bool		m_bTransitioning;					// 遷移中

	/// <summary>
	/// 現在のシーン
	/// </summary>
	public eScene CurrentScene
	{
		get { return m_eCurrentScene; }
	}

	/// <summary>
	/// 遷移中か (新しいシーンの Setup が終わるまで)
	/// </summary>
	public bool IsTransitioning()
	{
		return m_bTransitioning;
	}

	private void Start()
	{
		// 最初はタイトル
		if( ( m_eCurrentScene == eScene.Invalid ) && ( m_bTransitioning == false ) ) {
			RequestTransition( eScene.Title );
		}
	}

	/// <summary>
	/// 遷移要求 (遷移中の要求は無視する)
	/// </summary>
	public void RequestTransition( eScene next, Hashtable args = null )
	{
		if( ( m_bTransitioning == true ) || ( next == eScene.Invalid ) ) {
			Debug.LogWarning( "RequestTransition ignored : " + next );
			return;
		}
		// Set before the coroutine starts, so a second request in the same frame is already
		// refused.
		m_bTransitioning = true;
		StartCoroutine( Transition( next, args ) );
	}

	private IEnumerator Transition( eScene next, Hashtable args )
	{
		// 今のシーンの Execute が遷移中を見て抜けるのを待つ
		yield return null;

		if( m_Scene != null ) {
			yield return m_Scene.StartCoroutine( m_Scene.OnTransitionCB( next ) );
			yield return m_Scene.StartCoroutine( m_Scene.OnDestroyCB() );
			m_Scene.StopAllCoroutines();
			Destroy( m_Scene.gameObject );
			m_Scene = null;
			// 破棄はフレームの終わり: 古いシーンの OnDestroy が済んでから新しいシーンを作る
			yield return null;
		}

		// For example, Battle looks up the type named BattleScene.
		System.Type type = System.Type.GetType( next.ToString() + "Scene" );
		GameObject obj = new GameObject( type.Name );
		m_Scene = obj.AddComponent( type ) as SceneBase;
		m_Scene.Initialize();
		m_eCurrentScene = next;
		Application.targetFrameRate = m_Scene.GetDefaultFPS();

		yield return m_Scene.StartCoroutine( m_Scene.Setup( args ) );

		// Cleared before Execute starts, so Execute sees the scene as settled and new requests are
		// accepted from here.
		m_bTransitioning = false;
		m_Scene.StartCoroutine( m_Scene.Execute( args ) );
	}
}
