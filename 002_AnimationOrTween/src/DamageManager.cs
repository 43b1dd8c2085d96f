//-----------------------------------------------------------------------------
using UnityEngine;

//-----------------------------------------------------------------------------

public class DamageManager
{
	/// ダメージ判定
	public enum eWeakPoint
	{
		EQUAL = 0,			// 等倍
		STRONG,				// 有利
		WEAK,				// 不利
	};
	
	/// CONSTRUCTOR
	public DamageManager(){}

	/// 相性計算
	public static eWeakPoint CalcWeakPoint( Constant.eElement owner, Constant.eElement target )
	{
		// Any pair not matched below stays EQUAL, including same-element pairs and every PHYSICS
		// attacker.
		eWeakPoint	eWeak	= eWeakPoint.EQUAL;

		switch( owner )
		{
			// MIN, THUNDER and WATER form a cycle: each is STRONG against the next and WEAK
			// against the one before. For example, CalcWeakPoint(WATER, THUNDER) returns WEAK.
			case Constant.eElement.MIN:
				if( target == Constant.eElement.THUNDER )
				{
					eWeak = eWeakPoint.STRONG;
				}
				else if( target == Constant.eElement.WATER )
				{
					eWeak = eWeakPoint.WEAK;
				}
				break;

			case Constant.eElement.THUNDER:
				if( target == Constant.eElement.WATER )
				{
					eWeak = eWeakPoint.STRONG;
				}
				else if( target == Constant.eElement.MIN )
				{
					eWeak = eWeakPoint.WEAK;
				}
				break;

			case Constant.eElement.WATER:
				if( target == Constant.eElement.MIN )
				{
					eWeak = eWeakPoint.STRONG;
				}
				else if( target == Constant.eElement.THUNDER )
				{
					eWeak = eWeakPoint.WEAK;
				}
				break;

			case Constant.eElement.PHYSICS:
				break;

			// LIGHT and DARKNESS are each STRONG against the other and never WEAK.
			case Constant.eElement.LIGHT:
				if( target == Constant.eElement.DARKNESS )
				{
					eWeak = eWeakPoint.STRONG;
				}
				break;

			case Constant.eElement.DARKNESS:
				if( target == Constant.eElement.LIGHT )
				{
					eWeak = eWeakPoint.STRONG;
				}
				break;
		}
		
		return eWeak;
	}

};
