/*
 * Steps through tutorial scripts kept as CSV tables. Column 0 of each row, with spaces removed, is
 * split on '|' into tokens. Initialize starts on the normal table. Next moves the active table's
 * row index forward and keeps the earlier row, so that row's TUTORIALFLAG can be logged once and,
 * unless it equals STEP_MAX, sent to the server and saved. Switch changes between the normal and
 * battle tables, each of which keeps its own index in m_aiProgress. CommandList wraps one row and
 * answers queries by exact token match for commands, or by prefix search for values, through the
 * static Analyze_ helpers.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialScriptParser
{
	/// <summary>
	/// NUM counts the real tables, and m_aiProgress has one slot for each of NORMAL and BATTLE.
	/// </summary>
	public enum eTable : int {NORMAL, BATTLE, NUM};

	public class InitializeInfo
	{
		public ResourceCSV m_Table;
		public ResourceCSV m_BattleTable;
	}

	/// <summary>
	/// COMMAND_ names must equal a whole token, as checked by Analyze_Command.
	/// </summary>
	private const string COMMAND_SKIP						= "SKIP";
	private const string COMMAND_SUPPORTDRAWING				= "SUPPORTDRAWING";
	private const string COMMAND_SHOWSUPPORTCHARA			= "SHOWSUPPORTCHARA";
	private const string COMMAND_SHOWUSERREGISTER			= "SHOWUSERREGISTER";
	private const string COMMAND_SHOWSTARTDIALOG			= "SHOWSTARTDIALOG";
	private const string COMMAND_SHOWTEAMFORM				= "SHOWTEAMFORM";
	private const string COMMAND_MESSAGECONTINUE			= "MESSAGECONTINUE";
	private const string COMMAND_BATTLESUSPEND				= "BATTLESUSPEND";
	private const string COMMAND_BATTLESUSPENDEND			= "BATTLESUSPENDEND";
	private const string COMMAND_TUTORIALEND				= "TUTORIALEND";
	/// <summary>
	/// INCLUDE_ prefixes mark value tokens: Analyze_Include strips the prefix and returns the rest,
	/// so "SCREEN_main" gives "main".
	/// </summary>
	private const string INCLUDE_SCREEN						= "SCREEN_";
	private const string INCLUDE_MOTION						= "MOTION_";
	private const string INCLUDE_SUPPORTDRAWING_CSV			= "SUPPORTDRAWING_";
	private const string INCLUDE_MESSAGE					= "MESSAGE_";
	private const string INCLUDE_MESSAGEID					= "MESSAGEID_";
	private const string INCLUDE_ITEMID						= "ITEMID_";
	private const string INCLUDE_ITEMNUM					= "ITEMNUM_";
	private const string INCLUDE_NEXT						= "NEXT_";
	private const string INCLUDE_TUTORIALFLAG				= "TUTORIALFLAG_";
	private const string INCLUDE_TIMING						= "TIMING_";
	private const string INCLUDE_DANCETURN					= "DANCETURN_";

	/// <summary>
	/// One parsed row. m_aSplit holds its tokens, and m_strStep holds the first token, which
	/// SkipFromStep compares as the step name.
	/// </summary>
	public class CommandList
	{
		public string[]	m_aSplit;
		public string	m_strStep;

		public CommandList()
		{
		}

		public SceneManager.eScene GetScene()
		{
			return TutorialScriptParser.Analyze_Scene( m_aSplit );
		}

		/// <summary>
		/// Returns null unless a MESSAGEID_ token holds an integer. For example, tokens
		/// {"1_2","MESSAGEID_15","MESSAGE_up","MESSAGECONTINUE"} give ID 15, type UP and continue
		/// true.
		/// </summary>
		public CommandMessage GetMessage()
		{
			int iMessageID = 0;
			if( !int.TryParse( TutorialScriptParser.Analyze_Include( m_aSplit, INCLUDE_MESSAGEID ), out iMessageID ) )
			{
				return null;
			}

			return new CommandMessage(){
				m_iMessageID = iMessageID,
				m_eMessageType = TutorialScriptParser.Analyze_TutorialsType( m_aSplit ),
				m_bContinue = IsCommand( COMMAND_MESSAGECONTINUE ),
			};
		}

		/// <summary>
		/// Both ITEMID_ and ITEMNUM_ must parse, or the result is null. The ID number is cast
		/// straight to Constant.eItemID.
		/// </summary>
		public CommandItem GetItem()
		{
			int iItemID = 0;
			if( !int.TryParse( TutorialScriptParser.Analyze_Include( m_aSplit, INCLUDE_ITEMID ), out iItemID ) )
			{
				return null;
			}

			int iNumber = 0;
			if( !int.TryParse( TutorialScriptParser.Analyze_Include( m_aSplit, INCLUDE_ITEMNUM ), out iNumber ) )
			{
				return null;
			}

			return new CommandItem(){
				m_eItemID = (Constant.eItemID)iItemID,
				m_iNumber = iNumber,
			};
		}

		/// <summary>
		/// Needs the bare SUPPORTDRAWING token and also a non-empty SUPPORTDRAWING_ name. That name
		/// is loaded as a CSV through ResourceManager and attached to a new ResourceCSV.
		/// </summary>
		public CommandSupportDrawing GetSupportDrawing()
		{
			if( !IsCommand( COMMAND_SUPPORTDRAWING ) )
			{
				return null;
			}
			string strDrawingCSV = TutorialScriptParser.Analyze_Include( m_aSplit, INCLUDE_SUPPORTDRAWING_CSV );
			if( strDrawingCSV == string.Empty )
			{
				return null;
			}

			CommandSupportDrawing supportDrawing = new CommandSupportDrawing();
			supportDrawing.m_DrawingCSV.Attach( SingletonMonoBehaviour<ResourceManager>.Instance.LoadCSV( strDrawingCSV ) );
			return supportDrawing;
		}

		/// <summary>
		/// Loads "StartupTable" whatever tokens the row holds, so it returns an object on every
		/// call.
		/// </summary>
		public CommandGalmetroCardDrawing GetGalmetroCardDrawing()
		{
			CommandGalmetroCardDrawing galmetroCardDrawing = new CommandGalmetroCardDrawing();
			galmetroCardDrawing.m_DrawingCSV.Attach( SingletonMonoBehaviour<ResourceManager>.Instance.LoadCSV( "StartupTable" ) );
			return galmetroCardDrawing;
		}

		/// <summary>
		/// Returns null when no TUTORIALFLAG_ token holds an integer. A row with "TUTORIALFLAG_3"
		/// gives value 3.
		/// </summary>
		public CommandTutorialFlag GetTutorialFlag()
		{
			string strTutorialFlag = TutorialScriptParser.Analyze_Include( m_aSplit, INCLUDE_TUTORIALFLAG );
			if( strTutorialFlag == null )
			{
				return null;
			}

			int iTutorialFlag = 0;
			if( !int.TryParse( strTutorialFlag, out iTutorialFlag ) )
			{
				return null;
			}

			return new CommandTutorialFlag(){
				m_iValue = iTutorialFlag,
			};
		}

		public CommandDanceTurn GetDanceTurn()
		{
			// A missing DANCETURN_ token, or a non-numeric one, yields null. "DANCETURN_2" gives
			// turn 2.
			string strTurn = TutorialScriptParser.Analyze_Include( m_aSplit, INCLUDE_DANCETURN );
			if( strTurn == string.Empty )
			{
				return null;
			}

			int iTurn = 0;
			if( !int.TryParse( strTurn, out iTurn ) )
			{
				return null;
			}

			return new CommandDanceTurn(){
				m_iTurn = iTurn,
			};
		}

		// 判定
		public bool IsCommand( string check )
		{
			// True only if some token equals check exactly. The wrappers below test fixed command
			// names.
			return TutorialScriptParser.Analyze_Command( m_aSplit, check );
		}
		public bool IsCommandSupportShow()
		{
			return IsCommand( COMMAND_SHOWSUPPORTCHARA );
		}
		public bool IsCommandUserRegist()
		{
			return IsCommand( COMMAND_SHOWUSERREGISTER );
		}
		public bool IsCommandStartDialog()
		{
			return IsCommand( COMMAND_SHOWSTARTDIALOG );
		}
		public bool IsCommandTeamForm()
		{
			return IsCommand( COMMAND_SHOWTEAMFORM );
		}
		public bool IsCommandBattleSuspend()
		{
			return IsCommand( COMMAND_BATTLESUSPEND );
		}
		public bool IsCommandBattleSuspendEnd()
		{
			return IsCommand( COMMAND_BATTLESUSPENDEND );
		}
		public bool IsCommandEnd()
		{
			return IsCommand( COMMAND_TUTORIALEND );
		}
		public bool IsCommandSkip()
		{
			return IsCommand( COMMAND_SKIP );
		}

		/// <summary>
		/// Compares the text after the first NEXT_ token. With no such token that text is empty, so
		/// none of the named checks below match.
		/// </summary>
		public bool IsNext( string check )
		{
			return (check == TutorialScriptParser.Analyze_Include( m_aSplit, INCLUDE_NEXT ));
		}
		public bool IsNextPushStartButton()
		{
			return IsNext( "pushstartbutton" );
		}
		public bool IsNextPreludeEnd()
		{
			return IsNext( "preludeend" );
		}
		public bool IsNextMessagesEnd()
		{
			return IsNext( "messagesend" );
		}
		public bool IsNextFinishResult()
		{
			return IsNext( "finishresult" );
		}
		public bool IsNextDrawGalmetroCard()
		{
			return IsNext( "drawvivrecard" );
		}
		public bool IsNextFinishGalmetroCard()
		{
			return IsNext( "finishvivrecard" );
		}

		/// <summary>
		/// Works like IsNext but on the TIMING_ token, so a row with "TIMING_attackstart" makes
		/// only IsTimingAttackStart true.
		/// </summary>
		public bool IsTiming( string check )
		{
			return (check == TutorialScriptParser.Analyze_Include( m_aSplit, INCLUDE_TIMING ));
		}
		public bool IsTimingPrelude()
		{
			return IsTiming( "prelude" );
		}
		public bool IsTimingRivalDanceStart()
		{
			return IsTiming( "rivaldancestart" );
		}
		public bool IsTimingPlayerDanceStart()
		{
			return IsTiming( "playerdancestart" );
		}
		public bool IsTimingPlayerDanceEnd()
		{
			return IsTiming( "playerdanceend" );
		}
		public bool IsTimingPlayerDanceTurn()
		{
			return IsTiming( "playerdanceturn" );
		}
		public bool IsTimingAttackStart()
		{
			return IsTiming( "attackstart" );
		}
		public bool IsTimingAttackEnd()
		{
			return IsTiming( "attackend" );
		}
		public bool IsTimingSpecialSkillGaugeMax()
		{
			return IsTiming( "specialskillgaugemax" );
		}
		public bool IsTimingEndingDanceEnd()
		{
			return IsTiming( "endingdanceend" );
		}

		public bool IsMotion( string check )
		{
			// Matches against GetMotion, which gives an empty string when the row has no MOTION_
			// token.
			return (check == GetMotion());
		}
		public bool IsMotionIdle()
		{
			return IsMotion( "idle" );
		}

		// 取得
		public string GetMotion()
		{
			return TutorialScriptParser.Analyze_Include( m_aSplit, INCLUDE_MOTION );
		}
	}

	public class CommandMessage
	{
		/// <summary>
		/// DOWN is the default, the same fallback that Analyze_TutorialsType uses.
		/// </summary>
		public UITutorials.eMessageType m_eMessageType = UITutorials.eMessageType.DOWN;
		public int m_iMessageID;
		public bool m_bContinue;

		/// <summary>
		/// Builds a new Message on each call and looks m_iMessageID up in
		/// TutorialManager.TutorialMessage.
		/// </summary>
		public string GetMessage()
		{
			ParameterStructures.Message message = new ParameterStructures.Message();
			message.Initialize( TutorialManager.TutorialMessage, m_iMessageID );
			return message.GetMessage();
		}
	}
	public class CommandItem
	{
		public Constant.eItemID m_eItemID;
		public int m_iNumber;
	}
	public class CommandSupportDrawing
	{
		public ResourceCSV m_DrawingCSV = new ResourceCSV();
	}
	public class CommandGalmetroCardDrawing
	{
		public ResourceCSV m_DrawingCSV = new ResourceCSV();
	}
	public class CommandTutorialFlag
	{
		public int m_iValue;
	}
	public class CommandDanceTurn
	{
		public int m_iTurn;
	}

	/// <summary>
	/// Flags already recorded. Next searches this list so that each flag value is logged and sent
	/// at most once.
	/// </summary>
	public class Log
	{
		public int m_iTutorialFlag;			//!< 	フラグ.
		public System.DateTime m_dtRegist;	//!<	時間.
	}

	/// <summary>
	/// A flag equal to STEP_MAX is still logged in Next, but no network request or save is made for
	/// it.
	/// </summary>
	public static int STEP_MAX = 10;
	public static int BATTLE_FLAG = 5;
	public static string RESULT_STEP = "6_1";

	protected InitializeInfo		m_Initialize;
	protected CommandList			m_CommandList;
	protected CommandList			m_PrevCommandList;
	protected ResourceCSV			m_ActiveTable;
	protected eTable				m_eActiveTable;

	/// <summary>
	/// One row index per table, starting at 0. Switching to battle and back resumes each table
	/// where it stopped.
	/// </summary>
	protected int[]					m_aiProgress = new int[2];
	protected List<Log>				m_aLogList = new List<Log>();

	public CommandList GetCommandList()
	{
		Debug.Log( "Step = " + m_CommandList.m_strStep );
		return m_CommandList;
	}

	public List<Log> GetLogList()
	{
		return m_aLogList;
	}

	public void AddLog( int flag, System.DateTime time )
	{
		Log addLog = new Log();
		addLog.m_iTutorialFlag = flag;
		addLog.m_dtRegist = UserDataManager.GetEtc().GetTime();

		m_aLogList.Add( addLog );
	}

	/// <summary>
	/// Must run before Next, Switch or the skip methods, because it sets m_ActiveTable, which
	/// CreateCommandList reads. It returns true in every case.
	/// </summary>
	public bool Initialize( InitializeInfo initialize )
	{
		m_Initialize = initialize;
		m_ActiveTable = initialize.m_Table;

		m_eActiveTable = eTable.NORMAL;
		m_CommandList = CreateCommandList( m_aiProgress[ (int)m_eActiveTable ] );
		return true;
	}
	/// <summary>
	/// The flag handled comes from m_PrevCommandList, the row that was current before the present
	/// one, so a row's TUTORIALFLAG is recorded on the second Next after it became current. With
	/// request false, as the skip loops pass, nothing is logged, sent or saved.
	/// </summary>
	public void Next( bool request = true )
	{
		if( m_PrevCommandList != null && request )
		{
			CommandTutorialFlag commandFlag = m_PrevCommandList.GetTutorialFlag();
			// The FindIndex check skips flags already in m_aLogList, so repeating a row does not
			// register its flag twice.
			if( commandFlag != null &&
				m_aLogList.FindIndex( (Log log) => { return log.m_iTutorialFlag == commandFlag.m_iValue; } ) < 0 )
			{
				AddLog( commandFlag.m_iValue, UserDataManager.GetEtc().GetTime() );
				if( commandFlag.m_iValue != STEP_MAX )
				{
					NetworkElement_tutorial_regist element =
						SingletonMonoBehaviour<NetworkManager>.Instance.gameObject.AddComponent<NetworkElement_tutorial_regist>();
					SingletonMonoBehaviour<NetworkManager>.Instance.Request( element, null );
					TutorialSaveData.Save();
				}
				Debug.Log( "flag = " +  commandFlag.m_iValue.ToString() );
			}
		}

		// 続けてデータを取得する.
		m_aiProgress[ (int)m_eActiveTable ] = Mathf.Min( m_aiProgress[ (int)m_eActiveTable ] + 1, m_ActiveTable.GetRowNumber() - 1 );
		// The index above is clamped to the last row. With 20 rows, index 19 stays 19, so further
		// Next calls rebuild the final row again.
		m_PrevCommandList = m_CommandList;
		m_CommandList = CreateCommandList( m_aiProgress[ (int)m_eActiveTable ] );

	}
	public SceneManager.eScene SkipFromStep( string step )
	{
		// Invalid is returned only if no row examined has a known SCREEN_ value.
		SceneManager.eScene scene = SceneManager.eScene.Invalid;

		// Only the stored index resets. The first pass still examines the row already current, and
		// then Next(false) walks rows 1, 2, and so on.
		m_aiProgress[ (int)m_eActiveTable ] = 0;

		while( true )
		{
			// Keeps the last known scene seen. A row without a SCREEN_ token, or with an unknown
			// one, keeps the earlier value.
			scene = (m_CommandList.GetScene() != SceneManager.eScene.Invalid) ? m_CommandList.GetScene() : scene;

			if( m_CommandList.m_strStep == step )
			{
				break;
			}
			Next( false );
			
			// The loop also stops on a TUTORIALEND row, though that row's own scene is not read.
			if( m_CommandList.IsCommandEnd() )
			{
				break;
			}
		}

		return scene;
	}

	public SceneManager.eScene SkipFromFlag( int flag )
	{
		SceneManager.eScene scene = m_CommandList.GetScene();
		// A flag of 0 or less leaves the position unchanged and returns the current row's scene.
		if (flag <= 0)
		{
			return scene;
		}

		m_aiProgress[ (int)m_eActiveTable ] = 0;

		while( true )
		{
			scene = (m_CommandList.GetScene() != SceneManager.eScene.Invalid) ? m_CommandList.GetScene() : scene;

			CommandTutorialFlag commandFlag = m_CommandList.GetTutorialFlag();
			// Stops at the first row whose flag is at least the target. For target 3 over rows
			// flagged 1, 2 and 4, it stops on the row flagged 4.
			if( commandFlag != null && commandFlag.m_iValue >= flag )
			{
				break;
			}
			Next( false );
			
			if( m_CommandList.IsCommandEnd() )
			{
				break;
			}
		}

		return scene;
	}

	// バトル用テーブル切り替え.
	public void Switch( eTable table )
	{
		// Rebuilds the current row from the chosen table's own saved index. Values other than
		// NORMAL and BATTLE leave m_ActiveTable as it was but still change m_eActiveTable.
		switch( table )
		{
		case eTable.NORMAL:
			m_ActiveTable = m_Initialize.m_Table;
			break;
		case eTable.BATTLE:
			m_ActiveTable = m_Initialize.m_BattleTable;
			break;
		default:
			// 今のところ何もしない.
			break;
		}
		m_eActiveTable = table;
		m_CommandList = CreateCommandList( m_aiProgress[ (int)m_eActiveTable ] );
	}

	// 内部関数.
	protected CommandList CreateCommandList( int index )
	{
		CommandList commandLis = new CommandList();

		// Reads column 0 of the given row. For example, "1_1 | SCREEN_tutorial | TIMING_prelude"
		// becomes {"1_1","SCREEN_tutorial","TIMING_prelude"} with step "1_1".
		string line = m_ActiveTable.GetString( 0, index );
		line = line.Replace( " ", string.Empty );
		commandLis.m_aSplit = line.Split( "|"[0] );

		if( commandLis.m_aSplit.Length > 0 )
		{
			commandLis.m_strStep = commandLis.m_aSplit[ 0 ];
		}

		return commandLis;
	}

	public static bool Analyze_Command( string[] split, string command )
	{
		foreach( string s in split )
		{
			if( s == command )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The first token containing the prefix anywhere wins, and every occurrence of the prefix is
	/// removed from it. With no such token the result is an empty string, never null.
	/// </summary>
	public static string Analyze_Include( string[] split, string include )
	{
		foreach( string s in split )
		{
			if( s.IndexOf( include ) >= 0 )
			{
				return s.Replace( include, string.Empty );
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// "up" gives UP. "down", a missing token or any other text gives DOWN.
	/// </summary>
	public static UITutorials.eMessageType Analyze_TutorialsType( string[] split )
	{
		UITutorials.eMessageType result = UITutorials.eMessageType.DOWN;
		string tutorialsType = Analyze_Include( split, INCLUDE_MESSAGE );
		if( tutorialsType == string.Empty )
		{
			return result;
		}

		switch( tutorialsType )
		{
		case "up":
			result = UITutorials.eMessageType.UP;
			break;
		case "down":
			result = UITutorials.eMessageType.DOWN;
			break;
		}

		return result;
	}

	/// <summary>
	/// Maps screen names to scenes, for example "main" to SelectStage. A missing or unknown name
	/// gives Invalid.
	/// </summary>
	public static SceneManager.eScene Analyze_Scene( string[] split )
	{
		SceneManager.eScene result = SceneManager.eScene.Invalid;
		string screen = Analyze_Include( split, INCLUDE_SCREEN );
		if( screen == string.Empty )
		{
			return result;
		}

		switch( screen )
		{
		case "tutorial":
			result = SceneManager.eScene.Tutorial;
			break;
		case "main":
			result = SceneManager.eScene.SelectStage;
			break;
		case "result":
			result = SceneManager.eScene.BattleResult;
			break;
		case "chara":
			result = SceneManager.eScene.Character;
			break;
		case "galmetro":
			result = SceneManager.eScene.GalmetroCard;
			break;
		}

		return result;
	}
}
