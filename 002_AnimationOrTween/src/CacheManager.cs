//=============================================================================
/**
 *	 @file		CacheManager.cs
 */
//=============================================================================

//-----------------------------------------------------------------------------
/*						 INCLUDES
-----------------------------------------------------------------------------*/
using UnityEngine;
using System.Collections.Generic;

//-----------------------------------------------------------------------------
/*						 STRUCTURE
-----------------------------------------------------------------------------*/
// CacheManager
public class CacheManager : SingletonMonoBehaviour<CacheManager> 
{
	///< Custom変数
	//-------------------------------------------------------------------------
	protected class ResidentInfo
	{
		/// <summary>
		/// Created once in Awake and kept as inactive children for the life of the manager.
		/// </summary>
		public			GameObject			m_Rare_Leader				= null;
		public			GameObject			m_Rare_Support				= null;
		/// <summary>
		/// Both branches of IsLoadResidentAssetBundle return true; the call only clears this flag.
		/// </summary>
		public			bool				m_bLoadAssetBundle			= false;
	}
	protected			ResidentInfo		m_Resident					= new ResidentInfo();

	protected class TextureInfo
	{
		public			Texture2D			m_Texture					= null;
	}

	// 読み込んだTextureのキャッシュ
	protected			Dictionary<string, TextureInfo>	m_TextureList	= new Dictionary<string, TextureInfo>();


	///< Custom関数
	//-------------------------------------------------------------------------
	/**
	 * @brief			初期化
	 */
	protected override void Awake()
	{
		base.Awake();

		// Each object is created under this manager's transform and then hidden with
		// NGUITools.SetActive, so it stays loaded without being shown.
		m_Resident.m_Rare_Leader	= Utility.CreateGameObject( "Prefabs/Units/Rare_Leader", this.gameObject.transform, false );
		NGUITools.SetActive( m_Resident.m_Rare_Leader, false );
		m_Resident.m_Rare_Support	= Utility.CreateGameObject( "Prefabs/Units/Rare_Support", this.gameObject.transform, false );
		NGUITools.SetActive( m_Resident.m_Rare_Support, false );
	}


	/**
	 * @brief			テクスチャの取得
	 * @param			string			path				パス
	 * @retval			Texture2D	キャッシュからか生成.
	 */
	public Texture2D LoadTexture( string path )
	{
		// The cache is checked first, so repeated loads of one path reach ResourceManager only
		// once.
		Texture2D	texture	= GetTexture( path );
		if( texture != null )
		{
			return texture;
		}

		texture	= SingletonMonoBehaviour<ResourceManager>.Instance.LoadTexture( path );
		// A failed load is not cached, so the next call with the same path tries again.
		if( texture == null )
		{
			return null;
		}

		TextureInfo		Info	= new TextureInfo();
		Info.m_Texture	= texture;

		// The key is absent here because the lookup above missed, so Add does not hit a duplicate.
		m_TextureList.Add( path, Info );

		return texture;
	}


	/**
	 * @brief			常駐アセットの取得.
	 */
	public void LoadResidentAssetBundle()
	{
		// 再生成しない設定なら永続で保持する為、処理しない.
		if( SingletonMonoBehaviour<ApplicationSettings>.Instance.m_Resource.m_LoadResources )
		{ 
			return;
		}
	}

	/**
	 * @brief			常駐アセットのロード完了判定.
	 * @retval			bool		true	=	読み込み終了.
	 */
	public bool IsLoadResidentAssetBundle()
	{
		if( !m_Resident.m_bLoadAssetBundle )
		{
			return true;
		}

		m_Resident.m_bLoadAssetBundle	= false;

		return true;
	}


	public GameObject GetRareLeader()
	{
		return m_Resident.m_Rare_Leader;
	}
	public GameObject GetRareSupport()
	{
		return m_Resident.m_Rare_Support;
	}


	/**
	 * @brief			テクスチャの取得
	 * @param			string			path				パス
	 * @retval			Texture2D	キャッシュからか生成.
	 */
	public Texture2D GetTexture( string path )
	{
		TextureInfo	Info	= null;

		// リストにあるか？
		if( !m_TextureList.TryGetValue( path, out Info ) )
		{
			return null;
		}

		return Info.m_Texture;
	}


	public void Clear()
	{
		// This only drops the dictionary's references; the textures are not destroyed, and the
		// resident objects are kept.
		m_TextureList.Clear();
	}
}
