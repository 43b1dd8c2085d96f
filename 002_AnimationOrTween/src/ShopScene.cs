/*
 * Runs the shop screen as a per-frame state machine. Callback_Setup fetches the shop list over the
 * network, builds the shop UI and sets the state to START. Execute then loops once per frame: it
 * first handles menu and system-button scene changes, then advances m_eState through the coin
 * purchase, item purchase, stamina item use, notice panel and character box extension flows, most
 * of which end back at TOP. Server calls go through SetNetworkState, which parks the machine in
 * NETWORK with a fallback state and a success state. Helper components for in-app purchase and box
 * extension are added to this GameObject, polled until IsEnd, then destroyed. OnDestroyCB tears
 * down the UI and any helper components still present.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

//=========================================================================================
/*
	ショップシーン
*/
//=========================================================================================
public class ShopScene : UISceneBase
{
	//=====================================================================================
	// プロパティ
	//=====================================================================================
	// 
	public enum eState
	{
		/// <summary>
		/// NONE is the value until Callback_Setup finishes. Execute's switch has no case for it, so
		/// the loop only idles until START is set.
		/// </summary>
		NONE =0,

		/// <summary>
		/// Most flows use three steps: a _START state sets up a dialog or component, a middle state
		/// polls it once per frame, and an _END state picks the follow-up state.
		/// </summary>
		START,
		TOP_START,
		TOP,
		TOP_END,
		COIN_MAX_CHECK_START,
		COIN_MAX_CHECK,
		COIN_MAX_CHECK_END,
		COIN_IN_APP_PURCHASE_START,
		COIN_IN_APP_PURCHASE,
		COIN_IN_APP_PURCHASE_END,
		ITEM_MAX_CHECK_START,
		ITEM_MAX_CHECK,
		ITEM_MAX_CHECK_END,
		ITEM_CONFIRM_START,
		ITEM_CONFIRM,
		ITEM_CONFIRM_END,
		ITEM_NOTICE_START,
		ITEM_NOTICE,
		ITEM_NOTICE_END,
		ITEM_USE_CONFIRM_START,
		ITEM_USE_CONFIRM,
		ITEM_USE_CONFIRM_END,
		ITEM_USE_NOTICE_START,
		ITEM_USE_NOTICE,
		ITEM_USE_NOTICE_END,
		ATTENTION1_START,
		ATTENTION1,
		ATTENTION1_END,
		ATTENTION2_START,
		ATTENTION2,
		ATTENTION2_END,
		CHARACTER_BOX_EXTENSION_START,
		CHARACTER_BOX_EXTENSION,
		CHARACTER_BOX_EXTENSION_END,
		/// <summary>
		/// This is the shared waiting state for every server call. Which API runs, and where the
		/// machine goes afterwards, come from m_eAPI, m_ePrevState and m_eNextState, all set by
		/// SetNetworkState.
		/// </summary>
		NETWORK,
	};
	
	//=====================================================================================
	// メンバ変数
	//=====================================================================================
	// 選択した
	private UIShopForm.SelectedInfo m_ShopSelected = null;
	/// <summary>
	/// Both selections are copied from the shop UI while in TOP and are read by later states. Every
	/// item and stamina state looks the shop item up again by m_ItemSelected's m_iShopItemID.
	/// </summary>
	private UIItemForm.SelectedInfo m_ItemSelected = null;
	//
	private InAppPurchase m_InAppPurchase = null;
	/// <summary>
	/// These are non-null only while a helper flow is running. While m_InAppPurchase is set,
	/// Execute also ignores menu scene requests.
	/// </summary>
	private CharacterBoxExtension m_CharacterBoxExtension = null;
	
	//
	private eState m_eState = eState.NONE;
	/// <summary>
	/// Filled by SetNetworkState. NETWORK returns to m_ePrevState on a WARNING_PREV result and
	/// moves to m_eNextState on any other result except RETURN_TITLE.
	/// </summary>
	private eState m_ePrevState = eState.NONE;
	private eState m_eNextState = eState.NONE;
	
