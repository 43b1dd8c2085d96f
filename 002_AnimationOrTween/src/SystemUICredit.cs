/*
 * Shows the credit panel and scrolls its text only while the panel is on screen. Setup
 * instantiates the panel prefab, registers its tweeners, loads the "Credit" CSV into a message and
 * writes it into the label under the "move" node, which it keeps in m_move. Callback_SetIn enables
 * that node's AutoMove component and Callback_SetOut disables it, each before passing on to the
 * base class.
 */
using UnityEngine;
using System.Collections;

//----------------------------------------
// システムCredit用UI.
//----------------------------------------
public class SystemUICredit : UIBase
{
	private GameObject	m_move;
	
	//------------------------------
	//
	//------------------------------
	protected override IEnumerator Setup( object[] args = null )
	{
		GameObject prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_Credit", GlobalInterface.UIRootCenter.transform, false ) );
		SetTweener( prefab.GetComponentsInChildren<UITweener>() );
		
		// Set here and used by both callbacks, so Setup must have run before the panel is set in
		// or out.
		m_move = prefab.transform.FindChild( "BG_Info/window/Staffroll/move" ).gameObject;
		
		ParameterStructures.Message msg = new ParameterStructures.Message();
		ResourceCSV csv = new ResourceCSV();
		csv.Attach( SingletonMonoBehaviour<ResourceManager>.Instance.LoadCSV( "Credit" ) );
		msg.Initialize( csv, 1 );
		
		GameObject	Label_01	= m_move.transform.FindChild("Label_01").gameObject;
		Label_01.GetComponent<UILabel>().text = msg.GetMessage();
		
		//----.
		yield break;
	}
	
	//------------------------------
	//
	//------------------------------
	protected override void Callback_SetIn(bool bSkip = false)
	{
		m_move.GetComponent<AutoMove>().enabled	= true;
		
		base.Callback_SetIn(bSkip);
	}
	
	//------------------------------
	//
	//------------------------------
	protected override void Callback_SetOut(bool bSkip = false)
	{
		m_move.GetComponent<AutoMove>().enabled	= false;
		
		base.Callback_SetOut(bSkip);
	}
}
