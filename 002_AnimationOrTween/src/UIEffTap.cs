/*
 * Plays a tap effect where the player touches or clicks. Setup instantiates the effect prefab
 * under the centered UI root and caches the particle systems found under its "eff" child. While
 * the UI is visible, Callback_Run moves the prefab to the tap point and restarts those cached
 * systems. The mouse button is checked only when no touch began in that call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// UIメソッドのオーバーライドは
/// UI.csを確認して下さい
/// </summary>
public class UIEffTap : UIBase
{
	protected GameObject		m_Eff_tap;
    protected GameObject        m_eff1;
    /// <summary>
    /// Filled once in Setup. Each entry is cleared and then played, so a new tap restarts the
    /// effect instead of adding to one that is still running.
    /// </summary>
    protected ParticleSystem[]  m_aParticleSystem;
    
	/// <summary>
	/// Defaults the visible.
	/// </summary>
	/// <returns><c>true</c>, if visible was defaulted, <c>false</c> otherwise.</returns>
	protected override bool IsDefaultVisible()
	{
		return true;
	}

	/// <summary>
	/// Setup the specified args.
	/// </summary>
	/// <param name="args">Arguments.</param>
	protected override IEnumerator Setup(object[] args = null)
	{
		m_Eff_tap			= Add( Utility.CreateGameObject( "Prefabs/Effects/Eff_tap", GlobalInterface.UIRootCenter.transform, false ) );

        GameObject eff=((Transform)m_Eff_tap.transform.FindChild("eff")).gameObject;

        m_aParticleSystem= eff.GetComponentsInChildren<ParticleSystem>();

        yield break;
	}
    protected override void Callback_Run()
    {
        if (IsVisible())
        {
            int nTouchCnt = 0;
            int nTouchIndex = 0;
            // Holds indices into Input.touches for touches that began in this call. Only these
            // count, so a finger that is being held does not retrigger the effect.
            List<int> nTouchList = new List<int>();
            foreach (Touch t in Input.touches)
            {
                if (t.phase == TouchPhase.Began)
                {
                    nTouchList.Add(nTouchIndex);
                    nTouchCnt++;
                }
                nTouchIndex++;
            }
            float fScale = UIRoot.GetPixelSizeAdjustment(m_Eff_tap);
            
            if (nTouchCnt > 0)
            {
                Vector2 vec;
                vec = new Vector2();
                // Averages the new touches: two taps at (100,200) and (300,400) give (200,300).
                for (int nId = 0; nId < nTouchCnt; nId++)
                {
                    vec += Input.touches[nTouchList[nId]].position;
                }
                vec/=nTouchCnt;
                // Moves the origin from the bottom-left corner to the screen center, then scales
                // pixels into UI units. On an 800x600 screen, (200,300) becomes (-200,0)*fScale.
                // Integer halving drops the odd pixel, so 801>>1 is 400.
                vec = new Vector2((vec.x - (Screen.width >> 1)) * fScale, (vec.y - (Screen.height >> 1)) * fScale);
                m_Eff_tap.transform.localPosition = new Vector3(vec.x, vec.y, m_Eff_tap.transform.localPosition.z);

                for (var nIDCnt = 0; nIDCnt < m_aParticleSystem.Length; nIDCnt++)
                {
                    ((ParticleSystem)m_aParticleSystem[nIDCnt]).GetComponent<ParticleSystem>().Clear();
                    ((ParticleSystem)m_aParticleSystem[nIDCnt]).GetComponent<ParticleSystem>().Play();    
                }

            }
            else if (Input.GetMouseButtonDown(0))
            {
                Vector2 vec = new Vector2((Input.mousePosition.x - (Screen.width >> 1)) * fScale, (Input.mousePosition.y - (Screen.height >> 1)) * fScale);
                m_Eff_tap.transform.localPosition = new Vector3(vec.x, vec.y, m_Eff_tap.transform.localPosition.z);
                for (var nIDCnt = 0; nIDCnt < m_aParticleSystem.Length; nIDCnt++)
                {
                    ((ParticleSystem)m_aParticleSystem[nIDCnt]).GetComponent<ParticleSystem>().Clear();
                    ((ParticleSystem)m_aParticleSystem[nIDCnt]).GetComponent<ParticleSystem>().Play();
                }
            }
        }

    }
}