	//=====================================================================================
	// UISceneBaseオーバーライド
	//=====================================================================================
	protected override IEnumerator Callback_Setup(Hashtable args)
	{
		// サウンドの再生
		SoundManager.Instance.PlayBGM("bgmShop", "bgm_shop", SoundManager.VOLUME_DEFAULT, true, false);
		
		// ネットワーク通信
		m_NetworkRequest = NetworkManager.Instance.CreateNetworkRequest(NetworkManager.eAPI.SHOP_LIST);
		// Polls the SHOP_LIST request once per frame. On any result other than SUCCESS, the next
		// scene is overridden to Title and setup stops before the UI is built, so m_eState stays
		// NONE.
		while(true){
			if(m_NetworkRequest.IsEnd() == true){
				NetworkRequest.eResult result = m_NetworkRequest.GetResult();
				if(result != NetworkRequest.eResult.SUCCESS){
					// 致命的なエラー
					SetOverrideNextScene(SceneManager.eScene.Title);
					Destroy(m_NetworkRequest);
					yield break;
				}
				break;
			}
			yield return null;
		}
		Destroy(m_NetworkRequest);
		
		// ユーザーインターフェイスの作成
		ShopGlobalInterface.CreateInstance(this);
		// The tab switch below needs ShopGlobalInterface.Shop, so the UI initialization is awaited
		// first.
		yield return StartCoroutine(ShopGlobalInterface.Instance.Initialize(this));
		
		GlobalInterface.UIMenus.SetOneWordHelp(400);

		// アイテムタブに誘導
		UserDataStructures.Transition transition = UserDataManager.GetTransition();
		// The transition flag is a one-shot request: it is cleared after the tab switch, so later
		// visits are not redirected again.
		if(transition.m_bShopItemTab == true){
			ShopGlobalInterface.Shop.SwitchTab((int)ShopUIShop.eTab.ITEM);
			transition.m_bShopItemTab = false;
		}
		
		// 
		m_eState = eState.START;
		
		yield break;
	}
	
