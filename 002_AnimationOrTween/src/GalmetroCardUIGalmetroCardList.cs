/*
 * Shows a scrollable list of the cards a user has obtained, built from row forms placed one below
 * another by hand. Setup creates the panel and its tweeners, plus the background button that
 * closes it. SetGetList clears earlier rows, merges the rare and normal lists into per-element
 * groups without duplicate characters, and sorts each group. It then lays out a first title with
 * the leader characters, a second title with the rest, and a closing note. Each row's vertical
 * position comes from a running height that drops by each row's fixed height, with 30 more between
 * sections.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*---------------------------------------------------------------------------------------------
//!	@file	GalmetroCardUIGalmetroCardList.cs
//!	@brief	ビブルカード＞ビブルカード　いただいたカード
//!	@note	なし
//-------------------------------------------------------------------------------------------*/


//=============================================================================================
//	ビブルカード＞ビブルカード　いただいたカードクラス.
//	@note	なし.
//=============================================================================================
public class GalmetroCardUIGalmetroCardList : UIBase
{
	//---------------------------------------------------------------------------------------------
	//	定義.
	//---------------------------------------------------------------------------------------------
	public enum eButton : int
	{
		/// <summary>
		/// The background is the only registered button, and it serves as close.
		/// </summary>
		BG_FADE = 0,		// フェードアウト黒
	}

	/// <summary>
	/// Pairs a user's record of a card with the character parameters looked up for it, so sorting
	/// and filtering can read the rarity, the ID and the leader flag.
	/// </summary>
	protected class GetInfo
	{
		public UserDataStructures.GalmetroCard.GetInfo	m_Get;
		public ParameterStructures.Character		m_Character;
	}

	//---------------------------------------------------------------------------------------------
	//	変数.
	//---------------------------------------------------------------------------------------------
	protected GameObject						m_Panel_GalmetroCard_List	= null;
	/// <summary>
	/// Every row form created by SetGetList. Index 0 is the first title, which the leader rows use
	/// as their parent.
	/// </summary>
	protected List<GalmetroCardUIGalmetroCardGetForm>	m_aGetForm				= new List<GalmetroCardUIGalmetroCardGetForm>();

	//=========================================================================================
	//	構築＆破棄.
	//=========================================================================================
	//-----------------------------------------------------------------------------------------
	/*!
		@brief	起動.
		@param	data				[in] 表示するタイトルデータ.
		@retval	起動コルーチン情報	起動コルーチン情報.
	*/
	//-----------------------------------------------------------------------------------------
	protected override IEnumerator Setup( object[] args=null )
	{
		//---------------------------------------------------------------------------------------------
		//	パネル.
		//---------------------------------------------------------------------------------------------
		GameObject prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_GalmetroCard_List", GlobalInterface.UIRootCenter.transform ) );
		m_Panel_GalmetroCard_List = prefab;

		SetTweener( prefab.GetComponentsInChildren<UITweener>());

		//---------------------------------------------------------------------------------------------
		//	ボタン.
		//---------------------------------------------------------------------------------------------
		List<GameObject> buttons = new List<GameObject>();
		buttons.Add( prefab.transform.FindChild("BG_fade").gameObject );

		InitializeClick( buttons );

		yield break;
	}

