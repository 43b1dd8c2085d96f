/*
 * Saves and restores tutorial progress. Save flattens user info, the tutorial log, the drawn
 * characters and the battle result into a dictionary with named, indexed keys and writes it
 * encrypted through SaveData. Load decrypts the same file and writes the values back into
 * UserDataManager and TutorialManager. Both return false outside the tutorial. The decoded
 * dictionary stays in m_JsonDic after a successful Load, which is what IsValid reports, and Delete
 * removes both the file and that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

/// <summary>
/// チュートリアルセーブデータ.
/// </summary>
public class TutorialSaveData
{
    /// <summary>
    /// Holds the decoded save after a successful Load. It is null before loading, after a failed
    /// name check and after Delete.
    /// </summary>
    private static JsonDic m_JsonDic = null;

    /// <summary>
    /// Written into the save under FILENAME_KEY and compared on Load, so a file with a different
    /// stored name is rejected.
    /// </summary>
    private static string FILENAME = "TutorialSave.dat";
    private static string FILENAME_KEY = "FileName";

    /// <summary>
    /// セーブ.
    /// </summary>
    /// <returns>「true」で成功.</returns>
    public static bool Save()
    {
        if (!TutorialManager.IsTutorial()) {
            return false;
        }

        // Each key names the field it holds, with an [i] suffix for list entries, so Load can walk
        // each list by counting up until a key is missing. Each index makes the keys unique, which
        // Dictionary.Add requires.
        Dictionary<string, System.Object> dicSaveData = new Dictionary<string, System.Object>();

		// ファイル名.
        dicSaveData.Add(FILENAME_KEY, FILENAME);

		{
			// ユーザー情報.
			UserDataStructures.User user = UserDataManager.GetUser();
			dicSaveData.Add("UserDataStructures.User.m_strName", user.m_strName);
			dicSaveData.Add("UserDataStructures.User.m_iBerry", user.m_iBerry);
			dicSaveData.Add("UserDataStructures.User.m_iPirateCoin", user.m_iPirateCoin);
			dicSaveData.Add("UserDataStructures.User.m_iRank", user.GetRank());
		}

		{
			// ログ.
			List<TutorialScriptParser.Log> aLog = TutorialManager.ScriptParser.GetLogList();
			for (int i = 0; i < aLog.Count; i++) {
				// Dates are stored as text through ToString and parsed back with DateTime.TryParse
				// on Load.
				dicSaveData.Add("TutorialScriptParser.Log.m_aiTutorialFlag[" + i.ToString() + "]", aLog[i].m_iTutorialFlag);
				dicSaveData.Add("TutorialScriptParser.Log.m_adtRegist[" + i.ToString() + "]", aLog[i].m_dtRegist.ToString());
			}
		}

		{
			// 選択キャラ.
			List<TutorialManager.DrawingCharacter> aParam = TutorialManager.DrawingCharacterList;
			for (int i = 0; i < aParam.Count; i++) {
				// Entries are saved in list order, so the flag and the character ID at the same
				// index belong to one drawn character.
				dicSaveData.Add("TutorialManager.DrawingCharacter.m_aiTutorialFlag[" + i.ToString() + "]", aParam[i].m_iTutorialFlag);
				dicSaveData.Add("TutorialManager.DrawingCharacter.m_aiCharacterID[" + i.ToString() + "]", aParam[i].m_Character.m_Character.charaID);
			}
		}

		{
			// バトル結果.
			UserDataStructures.BattleResult val = UserDataManager.GetBattleResult();
			dicSaveData.Add("UserDataStructures.BattleResult.m_eResult", (int)val.m_eResult);
			dicSaveData.Add("UserDataStructures.BattleResult.m_iCombo", val.m_iCombo);
			dicSaveData.Add("UserDataStructures.BattleResult.m_lScore", val.m_lScore);

			int iTotalButtonCount = 0;
			int iValidButtonCount = 0;
			// Only the total and valid button counts are saved, not a count for each judge.
			val.GetButtonCount(out iTotalButtonCount, out iValidButtonCount);
			dicSaveData.Add("UserDataStructures.BattleResult.m_iTotalButtonCount", iTotalButtonCount);
			dicSaveData.Add("UserDataStructures.BattleResult.m_iValidButtonCount", iValidButtonCount);
		}

        // The data is encrypted with the management cipher key, which Load must also use to read
        // it back.
        SaveData.Save(GetFilePath(), dicSaveData, UserDataManager.GetManagement().m_strCipherKey);

        return true;
	}

    /// <summary>
    /// ロード.
    /// </summary>
    /// <returns>「true」で成功.</returns>
    public static bool Load()
    {
        if (!IsExist()) {
            return false;
        }

        if (!TutorialManager.IsTutorial()) {
            return false;
        }

        m_JsonDic = SaveData.Load(GetFilePath(), UserDataManager.GetManagement().m_strCipherKey); //!< セーブデータの復号化.
        if (m_JsonDic == null) {
            return false;
        }

		// ファイル名.
        if (m_JsonDic.IsExist(FILENAME_KEY) && m_JsonDic.GetString(FILENAME_KEY, true) != FILENAME) {
            m_JsonDic = null;
            UnityEngine.Debug.Log("filename is invalid.");
            return false;
        }

		// ユーザー情報.
		{
			UserDataStructures.User user = UserDataManager.GetUser();
			user.m_strName = m_JsonDic.GetString("UserDataStructures.User.m_strName", true);
			user.m_iBerry = m_JsonDic.GetInt("UserDataStructures.User.m_iBerry");
			user.m_iPirateCoin = m_JsonDic.GetInt("UserDataStructures.User.m_iPirateCoin");
			// Rank is restored through SetRankDirect, the counterpart of GetRank on save.
			user.SetRankDirect(m_JsonDic.GetInt("UserDataStructures.User.m_iRank"));
		}

		{
			// チュートリアル.
			UserDataStructures.Tutorial val = UserDataManager.GetTutorial();

			{
				int i = 0;
				while (true) {
					string strKey = "TutorialScriptParser.Log.m_aiTutorialFlag[" + i.ToString() + "]";
					int iFlag = m_JsonDic.IsExist(strKey) ? m_JsonDic.GetInt(strKey) : -1;
					// A missing key reads as -1, which ends the loop; a stored negative flag would end
					// it too.
					if (iFlag < 0) {
						break;
					}
					DateTime dt;
					// If the date text does not parse, TryParse leaves dt as DateTime.MinValue,
					// and the entry is still added.
					DateTime.TryParse(m_JsonDic.GetString("TutorialScriptParser.Log.m_adtRegist[" + i.ToString() + "]", true), out dt);

					TutorialManager.ScriptParser.AddLog(iFlag, dt);

					++i;
				}

				// ログをステップリストにコピー.
				List<TutorialScriptParser.Log> aLog = TutorialManager.ScriptParser.GetLogList();
				// Every logged flag marks its step as cleared, adding a new step when none has
				// that number.
				foreach (var log in aLog) {
					UserDataStructures.Tutorial.Step step = val.m_aStepList.Find(find => find.m_iStep == log.m_iTutorialFlag);
					if (step != null) {
						step.m_bClear = true;
					} else {
						step = new UserDataStructures.Tutorial.Step();
						step.m_iStep = log.m_iTutorialFlag;
						step.m_bClear = true;
						val.m_aStepList.Add(step);
					}
				}
			}

			{
				// 選択したキャラ.
				int i = 0;
				while (true) {
					string strKey = "TutorialManager.DrawingCharacter.m_aiTutorialFlag[" + i.ToString() + "]";
					// Reading stops at the first missing flag or at a negative character ID.
					int iFlag = m_JsonDic.IsExist(strKey) ? m_JsonDic.GetInt(strKey) : -1;
					if (iFlag < 0) {
						break;
					}
					int iCharacterID = m_JsonDic.GetInt("TutorialManager.DrawingCharacter.m_aiCharacterID[" + i.ToString() + "]");
					if (iCharacterID < 0) {
						break;
					}
					++i;


					// The character ID is stored only on a step that already exists, such as one
					// created from the log above; flags with no step are skipped.
					UserDataStructures.Tutorial.Step step = val.m_aStepList.Find(find => find.m_iStep == iFlag);
					if (step != null) {
						step.m_iCharacterID = iCharacterID;
					}
				}
			}
		}

		{
			// バトル結果.
			UserDataStructures.BattleResult battleResult = UserDataManager.GetBattleResult();
			battleResult.m_eResult = (Constant.eResult)m_JsonDic.GetInt("UserDataStructures.BattleResult.m_eResult");
			battleResult.m_iCombo = m_JsonDic.GetInt("UserDataStructures.BattleResult.m_iCombo");
			battleResult.m_lScore = m_JsonDic.GetLong("UserDataStructures.BattleResult.m_lScore");

			// The saved valid count goes into PERFECT and the rest into MISS; e.g. total 10 and valid
			// 7 give PERFECT 7 and MISS 3.
			battleResult.m_aiJudge[(int)Constant.eJudge.PERFECT] = m_JsonDic.GetInt("UserDataStructures.BattleResult.m_iValidButtonCount");
			battleResult.m_aiJudge[(int)Constant.eJudge.MISS] = m_JsonDic.GetInt("UserDataStructures.BattleResult.m_iTotalButtonCount") - battleResult.m_aiJudge[(int)Constant.eJudge.PERFECT];
		}

        // m_JsonDic stays set, so IsValid returns true after this.
        return true;
	}

    /// <summary>
    /// 削除.
    /// </summary>
    public static void Delete()
    {
        SaveData.Delete(GetFilePath());
        m_JsonDic = null;
    }

    /// <summary>
    /// 存在するかどうか.
    /// </summary>
    /// <returns>「true」で存在する.</returns>
    public static bool IsExist()
    {
        // Checks only that the file exists, so it returns true even for a file that Load would
        // reject.
        return File.Exists(GetFilePath());
    }

    /// <summary>
    /// 有効な状態かどうか.
    /// </summary>
    /// <returns>「true」で有効.</returns>
    public static bool IsValid()
    {
        return m_JsonDic != null ? true : false;
    }

    /// <summary>
    /// ファイルパスを取得.
    /// </summary>
    /// <returns>ファイルパス.</returns>
    public static string GetFilePath()
    {
        // Save, Load, Delete and IsExist all use this path, so they always work on the same file.
        return SaveData.GetFilePath(FILENAME);
    }
};
