/*
 * Creates and owns the battle scene's UI parts, adding each one as a component on the scene's
 * GameObject and exposing it through a read-only property. Initialize is a coroutine that adds and
 * initializes the parts one at a time, waiting for each Initialize to finish before adding the
 * next, so the parts come up in the listed order. The shutter also gets its pause menu type from
 * the current transition data. UnInitialize destroys every component that Initialize added.
 */
#region
using System.Collections;
using UnityEngine;
#endregion

// ------------------------------------------------------------------------------
//  <summary>
//  各シーン固用有のマネージャ
//  </summary>
// ------------------------------------------------------------------------------
public class BattleUIManager : BaseMonoBehaviour
{
    /// <summary>
    /// These fields stay null until Initialize reaches them, so the matching property returns null
    /// if it is read earlier.
    /// </summary>
    BattleUIBottom			m_UIBottom			= null;
    BattleUIBottomDamages	m_UIBottomDamages	= null;
    BattleUICenter			m_UICenter			= null;
    BattleUICutin			m_UICutin			= null;
    BattleUIJudgement		m_UIJudgement		= null;
    BattleUIVS				m_UIVS				= null;
    
    BattleUISkip            m_UISkip            = null;

    BattleUISpecialMove     m_UISpecialMove     = null;

    BattleUIShutter			m_UIShutter			= null;

    BattleUITop				m_UITop				= null;

	// ------------------------------------------------------------------------------
	//!	@brief  プロパティ
	// ------------------------------------------------------------------------------
    public BattleUIBottom			Bottom			{ get { return m_UIBottom; } }
    public BattleUIBottomDamages	BottomDamages	{ get { return m_UIBottomDamages; } }
    public BattleUICenter			Center			{ get { return m_UICenter; } }
    public BattleUICutin			Cutin			{ get { return m_UICutin; } }
    public BattleUIJudgement		Judgement		{ get { return m_UIJudgement; } }
    public BattleUIVS				VS				{ get { return m_UIVS; } }
    public BattleUISkip             Skip            { get { return m_UISkip; } }
    public BattleUISpecialMove      SpecialMove     { get { return m_UISpecialMove; } }
    public BattleUIShutter			Shutter			{ get{ return m_UIShutter; } }
    public BattleUITop				Top				{ get{ return m_UITop; } }

	// ------------------------------------------------------------------------------
	//!	@brief  メソッド
	// ------------------------------------------------------------------------------
	//! 初期化
	public IEnumerator Initialize(SceneBase scene)
	{
		// 初期化
		m_UIBottom	= scene.gameObject.AddComponent<BattleUIBottom>();
		// Using yield return on StartCoroutine suspends this coroutine until the child's
		// Initialize has finished.
		yield return StartCoroutine(m_UIBottom.Initialize());
		// 初期化
		m_UIBottomDamages	= scene.gameObject.AddComponent<BattleUIBottomDamages>();
		yield return StartCoroutine(m_UIBottomDamages.Initialize());
		// 初期化
		m_UICenter	= scene.gameObject.AddComponent<BattleUICenter>();
		yield return StartCoroutine(m_UICenter.Initialize());
		// 初期化
		m_UICutin	= scene.gameObject.AddComponent<BattleUICutin>();
		yield return StartCoroutine(m_UICutin.Initialize());
		// 初期化
		m_UIJudgement	= scene.gameObject.AddComponent<BattleUIJudgement>();
		yield return StartCoroutine(m_UIJudgement.Initialize());
		// 初期化
		m_UIVS	= scene.gameObject.AddComponent<BattleUIVS>();
		yield return StartCoroutine(m_UIVS.Initialize());
		// 初期化
		m_UISkip	= scene.gameObject.AddComponent<BattleUISkip>();
		yield return StartCoroutine(m_UISkip.Initialize());
		// 初期化
		m_UISpecialMove	= scene.gameObject.AddComponent<BattleUISpecialMove>();
		yield return StartCoroutine(m_UISpecialMove.Initialize());
		// シャッター
		m_UIShutter	= scene.gameObject.AddComponent<BattleUIShutter>();
		yield return StartCoroutine( m_UIShutter.Initialize() );
		// SetPauseMenuType runs after the shutter's Initialize has completed. Any battle type
		// other than NORMAL gets the dance-hall pause menu.
		if( UserDataManager.GetTransition().m_eBattleType == Constant.eBattleType.NORMAL )	m_UIShutter.SetPauseMenuType( BattleUIShutter.ePauseMenuType.NORMAL );
		else																		m_UIShutter.SetPauseMenuType( BattleUIShutter.ePauseMenuType.DANCE_HALL );
		// 初期化
		m_UITop		= scene.gameObject.AddComponent<BattleUITop>();
		yield return StartCoroutine( m_UITop.Initialize() );
	}

	// ------------------------------------------------------------------------------
	//! @brief  破棄
	// ------------------------------------------------------------------------------
	public void UnInitialize()
	{
		// Destroy removes the components at the end of the current frame rather than at once.
		Destroy( m_UIBottom );
		Destroy( m_UIBottomDamages );
		Destroy( m_UICenter );
		Destroy( m_UICutin );
		Destroy( m_UIJudgement );
		Destroy( m_UIVS );
		Destroy( m_UISkip );
		Destroy( m_UISpecialMove );
		Destroy( m_UIShutter );
		Destroy( m_UITop );
	}
}
