/*
 * Posts the selected team number and every team in the temp team list, each as a leader id and
 * five support ids, to chara/team. The reply is not read beyond the 200 check.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// ネットワーク通信要素 chara/team
/// </summary>
public class NetworkElement_chara_team : NetworkElement_chara
{
	// コンストラクタ
	public NetworkElement_chara_team()
	{
	}

	// リクエスト先URLの取得
	public override string GetRequestURL()
	{
		return base.GetRequestURL() + "team";
	}

	// ポスト値の取得
	protected override Dictionary<string, object> GetPost()
	{
		// Uses the edited copy in temp rather than the stored user teams.
		List<UserDataStructures.Team> team_list = UserDataManager.GetTemp().m_aTeamList;

		Dictionary<string, object> post = new Dictionary<string, object>();

		// 選択したチーム
		post.Add("team_no", UserDataManager.GetUser().m_lSelectedTeamID);

		// リーダー以下の所持キャラ
		Dictionary<string, object> list = new Dictionary<string, object>();
		for (int i = 0; i < team_list.Count; ++i)
		{
			Dictionary<string, object> character = new Dictionary<string, object>();

			// リーダー
			int leader_character_id = 0;
			if (team_list[i].GetLeaderCharacter() != null)
			{
				leader_character_id = team_list[i].GetLeaderCharacter().m_Character.charaID;
			}
			character.Add("leader_chara_id", leader_character_id);

			// キャラ
			for (int j = 0; j < 5; ++j)
			{
				int support_character_id = 0;
				if (team_list[i].GetSupportCharacter(j) != null)
				{
					support_character_id = team_list[i].GetSupportCharacter(j).m_Character.charaID;
				}
				character.Add("support_chara_id_" + (j + 1), support_character_id);
			}

			// Teams are keyed by their unique id as a string, so ids must be distinct, because
			// Dictionary.Add throws on a duplicate key.
			list.Add(team_list[i].m_lUniqueID.ToString(), character);
		}
		post.Add("team_list", list);

		return post;
	}

	// 通信成功後のコールバック
	protected override bool Callback_OnSuccess()
	{
		return true;
	}
}
