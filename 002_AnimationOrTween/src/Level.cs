/*
 * Holds phrase data. Building from another Level copies its list; null leaves it unset.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level : ScriptableObject
{
	public List<Phrase> phraseData;
	public Level(Level baseData = null)
	{
		if( baseData == null )
		{
			return;
		}
	
		phraseData = new List<Phrase>(baseData.phraseData);
	}
}
