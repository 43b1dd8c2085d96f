/*
 * Keeps a running total of frame time and the list of combination skills used in a battle. Each
 * skill ID is kept once, in order of first use.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleLogManager : BaseMonoBehaviour
{
    protected float m_fTime;
    protected List<ParameterStructures.CombinationSkill> m_aCombinationSkillList = new List<ParameterStructures.CombinationSkill>();

    public List<ParameterStructures.CombinationSkill> GetCombinationSkillList() { return m_aCombinationSkillList; }

    protected override void Run()
    {
        // Time.deltaTime is scaled by Time.timeScale, so this total stops growing while timeScale
        // is 0.
        m_fTime += Time.deltaTime;
    }

    public void Add(ParameterStructures.CombinationSkill combinationskill)
    {
        if (combinationskill == null)
        {
            return;
        }

        // A skill whose combinationSkillID is already listed is ignored, so the first entry added
        // for an ID is the one kept.
        for (int i = 0, imax = m_aCombinationSkillList.Count; i < imax; i++)
        {
            if (m_aCombinationSkillList[i].combinationSkillID == combinationskill.combinationSkillID)
            {
                return;
            }
        }
        m_aCombinationSkillList.Add(combinationskill);
    }

}