	// 
	public override IEnumerator Execute(Hashtable args)
	{
		// Each pass runs the transition checks and one state step, then yields a frame. Polling
		// states such as COIN_MAX_CHECK therefore test their button once per frame.
		while(true){
			// 遷移中
			if(SceneManager.Instance.IsTransitioning() == true){
				// Once any scene change is under way, the coroutine ends and leaves m_eState as it
				// is.
				yield break;
			}
			
			// 遷移チェック
			if(TutorialManager.IsTutorial() == false){
				// Outside a tutorial, the menu's shop button is disabled again on every pass.
				GlobalInterface.UIMenus.SetEnableButton((int)UIMenus.eButton.SHOP, false);
			}
			SceneManager.eScene scene = GetTransitionScene();
			// Menu scene requests are ignored while an in-app purchase component exists, so that
			// flow runs on to COIN_IN_APP_PURCHASE_END. A request for this same scene is also
			// ignored while at TOP, but it is honoured from any other state.
			if(scene != SceneManager.eScene.Invalid && m_InAppPurchase == null){
				if(scene != SceneManager.Instance.CurrentScene || m_eState != eState.TOP){
					// If the dance hall is closed, a notice is shown and waited on instead of
					// leaving. The loop then carries on in the shop.
					if(scene == SceneManager.eScene.DanceHall && GlobalInterface.UIMenus.IsDanceHallClose() == true){
						yield return StartCoroutine(DanceHallClose());
					}
					else{
						// ダンスリーダー以外は飛んで行く
						if(scene != SceneManager.eScene.SelectStage){
							// The menu is slid out for every destination except SelectStage, where
							// it is left as it is.
							GlobalInterface.UIMenus.SetOut(false);
						}
						SceneManager.Instance.RequestTransition(scene);
						yield break;
					}
				}
			}
			
			// システム遷移チェック
			if(GlobalInterface.UICommonTop.IsClickSystemButton() == true && m_eState == eState.TOP){
				// The system button is honoured only in TOP, so it cannot cut into an open dialog,
				// a helper flow or a network call.
				GlobalInterface.UIMenus.SetOut(false);
				SceneManager.Instance.RequestTransition(SceneManager.eScene.System);
				yield break;
			}
			
			//
			switch(m_eState){
			//-------------------------------------------------------------------------------------
			case eState.START:
				// START shows the top-left panel once, then hands over to TOP_START.
				ShopGlobalInterface.CommonTopLeft.SetIn(false);
				m_eState = eState.TOP_START;
				break;
					
			//-------------------------------------------------------------------------------------
			case eState.TOP_START:
				ShopGlobalInterface.CommonTopLeft.SetSubtitle(UICommonTopLeft.eSubtitle.SHOP);
				ShopGlobalInterface.CommonTopLeft.SetBackButtonEnable(false);
				ShopGlobalInterface.Shop.SetIn(false);
				
				// The first-visit dialog blocks here, and TOP is not entered until that dialog is
				// closed or skipped.
				yield return StartCoroutine(FirstDialog(UserDataStructures.Save.eFirst.SHOP));
				
				m_eState = eState.TOP;
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.TOP:
				// Checks run in priority order, and at most one flow starts per frame: the two
				// notice buttons, then extension, then a coin form, then an item form. If nothing
				// was clicked, the state stays TOP.
				if(ShopGlobalInterface.Shop.IsClickAttention1Button() == true){
					m_eState = eState.ATTENTION1_START;
				}
				else if(ShopGlobalInterface.Shop.IsClickAttention2Button() == true){
					m_eState = eState.ATTENTION2_START;
				}
				else if(ShopGlobalInterface.Shop.IsClickExtensionButton() == true){
					m_eState = eState.CHARACTER_BOX_EXTENSION_START;
				}
				else{
					UIShopForm.SelectedInfo shopform = ShopGlobalInterface.Shop.GetSelectedShopForm();
					if(shopform != null){
						m_ShopSelected = shopform;
						m_eState = eState.COIN_MAX_CHECK_START;
					}
					else{
						UIItemForm.SelectedInfo itemform = ShopGlobalInterface.Shop.GetSelectedItemForm();
						if(itemform != null){
							m_ItemSelected = itemform;
							m_eState = eState.ITEM_MAX_CHECK_START;
						}
					}
				}
				break;
			
			//-------------------------------------------------------------------------------------
			case eState.TOP_END:
				break;
			
			//-------------------------------------------------------------------------------------
			case eState.COIN_MAX_CHECK_START:
				// Rejects a coin pack that would push the balance past the cap. For example, with
				// a cap of 100, holding 90 and buying 20 gives 110 > 100, so the OK dialog is
				// shown instead of the purchase. Landing exactly on the cap is allowed.
				if(UserDataManager.GetUser().m_iPirateCoin + m_ShopSelected.m_Coin.m_iNumber <= Constant.PIRATE_COIN_MAX){
					m_eState = eState.COIN_IN_APP_PURCHASE_START;
				}
				else{
					// ダイアログ表示
					GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
					GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(910));
					GlobalInterface.UIDialogConfirm.SetIn();
					
					m_eState = eState.COIN_MAX_CHECK;
				}
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.COIN_MAX_CHECK:
				// Waits for OK, hides the dialog and returns to TOP through COIN_MAX_CHECK_END.
				if(GlobalInterface.UIDialogConfirm.IsClickOKButton() == true){
					GlobalInterface.UIDialogConfirm.SetOut(false);
					m_eState = eState.COIN_MAX_CHECK_END;
				}
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.COIN_MAX_CHECK_END:
				m_eState = eState.TOP;
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.COIN_IN_APP_PURCHASE_START:
				// インアプリ開始
				InAppPurchase.InitializeInfo inapp = new InAppPurchase.InitializeInfo();
				inapp.m_Scene = this;
				inapp.m_Article = m_ShopSelected.m_Coin;
				// The purchase runs as a separate component on this GameObject. It is given this
				// scene and the chosen coin article, and Execute only polls IsEnd.
				m_InAppPurchase = gameObject.AddComponent<InAppPurchase>();
				m_InAppPurchase.Initialize(inapp);
				
				m_eState = eState.COIN_IN_APP_PURCHASE;
				break;
			
			//-------------------------------------------------------------------------------------
			case eState.COIN_IN_APP_PURCHASE:
				if(m_InAppPurchase.IsEnd() == true){
					m_eState = eState.COIN_IN_APP_PURCHASE_END;
				}
				break;
			
			//-------------------------------------------------------------------------------------
			case eState.COIN_IN_APP_PURCHASE_END:
				// Item forms are refreshed after the purchase. The component is then destroyed and
				// the field cleared, which lets menu scene requests through again.
				ShopGlobalInterface.Shop.RenewalItem();
				Destroy(m_InAppPurchase);
				m_InAppPurchase = null;
				
				m_eState = eState.TOP;
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ITEM_MAX_CHECK_START:
				{
					// A shop item ID missing from the parameter table only logs a warning and
					// returns to TOP, with no dialog.
					ParameterStructures.ShopItem shopitem = ParameterManager.Instance.GetShopItem(m_ItemSelected.m_ShopItem.m_iShopItemID);
					if(shopitem == null){
						Debug.LogWarning("shop item id = " + m_ItemSelected.m_ShopItem.m_iShopItemID.ToString() + " not found.");
						m_eState = eState.TOP;
						break;
					}
					
					// 持っているアイテムが最大所持数なら購入できない
					if(ShopGlobalInterface.Shop.IsOver(shopitem) == true){
						// ダイアログ表示
						GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.OK);
						GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(910));
						GlobalInterface.UIDialogConfirm.SetIn();
						
						m_eState = eState.ITEM_MAX_CHECK;
						break;
					}
					
					m_eState = eState.ITEM_CONFIRM_START;
				}
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ITEM_MAX_CHECK:
				if(GlobalInterface.UIDialogConfirm.IsClickOKButton() == true){
					GlobalInterface.UIDialogConfirm.SetOut(false);
					m_eState = eState.ITEM_MAX_CHECK_END;
				}
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ITEM_MAX_CHECK_END:
				m_eState = eState.TOP;
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ITEM_CONFIRM_START:
				{
					// This lookup is not null-checked because the state is reached only from
					// ITEM_MAX_CHECK_START after the same lookup succeeded. The body text is
					// formatted with the article's m_iConsumeItemNumber and the shop item's name.
					ParameterStructures.ShopItem shopitem = ParameterManager.Instance.GetShopItem(m_ItemSelected.m_ShopItem.m_iShopItemID);
					
					// ダイアログ表示
					GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.YES_NO);
					GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(9906), UIManager.GetDialogMessage(993, new object[]{ m_ItemSelected.m_ShopItem.m_iConsumeItemNumber, shopitem.name_msg.GetMessage() }));
					GlobalInterface.UIDialogConfirm.SetIn();
					
					m_eState = eState.ITEM_CONFIRM;
				}
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ITEM_CONFIRM:
				if(GlobalInterface.UIDialogConfirm.IsClickNoButton() == true){
					GlobalInterface.UIDialogConfirm.SetOut(false);
					m_eState = eState.TOP;
				}
				else if(GlobalInterface.UIDialogConfirm.IsClickYesButton() == true){
					GlobalInterface.UIDialogConfirm.SetOut(false);
					// The chosen article is handed to the purchase request through the shop's
					// m_Temp slot. A WARNING_PREV result returns to TOP; other results go on to
					// ITEM_CONFIRM_END and the notice.
					UserDataManager.GetShop().m_Temp.m_ItemArticle = m_ItemSelected.m_ShopItem;
					SetNetworkState(NetworkManager.eAPI.SHOP_ITEM_PURCHASE, eState.TOP, eState.ITEM_CONFIRM_END);
				}
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ITEM_CONFIRM_END:
				m_eState = eState.ITEM_NOTICE_START;
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ITEM_NOTICE_START:
				// 更新
				ShopGlobalInterface.Shop.RenewalItem();
				
				// ダイアログ表示
				GlobalInterface.UIDialogNotice.SetMessage(UIManager.GetDialogMessage(907));
				// The item forms are refreshed before the notice, so the list already reflects the
				// purchase while the notice is shown.
				GlobalInterface.UIDialogNotice.SetIn();
				SoundManager.Instance.PlaySE("se047", false, 1f);
				
				m_eState = eState.ITEM_NOTICE;
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ITEM_NOTICE:
				if(GlobalInterface.UIDialogNotice.IsClickCloseButton() == true){
					GlobalInterface.UIDialogNotice.SetOut(false);
					m_eState = eState.ITEM_NOTICE_END;
				}
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ITEM_NOTICE_END:
				// After a purchase, the stamina-use offer is made only when stamina is below its
				// max and the bought shop item carries a stamina item. Otherwise the flow ends at
				// TOP.
				if(UserDataManager.GetUser().m_iStamina >= UserDataManager.GetUser().m_iStaminaMax){
					m_eState = eState.TOP;
				}
				else{
					ParameterStructures.ShopItem shopitem = ParameterManager.Instance.GetShopItem(m_ItemSelected.m_ShopItem.m_iShopItemID);
					if(shopitem == null || shopitem.GetStaminaItem() == null){
						m_eState = eState.TOP;
					}
					else{
						m_eState = eState.ITEM_USE_CONFIRM_START;
					}
				}
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ITEM_USE_CONFIRM_START:
				{
					// Neither lookup is null-checked, because ITEM_NOTICE_END enters this state
					// only after both were found.
					ParameterStructures.ShopItem shopitem = ParameterManager.Instance.GetShopItem(m_ItemSelected.m_ShopItem.m_iShopItemID);
					ParameterStructures.Item item = shopitem.GetStaminaItem();
					
					// STAMINA_100 gets a fixed message. Other stamina items show their name and
					// the amount that CalcStaminaRecover returns for the user's max stamina.
					if(item.ItemID == Constant.eItemID.STAMINA_100){
						GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(9907), UIManager.GetDialogMessage(917));
					}
					else{
						GlobalInterface.UIDialogConfirm.SetMessage(UIManager.GetDialogMessage(9907), UIManager.GetDialogMessage(913, new object[]{ item.name_msg.GetMessage(), item.CalcStaminaRecover(UserDataManager.GetUser().m_iStaminaMax) }));
					}
				}
				
				// ダイアログ表示
				GlobalInterface.UIDialogConfirm.SetType(UIDialogConfirm.eType.YES_NO);
				GlobalInterface.UIDialogConfirm.SetIn();
				
				m_eState = eState.ITEM_USE_CONFIRM;
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ITEM_USE_CONFIRM:
				// No returns to TOP without touching the item count. Yes lowers the count and
				// starts the recovery request.
				if(GlobalInterface.UIDialogConfirm.IsClickNoButton() == true){
					GlobalInterface.UIDialogConfirm.SetOut(false);
					m_eState = eState.TOP;
				}
				else if(GlobalInterface.UIDialogConfirm.IsClickYesButton() == true){
					GlobalInterface.UIDialogConfirm.SetOut(false);
					
					// アイテム回復
					ParameterStructures.ShopItem shopitem = ParameterManager.Instance.GetShopItem(m_ItemSelected.m_ShopItem.m_iShopItemID);
					ParameterStructures.Item item = shopitem.GetStaminaItem();
					// ここでアイテム減らしておかないと上限チェックやらで失敗してしまう
					UserDataStructures.Item userdataitem = UserDataManager.GetItem(item.ItemID);
					userdataitem.m_iNumber -= 1;
					
					// The stamina item's ID is passed to the SHOP_RECOVERY request through the
					// temp m_lUniqueID field.
					UserDataManager.GetTemp().m_lUniqueID = (int)item.ItemID;
					SetNetworkState(NetworkManager.eAPI.SHOP_RECOVERY, eState.TOP, eState.ITEM_USE_CONFIRM_END);
				}
				break;
			
			//-------------------------------------------------------------------------------------
			case eState.ITEM_USE_CONFIRM_END:
				m_eState = eState.ITEM_USE_NOTICE_START;
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ITEM_USE_NOTICE_START:
				// This notice takes its message directly in SetIn, unlike the purchase notice,
				// which sets it first.
				GlobalInterface.UIDialogNotice.SetIn(UIManager.GetDialogMessage(102));
				m_eState = eState.ITEM_USE_NOTICE;
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ITEM_USE_NOTICE:
				if(GlobalInterface.UIDialogNotice.IsClickCloseButton() == true){
					GlobalInterface.UIDialogNotice.SetOut(false);
					m_eState = eState.ITEM_USE_NOTICE_END;
				}
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ITEM_USE_NOTICE_END:
				m_eState = eState.TOP;
				break;
			
			//-------------------------------------------------------------------------------------
			case eState.ATTENTION1_START:
				// Creating the notice panel is awaited before its close button is polled in
				// ATTENTION1.
				yield return StartCoroutine(ShopGlobalInterface.Instance.CreateGARRIREXCommercialLaw());
				m_eState = eState.ATTENTION1;
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ATTENTION1:
				if(ShopGlobalInterface.GARRIREXCommercialLaw.IsClickCloseButton() == true){
					ShopGlobalInterface.GARRIREXCommercialLaw.SetOut(false);
					m_eState = eState.ATTENTION2_END;
				}
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ATTENTION1_END:
				m_eState = eState.TOP;
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ATTENTION2_START:
				yield return StartCoroutine(ShopGlobalInterface.Instance.CreateGARRIREXSettlementFund());
				m_eState = eState.ATTENTION2;
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ATTENTION2:
				// Closing either notice panel leads back to TOP.
				if(ShopGlobalInterface.GARRIREXSettlementFund.IsClickCloseButton() == true){
					ShopGlobalInterface.GARRIREXSettlementFund.SetOut(false);
					m_eState = eState.ATTENTION1_END;
				}
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.ATTENTION2_END:
				m_eState = eState.TOP;
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.CHARACTER_BOX_EXTENSION_START:
				CharacterBoxExtension.InitializeInfo extension = new CharacterBoxExtension.InitializeInfo();
				extension.m_bShopListAPI = false;
				// m_bShopListAPI is set to false for this use. The component is then polled like
				// the in-app purchase, but it does not block menu scene requests.
				m_CharacterBoxExtension = gameObject.AddComponent<CharacterBoxExtension>();
				m_CharacterBoxExtension.Initialize(extension);
				
				m_eState = eState.CHARACTER_BOX_EXTENSION;
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.CHARACTER_BOX_EXTENSION:
				if(m_CharacterBoxExtension.IsEnd() == true){
					m_eState = eState.CHARACTER_BOX_EXTENSION_END;
				}
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.CHARACTER_BOX_EXTENSION_END:
				// Destroying and nulling the component leaves the scene ready to start another
				// extension from TOP.
				Destroy(m_CharacterBoxExtension);
				m_CharacterBoxExtension = null;
				
				m_eState = eState.TOP;
				break;
				
			//-------------------------------------------------------------------------------------
			case eState.NETWORK:
				// The request is created lazily on the first NETWORK frame from the m_eAPI set by
				// SetNetworkState, then polled on later frames.
				if(m_NetworkRequest == null){
					m_NetworkRequest = NetworkManager.Instance.CreateNetworkRequest(m_eAPI);
				}
				if(m_NetworkRequest.IsEnd() == true){
					NetworkRequest.eResult result = m_NetworkRequest.GetResult();
					// WARNING_PREV goes back to the fallback state, RETURN_TITLE leaves for the
					// title scene, and every other result moves to the success state.
					if(result == NetworkRequest.eResult.WARNING_PREV){
						m_eState = m_ePrevState;
					}
					else{
						if(result == NetworkRequest.eResult.RETURN_TITLE){
							SceneManager.Instance.RequestTransition(SceneManager.eScene.Title);
							yield break;
						}
						m_eState = m_eNextState;
					}
					// Clearing the field lets the next NETWORK entry create a fresh request.
					Destroy(m_NetworkRequest);
					m_NetworkRequest = null;
				}
				break;
			}
			yield return null;
		}
	}
	
	// 次に通信する状態をセットする
	private void SetNetworkState(NetworkManager.eAPI api, eState prev, eState next)
	{
		// Only records where to go. The request itself is created by the NETWORK case on the next
		// pass of Execute.
		m_eAPI = api;
		m_eState = eState.NETWORK;
		m_ePrevState = prev;
		m_eNextState = next;
	}
	
	// 初回ダイアログ
	private IEnumerator FirstDialog(UserDataStructures.Save.eFirst first)
	{
		// Shown once per flag. It returns at once if the flag was already used or a tutorial is
		// running, and it records the flag only after OK, so a tutorial visit does not use it up.
		if(UserDataManager.GetSave().IsFirst(first) == false){
			yield break;
		}
		
		// チュートリアル中は表示しない
		if(TutorialManager.IsTutorial() == true){
			yield break;
		}
		
		int subtitle_id = 0;
		int contents_id = 0;
		// Only SHOP maps to text IDs. Any other flag would create the dialog with both IDs left at
		// 0.
		switch(first){
		case UserDataStructures.Save.eFirst.SHOP:
			subtitle_id = 13;
			contents_id = 113;
			break;
		}
		
		// インスタンス生成
		yield return StartCoroutine(ShopGlobalInterface.Instance.CreateDialogFirst(subtitle_id, contents_id));
		while(true){
			// OK押下チェック
			if(ShopGlobalInterface.DialogFirst.IsClickOKButton() == true){
				// 消去
				ShopGlobalInterface.DialogFirst.SetOut(false);
				break;
			}
			
			yield return null;
		}
		
		// データ更新
		UserDataManager.Instance.SaveFirstDialogData(first);
		
		yield break;
	}

	// ダンスホール閉鎖
	private IEnumerator DanceHallClose()
	{
		// ダイアログ表示
		GlobalInterface.UIDialogNotice.SetMessage(UIManager.GetDialogMessage(125));
		// Blocks the caller until the close button is pressed; it does not change the scene
		// itself.
		GlobalInterface.UIDialogNotice.SetIn();
		
		// 選択されるまでループ
		while(true){
			// 閉じるチェック
			if(GlobalInterface.UIDialogNotice.IsClickCloseButton() == true){
				GlobalInterface.UIDialogNotice.SetOut(false);
				break;
			}
			
			yield return null;
		}
		
		yield break;
	}
	// シーンの後始末
	override public IEnumerator OnDestroyCB()
	{
		// The base teardown is awaited first. Then sound, the shop UI and any helper component
		// left by an unfinished flow are cleaned up.
		yield return StartCoroutine(base.OnDestroyCB());
		
		// サウンドの停止
		SoundManager.Instance.StopAllSE();
		
		// ユーザーインターフェイスの破棄
		ShopGlobalInterface.Instance.UnInitialize();
		
		Destroy(m_InAppPurchase);
		Destroy(m_CharacterBoxExtension);
	}
}
