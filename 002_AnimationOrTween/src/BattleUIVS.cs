/*
 * Builds the VS intro panel shown before battle. Setup fills in the enemy and player cut-in
 * textures and element backgrounds, the subtitle, goal, trophy and speed-bonus labels, and hides
 * any section that does not apply. It also hooks sound effects to the finish of two tweens.
 * Callback_SetIn and Callback_SetOut replay motion_VS_01 or motion_VS_02 on the group, and IsInEnd
 * and IsOutEnd report when that motion has stopped. Callers start a motion and then poll the
 * matching check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleUIVS : UIBase
{
	/// <summary>
	/// Root for every lookup. Its Animation component holds both the entry motion and the exit
	/// motion.
	/// </summary>
	private GameObject m_Group;

	protected override IEnumerator Setup(object[] args = null)
	{
		// 作成
		GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_VS", GlobalInterface.UIRootCenter.transform));
		m_Group = prefab.transform.FindChild("Group").gameObject;

		// 敵の情報
		{
			GameObject Character = m_Group.transform.FindChild("01_enemy/Character01").gameObject;
			Texture2D tex = CacheManager.Instance.LoadTexture(ResourceManager.CreateCutinIconPath("cut_" + BattleGlobalInterface.Enemy.GetCharacterParameter().icon));
			// The enemy texture is set only if loading returned one, so otherwise the prefab's
			// texture stays.
			if (tex != null)
			{
				Character.GetComponent<UITexture>().mainTexture = tex;
			}
		}
		{
			// The background is named from the element value plus 1, padded to three digits.
			// Element 0 gives "cutin_bg001_00".
			string strBg = string.Format(@"cutin_bg{0:000}_00", (int)(BattleGlobalInterface.Enemy.GetElement() + 1));
			GameObject goBg01_00 = m_Group.transform.FindChild("01_enemy/bg01_00").gameObject;
			goBg01_00.GetComponent<UISprite>().spriteName = strBg;
		}

		// 味方
		{
			GameObject Character = m_Group.transform.FindChild("02_player/Character02").gameObject;
			Texture2D tex = CacheManager.Instance.LoadTexture(ResourceManager.CreateCutinIconPath("cut_" + BattleGlobalInterface.Player.GetCharacterParameter().icon));
			Character.GetComponent<UITexture>().mainTexture = tex;
		}
		{
			string strBg = string.Format(@"cutin_bg{0:000}_00", (int)(BattleGlobalInterface.Player.GetElement() + 1));
			GameObject goBg02_00 = m_Group.transform.FindChild("02_player/bg02_00").gameObject;
			goBg02_00.GetComponent<UISprite>().spriteName = strBg;
		}

		// サブウィンドウ(ウィンドウ7行目)
		BattleParameter.Stage stageParam = BattleGlobalInterface.Parameter.GetStageParameter();
		Constant.eBattleType battleType = UserDataManager.GetTransition().m_eBattleType;
		// Only NORMAL battles show the subtitle. Other battle types hide it.
		if (battleType == Constant.eBattleType.NORMAL)
		{
			ParameterStructures.Stage.eType stageType = stageParam.type;
			if (stageType == ParameterStructures.Stage.eType.NORMAL)
			{
				object[] goodsParam = new object[2];
				// The area and stage IDs are passed as strings to message 133.
				goodsParam[0] = BattleGlobalInterface.Parameter.AreaParameter.AreaID.ToString();
				goodsParam[1] = BattleGlobalInterface.Parameter.GetStageParameter().StageID.ToString();

				GameObject Label = m_Group.transform.FindChild("07_Subtitle_BG/Label").gameObject;
				Label.GetComponent<UILabel>().text = UIManager.GetDialogMessage(133, goodsParam);
			}
			else
			{
				GameObject Label = m_Group.transform.FindChild("07_Subtitle_BG/Label").gameObject;
				// For non-normal stages the message is chosen by difficulty, so a difficulty of 2
				// gives message 132.
				Label.GetComponent<UILabel>().text = UIManager.GetDialogMessage(130 + (int)BattleGlobalInterface.Parameter.GetStageParameter().difficulty);
			}
		}
		else
		{
			GameObject Subtitle_BG = m_Group.transform.FindChild("07_Subtitle_BG").gameObject;
			NGUITools.SetActive(Subtitle_BG, false);
		}

		// 勝利条件
		GameObject Window_goal = m_Group.transform.FindChild("08_Window_goal").gameObject;
		long lEnemyGetScore = BattleGlobalInterface.Parameter.GetStageParameter().enemy_get_score;
		// Uses the same enemy score target as the HUD goal banner, but with message 108.
		if ( lEnemyGetScore > 0 )
		{
			GameObject Label = Window_goal.transform.FindChild("Label").gameObject;
			object[] obj = new object[] { lEnemyGetScore };
			Label.GetComponent<UILabel>().text = UIManager.GetDialogMessage(108, obj);
		}
		else
		{
			NGUITools.SetActive(Window_goal, false);
		}

        // トロフィー
        GameObject trophy = m_Group.transform.FindChild("13_trophy").gameObject;
		// The trophy box appears only when the bronze threshold is positive. It then reads three
		// entries from the trophy array: bronze, silver and gold.
		if(stageParam.trophy[0] <= 0)
		{
			NGUITools.SetActive(trophy, false);
		}
		else
		{
			GameObject Label_bronze_value = trophy.transform.FindChild("Label_bronze_value").gameObject;
			Label_bronze_value.GetComponent<UILabel>().text = stageParam.trophy[0].ToString();

			GameObject Label_silver_value = trophy.transform.FindChild("Label_silver_value").gameObject;
			Label_silver_value.GetComponent<UILabel>().text = stageParam.trophy[1].ToString();

			GameObject Label_gold_value = trophy.transform.FindChild("Label_gold_value").gameObject;
			Label_gold_value.GetComponent<UILabel>().text = stageParam.trophy[2].ToString();
			NGUITools.SetActive(trophy, true);
		}

        // スピードボーナス
        GameObject speed_bonus = m_Group.transform.FindChild("14_speed_bonus").gameObject;
		// The speed bonus is shown only for a positive turn count.
		if(stageParam.speed_bonus_turn <= 0)
		{
			NGUITools.SetActive(speed_bonus, false);
		}
		else
		{
			GameObject Label_attack_value = speed_bonus.transform.FindChild("Label_attack_value").gameObject;
			Label_attack_value.GetComponent<UILabel>().text = stageParam.speed_bonus_turn.ToString();
		}

		// VSの拡大演出が終わったときにSEをならす
		UITweener turner_VS = m_Group.transform.FindChild("03_VS").gameObject.GetComponent<UITweener>();
		// EventDelegate.Set replaces any earlier handlers on this tween's finish list. The same
		// applies to 10_letsdance below.
		EventDelegate.Set(turner_VS.onFinished, OnFinished_03_VS);

		// カラオケ演出終わったときにSEをならす
		UITweener turner_10_letsdance = m_Group.transform.FindChild("10_letsdance").gameObject.GetComponent<UITweener>();
		EventDelegate.Set(turner_10_letsdance.onFinished, OnFinished_10_letsdance);

		yield break;
	}

	protected override void Run()
	{
	}

	// 登場演出が終わっているか
	public bool IsInEnd()
	{
		Animation animation = m_Group.GetComponent<Animation>();

		// Returns true whenever motion_VS_01 is not playing, which includes before it has started.
		if(animation.IsPlaying("motion_VS_01"))	{ return false; }

		return true; 
	}
	protected override void Callback_SetIn(bool bSkip = false)
	{
		// Restarts the entry motion from the beginning, which IsInEnd then waits on.
		Utility.ReplayAnimation(m_Group, "motion_VS_01");
	}

	// 拡大演出終了
	private void OnFinished_03_VS()
	{
		SoundManager.Instance.PlaySE("se062");
	}
	
	// カラオケ演出終了
	private void OnFinished_10_letsdance()
	{
		SoundManager.Instance.PlaySE("se040");
	}

	/// <summary>
	/// 退場演出が終わっているか
	/// </summary>
	public bool IsOutEnd()
	{
		Animation animation = m_Group.GetComponent<Animation>();

		// Returns true whenever motion_VS_02 is not playing, so poll it only after
		// Callback_SetOut.
		if(animation.IsPlaying("motion_VS_02"))	{ return false; }

		return true;
	}
	protected override void Callback_SetOut(bool bSkip = false)
	{
		Utility.ReplayAnimation(m_Group, "motion_VS_02");
	}

};
