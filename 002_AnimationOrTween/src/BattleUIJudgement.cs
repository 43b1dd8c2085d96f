/*
 * Shows a win or lose result, timed against a sound. SetIn picks the result's animation, turns its
 * clip length minus half a second into an offset in milliseconds, and stores the sound. Run polls
 * the sound's playback time, and once the remaining sound is no longer than that offset, it hides
 * the other result and shows the panel, playing se038 for a win. Clearing the offset afterwards
 * makes the reveal happen only once for each SetIn call.
 */
#region
using System.Collections;
using UnityEngine;
#endregion

public class BattleUIJudgement : UIBase
{
    //! タイプ
    public enum eType
    {
        WIN	= 0,
        LOSE,
    }

    private GameObject		m_win	    = null;
    private GameObject		m_lose	    = null;

    private eType           m_eType     = eType.WIN;
    private long            m_lOffsetTime   = 0;
    private SoundElement	m_SoundElement	= new SoundElement();
    
    //! 初期化
    protected override IEnumerator Setup( object[] args = null )
    {
        GameObject prefab = Add( Utility.CreateGameObject( "Prefabs/GUI/Panel_Judgement", GlobalInterface.UIRootCenter.transform ) );
        m_win   = prefab.transform.FindChild( "win" ).gameObject;
        m_lose  = prefab.transform.FindChild( "lose" ).gameObject;

        yield break;
    }

    //! 動作
    protected override void Run()
    {
        // A zero offset means no reveal is pending. A clip of 0.5 seconds or shorter also gives an
        // offset of 0 or less, so nothing is ever shown.
        if (m_lOffsetTime <= 0) return;
        
        long time = m_SoundElement.playback.GetTime();

        // For example, with a 3.0 s sound (3000 ms) and a 2.0 s clip (offset 1500), the reveal
        // happens once playback reaches 1500 ms. The clip then ends 500 ms after the sound does.
        if (time >= 0 && time + m_lOffsetTime >= (long)(m_SoundElement.length * 1000))
        {
            switch (m_eType)
            {
                case eType.WIN:
                    NGUITools.SetActive(m_lose, false);
                    SetVisible(true);
                    SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se038", false);
                    break;
                case eType.LOSE:
                    NGUITools.SetActive(m_win, false);
                    SetVisible(true);
                    break;
            }
            m_lOffsetTime = 0;
        }
    }

    //! 設置
    public void SetIn(eType type, SoundElement sound)
    {
        Animation	pAnimation = null;
        switch( type )
        {
        case eType.WIN:
            pAnimation   = m_win.GetComponent<Animation>();
            break;
        case eType.LOSE:
            pAnimation   = m_lose.GetComponent<Animation>();
            break;
        // An unknown type returns early and leaves the previous offset, sound and type unchanged.
        default:
            return;
        }
        
        //ムービーのオフセットタイムを取る
        m_lOffsetTime = (long)((pAnimation.clip.length - 0.5f)  * 1000);
        m_SoundElement = sound;
        
        m_eType = type;
    }
}
