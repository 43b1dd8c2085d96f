/*
 * Finds which combination skills a party can trigger. It first collects each distinct combination
 * skill ID listed by any character, keeping only those that InitializeFromCombinationSkillID
 * accepts. It then gives each skill up to chara_count members that can use it. Characters with
 * equal GetCharacterID_UnderDigitNumber(4) values count once. Skills that cannot reach chara_count
 * are dropped.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillManager
{
	public class CombinationSkillInfo
	{
		public ParameterStructures.CombinationSkill m_CombinationSkill;

		public List<ParameterStructures.Character> m_aCharacter;
	}

	public static List<CombinationSkillInfo> CalcCombinationSkill(List<ParameterStructures.Character> characterList)
	{
		List<CombinationSkillInfo> list = new List<CombinationSkillInfo>();
		if (characterList == null)
		{
			return list;
		}
		for (int i = 0; i < characterList.Count; i++)
		{
			List<int> combination_skill_ID = characterList[i].combination_skill_ID;
			for (int j = 0; j < combination_skill_ID.Count; j++)
			{
				int combinationSkillID = combination_skill_ID[j];
				// FindIndex against the list being built keeps one entry per skill ID even when
				// several characters list it.
				if (list.FindIndex(delegate(CombinationSkillInfo skill)
				{
					return skill.m_CombinationSkill.combinationSkillID == combinationSkillID;
				}) < 0)
				{
					CombinationSkillInfo item = new CombinationSkillInfo();
					ParameterStructures.CombinationSkill combinationSkill = new ParameterStructures.CombinationSkill();
					if (combinationSkill.InitializeFromCombinationSkillID(combinationSkillID))
					{
						item.m_CombinationSkill = combinationSkill;
						list.Add(item);
					}
				}
			}
		}
		// RemoveAt shifts later entries, so after a removal the scan breaks and restarts from the
		// start; it ends when a full pass removes nothing.
		while (true)
		{
			bool completed = true;
			for (int i = 0; i < list.Count; i++)
			{
				CombinationSkillInfo info = list[i];
				ParameterStructures.CombinationSkill infoSkill = info.m_CombinationSkill;
				List<ParameterStructures.Character> members = new List<ParameterStructures.Character>();
				for (int k = 0; k < characterList.Count; k++)
				{
					if (!characterList[k].IsUseCombinationSkill(infoSkill.combinationSkillID) || members.FindIndex(delegate(ParameterStructures.Character character) { return character.GetCharacterID_UnderDigitNumber(4) == characterList[k].GetCharacterID_UnderDigitNumber(4); }) >= 0)
					{
						continue;
					}
					members.Add(characterList[k]);
					// Stops at exactly chara_count, so earlier eligible characters in list order
					// are picked and extra ones are left out.
					if (infoSkill.chara_count <= members.Count)
					{
						break;
					}
				}
				if (infoSkill.chara_count > members.Count)
				{
					list.RemoveAt(i);
					completed = false;
					break;
				}
				info.m_aCharacter = members;
			}
			if (completed)
			{
				break;
			}
		}
		return list;
	}
}
