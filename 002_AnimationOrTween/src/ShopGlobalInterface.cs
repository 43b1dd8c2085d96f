/*
 * @file	ShopGlobalInterface.cs
 * @breif	ショップシーンにおけるシーンとしてのインターフェース
 */

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A per-scene singleton component that holds the shop scene's UI components. CreateInstance and
/// then Initialize must run before the static getters or the Create* coroutines are used, because
/// those read instance and m_Scene.
/// </summary>
public class ShopGlobalInterface : BaseMonoBehaviour
{
	/*
	 * 変数
	 */
	private static	ShopGlobalInterface		instance;	//!< シーンが利用できるインスタンス

	private	SceneBase		m_Scene;					//!< シーンの参照

	private UIBGbase		m_BGbase;					//!< UIBGbase の参照
	private UICommonTopLeft	m_CommonTopLeft;			//!< UICommonTopLeft の参照
	private UIDialogFirst	m_DialogFirst;				//!< UIDialogFirst の参照
	private UIBNGCommercialLaw	m_GARRIREXCommercialLaw;		//!< UIBNGCommercialLaw の参照
	private UIBNGSettlementFund	m_GARRIREXSettlementFund;	//!< UIBNGSettlementFund の参照
	private ShopUIShop		m_Shop;						//!< ShopUIShop の参照


	/*
	 * プロパティ
	 */
	public static ShopGlobalInterface Instance	//!< インスタンスの参照
	{
		get { return instance; }
	}

	/// <summary>
	/// Only the first call adds the component. Later calls do nothing until UnInitialize clears
	/// instance.
	/// </summary>
	public static void CreateInstance(SceneBase scene)
	{
		if (instance == null)
		{
			instance	= scene.gameObject.AddComponent< ShopGlobalInterface >();
			if (instance == null)
			{
				Debug.LogError("ShopGlobalInterface Instance Error");
			}
		}
	}

	/// <summary>
	/// These getters dereference Instance, so they need CreateInstance to have run first.
	/// </summary>
	public static UIBGbase BGbase
	{
		get { return Instance.m_BGbase; }
	}
	public static UICommonTopLeft CommonTopLeft
	{
		get { return Instance.m_CommonTopLeft; }
	}
	public static UIDialogFirst DialogFirst
	{
		get { return Instance.m_DialogFirst; }
	}
	public static UIBNGCommercialLaw GARRIREXCommercialLaw
	{
		get { return Instance.m_GARRIREXCommercialLaw; }
	}
	public static UIBNGSettlementFund GARRIREXSettlementFund
	{
		get { return Instance.m_GARRIREXSettlementFund; }
	}
	public static ShopUIShop Shop
	{
		get { return Instance.m_Shop; }
	}

	/// <summary>
	/// Each component is fully initialized before the next is added. m_Scene is set last, so the
	/// Create* coroutines need this coroutine to finish first.
	/// </summary>
	public IEnumerator Initialize(SceneBase scene)
	{
		m_BGbase	= scene.gameObject.AddComponent< UIBGbase >();
		yield return StartCoroutine( m_BGbase.Initialize() );
		m_BGbase.SetIn(false);

		m_CommonTopLeft	= scene.gameObject.AddComponent< UICommonTopLeft >();
		yield return StartCoroutine( m_CommonTopLeft.Initialize() );

		m_Shop	= scene.gameObject.AddComponent< ShopUIShop >();
		yield return StartCoroutine( m_Shop.Initialize() );

		m_Scene	= scene;
	}

	/// <summary>
	/// The dialog is created once and reused. The message is set on every call, and the dialog is
	/// shown one frame later.
	/// </summary>
	public IEnumerator CreateDialogFirst( int subtitle_id , int contents_id )
	{
		if (m_DialogFirst == null) {
			m_DialogFirst	= m_Scene.gameObject.AddComponent< UIDialogFirst >();
			yield return StartCoroutine( m_DialogFirst.Initialize() );
		}
		m_DialogFirst.SetMessage( subtitle_id , contents_id );
		yield return null;	// 1フレーム待機
		m_DialogFirst.SetIn(false);
	}

	public IEnumerator CreateGARRIREXCommercialLaw()
	{
		// Created on first use only. Repeat calls just wait a frame and show the existing panel
		// again.
		if (m_GARRIREXCommercialLaw == null) {
			m_GARRIREXCommercialLaw	= m_Scene.gameObject.AddComponent< UIBNGCommercialLaw >();
			yield return StartCoroutine( m_GARRIREXCommercialLaw.Initialize() );
		}
		yield return null;	// 1フレーム待機
		m_GARRIREXCommercialLaw.SetIn(false);
	}

	public IEnumerator CreateGARRIREXSettlementFund()
	{
		if (m_GARRIREXSettlementFund == null) {
			m_GARRIREXSettlementFund	= m_Scene.gameObject.AddComponent< UIBNGSettlementFund >();
			yield return StartCoroutine( m_GARRIREXSettlementFund.Initialize() );
		}
		yield return null;	// 1フレーム待機
		m_GARRIREXSettlementFund.SetIn(false);
	}

	public void UnInitialize()
	{
		Destroy(m_BGbase);
		Destroy(m_CommonTopLeft);
		Destroy(m_DialogFirst);
		Destroy(m_GARRIREXCommercialLaw);
		Destroy(m_GARRIREXSettlementFund);
		Destroy(m_Shop);
		// Clearing instance lets a later CreateInstance add a fresh component.
		instance	= null;
	}
}
