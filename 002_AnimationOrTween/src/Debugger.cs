/*
 * Keeps one persistent component that holds debug switches for battle and for the card judge, read
 * and written through static methods. Awake makes the first Debugger the shared instance and keeps
 * it across scene loads. Any later copy destroys its own GameObject. Every static accessor checks
 * IsInstance first. Without an instance, setters do nothing and getters return false or NONE.
 */
using UnityEngine;

public class Debugger : MonoBehaviour 
{
	/// <summary>
	/// Serializable so that these fields show in the Unity inspector on the component and can be
	/// toggled there. Each one starts off or NONE.
	/// </summary>
	[System.Serializable]
	public class Battle
	{
		public bool						m_Player_Invincible = false;
		public bool						m_Enemy_Invincible = false;
		public bool						m_Player_Gauge_Max = false;
		public bool						m_Enemy_Gauge_Max = false;
		public bool						m_Support_Skill_Gauge_Max = false;
		public Constant.eResult			m_Result = Constant.eResult.NONE;
		public LevelManager.eJudge      m_Battle_Judge = LevelManager.eJudge.NONE;
	};

	[System.Serializable]
	public class Galmetro
	{	
		public Constant.eGalmetroCardJudge m_Galmetro_Judge = Constant.eGalmetroCardJudge.NONE;
	};

	public Battle					m_Battle = new Battle();
	public Galmetro					m_Galmetro = new Galmetro();

	/// <summary>
	/// Assigned only in Awake. It stays null until a Debugger has woken, and IsInstance reports
	/// exactly that.
	/// </summary>
	private static Debugger instance_ = null;
	public static bool IsInstance
	{
		get
		{
			return instance_ != null;
		}
	}
	public static Debugger Instance
	{
		get
		{
			return instance_;
		}
	}

	//************************************************************
	// 関数
	//************************************************************
	private void Awake()
	{
		// The first Debugger to wake becomes the shared one. DontDestroyOnLoad keeps it through
		// scene changes, so the flags set earlier are still readable in later scenes.
		if ( instance_ == null )
		{
			instance_ = this;
			DontDestroyOnLoad ( this );
		}
		// シーン再読み込み時にも生き残ってるので削除する.
		else
		{
			// The whole GameObject goes, not only this component, so a second Debugger in a
			// reloaded scene leaves the first one's values in place.
			Destroy ( this.gameObject );
		}
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Each setter writes one field of the shared instance's Battle block. With no instance it
	/// returns silently, so callers need no null check of their own.
	/// </summary>
	public static void SetBattlePlayerInvincible( bool b )
	{
		if( IsInstance == false ){ return;}
		Instance.m_Battle.m_Player_Invincible = b;
	}
	public static void SetBattleEnemyInvincible( bool b )
	{
		if( IsInstance == false ){ return;}
		Instance.m_Battle.m_Enemy_Invincible = b;
	}
	public static void SetBattlePlayerGaugeMax( bool b )
	{
		if( IsInstance == false ){ return;}
		Instance.m_Battle.m_Player_Gauge_Max = b;
	}
	public static void SetBattleEnemyGaugeMax( bool b )
	{
		if( IsInstance == false ){ return;}
		Instance.m_Battle.m_Enemy_Gauge_Max = b;
	}
	public static void SetBattleSupportSkillGaugeMax( bool b )
	{
		if( IsInstance == false ){ return;}
		Instance.m_Battle.m_Support_Skill_Gauge_Max = b;
	}
	public static void SetBattleResult( Constant.eResult eResult )
	{
		if( IsInstance == false ){ return;}
		Instance.m_Battle.m_Result = eResult;
	}
	public static void SetBattleJudge( LevelManager.eJudge eJudge )
	{
		if( IsInstance == false ){ return;}
		Instance.m_Battle.m_Battle_Judge = eJudge;
	}
	/// <summary>
	/// Same pattern as the battle setters, but it writes the Galmetro block.
	/// </summary>
	public static void SetGalmetroJudge( Constant.eGalmetroCardJudge eJudge )
	{
		if ( IsInstance == false ){ return;}
		Instance.m_Galmetro.m_Galmetro_Judge = eJudge;
	}
	
	
	/// <summary>
	/// Getters fall back to false, or to NONE for the enum values, when no Debugger exists, so
	/// every debug option reads as off.
	/// </summary>
	public static bool IsBattlePlayerInvincible()
	{
		if( IsInstance == false ){ return false;}
		return Instance.m_Battle.m_Player_Invincible;
	}
	public static bool IsBattleEnemyInvincible()
	{
		if( IsInstance == false ){ return false;}
		return Instance.m_Battle.m_Enemy_Invincible;
	}
	public static bool IsBattlePlayerGaugeMax()
	{
		if( IsInstance == false ){ return false;}
		return Instance.m_Battle.m_Player_Gauge_Max;
	}
	public static bool IsBattleEnemyGaugeMax()
	{
		if( IsInstance == false ){ return false;}
		return Instance.m_Battle.m_Enemy_Gauge_Max;
	}
	public static bool IsBattleSupportSkillGaugeMax()
	{
		if( IsInstance == false ){ return false;}
		return Instance.m_Battle.m_Support_Skill_Gauge_Max;
	}
	public static Constant.eResult GetBattleResult()
	{
		if( IsInstance == false ){ return Constant.eResult.NONE;}
		return Instance.m_Battle.m_Result;
	}
	public static LevelManager.eJudge GetBattleJudge()
	{
		if( IsInstance == false ){ return LevelManager.eJudge.NONE;}
		return Instance.m_Battle.m_Battle_Judge;
	}
	public static Constant.eGalmetroCardJudge GetGalmetroJudge()
	{
		if ( IsInstance == false ){ return Constant.eGalmetroCardJudge.NONE;}
		return Instance.m_Galmetro.m_Galmetro_Judge;
	}
}
