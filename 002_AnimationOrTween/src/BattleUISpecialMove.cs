/*
 * Shows a special-move banner with the skill's name and effect text, marked as the player's or the
 * enemy's attack. SetIn fills the labels, replays the SPM animation, switches on the matching side
 * marker and makes the panel visible. Run then hides the panel once that animation stops playing.
 */
#region
using System.Collections;
using UnityEngine;
#endregion

public class BattleUISpecialMove : UIBase
{
    //! タイプ
    public enum eType
    {
        ENEMY = 0,
        PLAYER,
    }

    GameObject		m_SPM;
    GameObject		m_Label_01_SPM_name;
    GameObject		m_Label_02_effect;
	GameObject		m_playerAttack;
	GameObject		m_rivalAttack;


    //! 初期化
    protected override IEnumerator Setup( object[] args = null )
    {
        GameObject prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_SpecialMove", GlobalInterface.UIRootCenter.transform ) );
        m_SPM				= prefab.transform.FindChild( "SPM" ).gameObject;
        m_Label_01_SPM_name	= m_SPM.transform.FindChild( "Label_SPM/Label_01_SPM_name" ).gameObject;
        m_Label_02_effect	= m_SPM.transform.FindChild( "Label_SPM/Label_02_effect" ).gameObject;
		m_playerAttack		= m_SPM.transform.FindChild( "playerAttack" ).gameObject;
		m_rivalAttack		= m_SPM.transform.FindChild( "rivalAttack" ).gameObject;
		
        yield break;
    }

    //! 動作
    protected override void Run()
    {
        // While hidden, the panel does not poll the animation at all.
        if (IsVisible() == false) return;

        if (Utility.IsPlayAnimation(m_SPM) == false)
        {
            SetVisible(false);
        }
    }

    //! 設置
    public void SetIn(eType type, ParameterStructures.SpecialSkill specialskill)
    {
        // A null skill leaves the banner exactly as it was, without replaying it or showing it.
        if (specialskill == null) return;
        
        UILabel label_Name = m_Label_01_SPM_name.GetComponent<UILabel>();
        UILabel label_Detail = m_Label_02_effect.GetComponent<UILabel>();

        label_Name.text = specialskill.name_msg.GetMessage();
        label_Detail.text = specialskill.detail_msg.GetMessage();

        Utility.ReplayAnimation(m_SPM);

		// Exactly one of the two attack markers is active for each of the two types.
		switch (type)
		{
		case eType.PLAYER: 
			NGUITools.SetActive(m_playerAttack, true);
			NGUITools.SetActive(m_rivalAttack, false);
			break;
			
		case eType.ENEMY: 
			NGUITools.SetActive(m_playerAttack, false);
			NGUITools.SetActive(m_rivalAttack, true);
			break;
		}

        SetVisible(true);
    }
}
