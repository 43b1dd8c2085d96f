/*
 * Keeps one font manager alive across scene loads; if no font is assigned in the inspector it
 * loads one from Resources, then pre-renders a fixed hiragana set into the font texture at size
 * 192.
 */
using UnityEngine;

public class FontManager : SingletonMonoBehaviour<FontManager>
{
	[SerializeField]
	private Font m_BaseFont;

	protected override void Awake()
	{
		base.Awake();
		global::UnityEngine.Object.DontDestroyOnLoad(SingletonMonoBehaviour<FontManager>.Instance);
		if (m_BaseFont == null)
		{
			m_BaseFont = Resources.Load<Font>("Font/T3NOWGEP_H");
		}
		if (!(m_BaseFont == null))
		{
			m_BaseFont.RequestCharactersInTexture("ぁあぃいぅうぇえぉおかがきぎくぐけげこごさざしじすずせぜそぞただちぢっつづてでとどなにぬねのはばぱひびぴふぶぷへべぺほぼぽまみむめもゃやゅゆょよらりるれろゎわゐゑをん", 192);
		}
	}
}
