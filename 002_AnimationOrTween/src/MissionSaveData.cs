/*
 * Saves each mission's state to an encrypted file through SaveData, keyed by its mission ID as
 * text, with one fixed file-name entry as a marker. Load reads the file into a static table, which
 * IsValid reports on and Delete clears. It then copies only PENDING states onto missions that are
 * not already CLEAR. Save and Load both use the cipher key from UserDataManager, so Load only
 * reads a file written with that same key.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

//! ミッションデータクラス
/*!
	ミッションデータの保存/読込
 */
public class MissionSaveData {

	//! Jsonテーブル
	private static JsonDic m_JsonDic = null;

	//! 固定ファイル名
	private static string FILENAME = "MissionSave.dat";
	//! 固定キー名
	private static string FILENAME_KEY = "FileName";

	//! データ保存
	public static bool Save() {
		// ミッション情報取得
		List<UserDataStructures.Mission> dataMissions = UserDataManager.GetMissionList( false );
		
		Dictionary<string, object> save = new Dictionary<string, object>();
		// 固定キーセット
		save.Add( FILENAME_KEY, FILENAME );
		// 書き込みパラメータを作成
		foreach( UserDataStructures.Mission info in dataMissions ) {
			// ミッションIDをKeyとする
			string key = info.m_Mission.MissionID.ToString();
			// 同じキー情報が存在したら削除
			if( save.ContainsKey( key ) == true ) {
				// When a mission ID repeats in the list, the entry that comes later wins.
				save.Remove( key );
			}
			// ミッション状態を保持( 受け取り可/受け取り不可 )
			save.Add( key, (int)info.m_eMissionState );
		}
		// データ保存
		SaveData.Save( GetFilePath(), save, UserDataManager.GetManagement().m_strCipherKey );

		return true;
	}

	//! Save()で保存されたファイルをロードする
	public static bool Load() {
		
		// ファイル存在確認
		if( IsExist( ) == false ) {
			return false;
		}
		
		// ロード
		m_JsonDic = SaveData.Load( GetFilePath(), UserDataManager.GetManagement().m_strCipherKey );
		if( m_JsonDic == null ) {
			return false;
		}
		
		// 固定ファイル名による検査
		if( m_JsonDic.IsExist( FILENAME_KEY ) == true ) {
			// A marker with a different value rejects the file and clears the table. A file with
			// no marker at all is still accepted.
			if( m_JsonDic.GetString( FILENAME_KEY, true ) != FILENAME ) {
				m_JsonDic = null;
				Debug.Log( "filename is invalid." );
				return false;
			}
		}
		
		// キー情報取得
		System.Collections.ICollection keys = m_JsonDic.GetKeys();
		if( keys == null ) {
			return false;
		}

		// ミッション状態書き込み
		List<UserDataStructures.Mission> dataMissions = UserDataManager.GetMissionList( false );
		foreach( string key in keys ) {

			// キー(数値に直す)
			int iId = 0;
			// Non-numeric keys are skipped here, and that includes the file-name marker.
			if( int.TryParse( key, out iId ) == false ) {
				continue;
			}

			// ミッションの状態
			Constant.eMissionState eState = (Constant.eMissionState)(m_JsonDic.GetInt(key));
			// 読み込んだ状態がPENDINGじゃなかったら次へ
			if( eState != Constant.eMissionState.PENDING ) {
				// Only PENDING is restored. Any other saved state leaves the mission as it is.
				continue;
			}

			// ミッションリストから該当ミッションを取得
			UserDataStructures.Mission dataMission = dataMissions.Find( delegate( UserDataStructures.Mission info ){return (info.m_Mission.MissionID == iId);} );
			if( dataMission == null ) {
				continue;
			}

			// 現在の状態がCLEARなら上書きしない
			if( dataMission.m_eMissionState == Constant.eMissionState.CLEAR ) {
				// A mission that is already CLEAR is never set back to PENDING.
				continue;
			}
			
			// ミッション状態を上書き
			dataMission.m_eMissionState = eState;
		}
		
		return true;
	}

	//! ファイル削除
	public static void Delete() {
		// ファイル削除
		SaveData.Delete( GetFilePath() );

		// テーブル削除
		m_JsonDic = null;
	}

	//! ファイル存在確認
	public static bool IsExist() {
		// Checks only that the file exists, not that it decrypts or passes the marker check.
		return File.Exists( GetFilePath() );
	}

	//! 有効確認
	public static bool IsValid() {
		return ( m_JsonDic != null ) ? true : false;
	}

	//! フルパスを取得
	public static string GetFilePath() {
		return SaveData.GetFilePath( FILENAME );
	}
}
