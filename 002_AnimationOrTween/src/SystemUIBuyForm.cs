/*
 * Builds one row of the purchase history. SetupImmediately takes a row type, a parent transform
 * and a history entry, instantiates that type's row prefab under the parent, and writes the
 * entry's date, item name, quantity and price into its labels.
 */
using UnityEngine;

/// <summary>
/// システム
/// </summary>
public class SystemUIBuyForm : UIFormBase
{
	public enum eType
	{
		/// <summary>
		/// eType indexes prefab_fild, so every value below NUM needs a matching path.
		/// </summary>
		TYPE_01 = 0,
		NUM,
	}
	
	public GameObject m_Buy_form;

	

	/// <summary>
	/// 最初の表示状態（有効状態）
	/// </summary>
	protected override bool IsDefaultVisible(){ return true; }

	/// <summary>
	/// Setup.
	/// </summary>
	protected override void SetupImmediately( params object[] args  )
	{

			// Exactly three arguments are required; otherwise failure is reported through
			// SetupResult(false) and nothing is built. A wrong argument type makes the casts below
			// throw.
			if( args == null || args.Length != 3){
			SetupResult( false ); return; }
				
		
		SystemUIBuyForm.eType type					= (SystemUIBuyForm.eType)args[ 0 ];
		Transform			  parent 				= (Transform)args[ 1 ];
		UserDataStructures.Purchase.History history	= (UserDataStructures.Purchase.History)args[ 2 ];
		
		string[] prefab_fild = {	"Prefabs/Units/Buy_form_01",
									};
		
		GameObject win = Add( Utility.CreateGameObject(prefab_fild[(int)type],parent,false) );
		m_Buy_form = win;


		GameObject Label_date_value = m_Buy_form.transform.FindChild( "Label_date_value" ).gameObject;
		Label_date_value.GetComponent<UILabel>().text = history.get_date.ToString("yyyy/MM/dd");
		
		GameObject Label_coin_01 = m_Buy_form.transform.FindChild( "Label_coin_01" ).gameObject;
		ParameterStructures.Item item = new ParameterStructures.Item();
		// item_id is cast to Constant.eItemID to look up the item's display name.
		item.InitializeFromItemID( (Constant.eItemID)history.item_id );
		Label_coin_01.GetComponent<UILabel>().text = item.name_msg.GetMessage();
	
		GameObject Label_coin_value = m_Buy_form.transform.FindChild( "Label_coin_value" ).gameObject;
		// Quantity and price are shown as plain ToString output.
		Label_coin_value.GetComponent<UILabel>().text = history.get_num.ToString();
		
		GameObject Label_price_value = m_Buy_form.transform.FindChild( "Label_price_value" ).gameObject;
		Label_price_value.GetComponent<UILabel>().text = history.purchase_price.ToString();

		
		
		
		// Activates the row after all labels are filled.
		NGUITools.SetActive( m_Buy_form, true );
		
	}
	

}