	/// <summary>
	/// Does all its work before its single yield break, so nothing happens until the returned
	/// enumerator is stepped, for example by StartCoroutine. Setup must have run first, because the
	/// panel is searched for the grid.
	/// </summary>
	public IEnumerator SetGetList( List<UserDataStructures.GalmetroCard.GetInfo> rareList, List<UserDataStructures.GalmetroCard.GetInfo> normalList )
	{
		//---------------------------------------------------------------------------------------------
		//	いただいたカードを設定する.
		//---------------------------------------------------------------------------------------------
		{
			// 初期化.
			for( int i=0; i < m_aGetForm.Count; i++ ) { Destroy( m_aGetForm[i] ); }
			// Old forms are destroyed and forgotten, so a second call rebuilds the list rather
			// than adding to it.
			m_aGetForm.Clear();

			// 相関ソート.
			GameObject	panel_GetList	= m_Panel_GalmetroCard_List.transform.FindChild("List/Panel_GetList").gameObject;
			GameObject	partent			= panel_GetList.transform.FindChild("Grid").gameObject;
			// One bucket per element, indexed by character.element, so an element value must lie
			// in 0..5.
			List<GetInfo>[]	correlation	= new List<GetInfo>[ 6 ];
			for( int i=0; i < correlation.Length; i++ )
			{
				correlation[i] = new List<GetInfo>();
			}

			//--------------------------------------
			//	獲得情報から相関情報へ変換.
			//--------------------------------------
			foreach( var cardGet in rareList )
			{
				// キャラクター情報を取得する.
				ParameterStructures.Character character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( cardGet.m_iCharacterID );
				
				// キャラクター情報がない＆含まれていたら、スキップ.
				if( character == null || correlation[(int)character.element].FindIndex( search => search.m_Character.charaID == cardGet.m_iCharacterID ) >= 0 ) { continue; }

				// 情報を変換して、追加する.
				GetInfo info	= new GetInfo();
				// Reached only for characters found in the parameters and not yet in their
				// element's bucket. Since a character has one element, each character ID is kept
				// at most once across all buckets. Rare records are handled first, so a character
				// in both lists keeps its rareList record.
				info.m_Get			= cardGet;
				info.m_Character	= character;
				correlation[ (int)character.element ].Add( info );
			}

			// Normal records are merged the same way, and characters already added from rareList
			// are skipped.
			foreach( var cardGet in normalList )
			{
				// キャラクター情報を取得する.
				ParameterStructures.Character character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter( cardGet.m_iCharacterID );
				
				// キャラクター情報がない＆含まれていたら、スキップ.
				if( character == null || correlation[(int)character.element].FindIndex( search => search.m_Character.charaID == cardGet.m_iCharacterID ) >= 0 ) { continue; }

				// 情報を変換して、追加する.
				GetInfo info	= new GetInfo();
				info.m_Get			= cardGet;
				info.m_Character	= character;
				correlation[ (int)character.element ].Add( info );
			}
		

			//--------------------------------------
			//	ソートして、新しいリストに突っ込む.
			//--------------------------------------
			// まずはキャラＩＤ順にソートする.
			for( int i=0; i < correlation.Length; i++ )
			{
				// Exchange sort by ascending charaID within each bucket, which gives the starting
				// order for the rarity pass below.
				for( int i1=0; i1 < correlation[i].Count-1; i1++ )
				{
					for( int i2=i1+1; i2 < correlation[i].Count; i2++ )
					{
						if( correlation[i][i1].m_Character.charaID > correlation[i][i2].m_Character.charaID )
						{
							GetInfo temp = correlation[i][i1];
							correlation[i][i1] = correlation[i][i2];
							correlation[i][i2] = temp;
						}
					}
				}
			}
			// 次にキャラレア順にソートする.
			for( int i=0; i < correlation.Length; i++ )
			{
				// A second exchange pass puts higher rare values first; for example, rarities 3,
				// 5, 4 become 5, 4, 3.
				for( int i1=0; i1 < correlation[i].Count-1; i1++ )
				{
					for( int i2=i1+1; i2 < correlation[i].Count; i2++ )
					{
						if( correlation[i][i1].m_Character.rare < correlation[i][i2].m_Character.rare )
						{
							GetInfo temp = correlation[i][i1];
							correlation[i][i1] = correlation[i][i2];
							correlation[i][i2] = temp;
						}
					}
				}
			}

			// Running y offset in the grid's space. It starts at 0 and only decreases as rows are
			// placed downwards.
			float height = 0;

			// 第一章タイトル
			{
				// The first title (TYPE_01) is added directly under the grid and becomes
				// m_aGetForm[0].
				GalmetroCardUIGalmetroCardGetForm form = m_Panel_GalmetroCard_List.AddComponent<GalmetroCardUIGalmetroCardGetForm>();
				form.InitializeImmediately(new object[]{ GalmetroCardUIGalmetroCardGetForm.eType.TYPE_01, partent.transform } );
				form.SetPosition( new Vector2( 0f, height ) );
				m_aGetForm.Add( form );

				height -= form.GetHeight();
			}

			// 第一章キャラカード
			for( int g=0; g < correlation.Length; g++ )
			{
				foreach( var getCard in correlation[g] )
				{
					ParameterStructures.Character character = getCard.m_Character;

					// This section lists only leader characters, walking the buckets in element
					// order and each bucket in its sorted order.
					if( character.leader == false ) { continue; }

					GalmetroCardUIGalmetroCardGetForm form = m_Panel_GalmetroCard_List.AddComponent<GalmetroCardUIGalmetroCardGetForm>();
					// Character rows are children of the first title, so the title's own y is
					// subtracted to turn the grid-space height into a local position. With the
					// title at 0 and a height of -45, the first row sits at -45.
					form.InitializeImmediately(new object[]{ GalmetroCardUIGalmetroCardGetForm.eType.TYPE_03, m_aGetForm[0].GetPrefab().transform } );
					form.SetCharacter( character );
					form.SetPosition( new Vector2( 0f, height-m_aGetForm[0].GetPrefab().transform.localPosition.y ) );
					m_aGetForm.Add( form );

					height -= form.GetHeight();
				}
			}

			// 30 units of space between sections.
			height -= 30;

			// 第二章タイトル
			GalmetroCardUIGalmetroCardGetForm secondTitle = null;
			{
				// Placed at the running height. The height then drops by the first title's height,
				// which GetHeight gives as 45, the same as this title's.
				GalmetroCardUIGalmetroCardGetForm form = m_Panel_GalmetroCard_List.AddComponent<GalmetroCardUIGalmetroCardGetForm>();
				form.InitializeImmediately(new object[]{ GalmetroCardUIGalmetroCardGetForm.eType.TYPE_02, partent.transform } );
				form.SetPosition( new Vector2( 0f, height ) );
				m_aGetForm.Add( form );
				secondTitle = form;

				height -= m_aGetForm[0].GetHeight();
			}

			// 第二章キャラカード
			for( int g=0; g < correlation.Length; g++ )
			{
				foreach( var getCard in correlation[g] )
				{
					ParameterStructures.Character character = getCard.m_Character;

					if( character.leader ) { continue; }

					GalmetroCardUIGalmetroCardGetForm form = m_Panel_GalmetroCard_List.AddComponent<GalmetroCardUIGalmetroCardGetForm>();
					// Non-leader rows hang under the second title. With two leader rows the title
					// sits at -45-28-28-30 = -131, the height becomes -176, and the first row's
					// local y is -176 - (-131) = -45.
					form.InitializeImmediately(new object[]{ GalmetroCardUIGalmetroCardGetForm.eType.TYPE_03, secondTitle.GetPrefab().transform } );
					form.SetCharacter( character );
					form.SetPosition( new Vector2( 0f, height-secondTitle.GetPrefab().transform.localPosition.y ) );
					m_aGetForm.Add( form );

					height -= form.GetHeight();
				}
			}

			height -= 30;

			// 説明文章
			{
				GalmetroCardUIGalmetroCardGetForm form = m_Panel_GalmetroCard_List.AddComponent<GalmetroCardUIGalmetroCardGetForm>();
				// The note (TYPE_04) is positioned half of its 190 height, that is 95, below the
				// running height.
				form.InitializeImmediately(new object[]{ GalmetroCardUIGalmetroCardGetForm.eType.TYPE_04, partent.transform } );
				form.SetPosition( new Vector2( 0f, height-form.GetHeight()*0.5f ) );
				m_aGetForm.Add( form );
			}

			// The UIGrid is switched off so it does not rearrange the rows placed above, and the
			// scroll view is moved back to its start.
			partent.GetComponent<UIGrid>().enabled = false;
			panel_GetList.GetComponent<UIScrollView>().ResetPosition();
		}

		yield break;
	}




	//=========================================================================================
	//	取得＆設定.
	//=========================================================================================
	//-----------------------------------------------------------------------------------------
	/*!
		@brief	閉じるボタンを押しているかどうか？.
		@retval	true	押している.
		@retval	false	押していない.
	*/
	//-----------------------------------------------------------------------------------------
	public bool IsClickCloseButton()
	{
		// Only a press on the background closes this list.
		return IsClick((int)eButton.BG_FADE);
	}
	
}
