/*
 * Runs a per-object pause system on top of Unity's frame callbacks. Update and LateUpdate test a
 * shared static pause bitmask, minus this object's own ignore mask, and then call either the Run
 * and LateRun hooks or the RunPause and LateRunPause hooks that subclasses override.
 * Callback_Pause and Callback_Resume fire once on each change of the paused state. RunCoroutine is
 * started once, from Start.
 */
using UnityEngine;
using System.Collections;

//--------------------------------
/// <summary>
/// SceneBaseに継承されるBaseクラスかPauseを機能を実装するBaseクラス
/// </summary>
public abstract class BaseMonoBehaviour : MonoBehaviour {

    public static uint PAUSE_NORMAL                 = 0x00000001;   // POST、IosStore、ページ戻るを一時停止

    //--------全部にくっつけるのをやめたからstaticにした
    protected static uint m_uiPauseFlag                 = 0;            // 一時停止フラグ

    //無視するPauseフラグ
    protected uint m_uiIgnoresPauseFlag                 = 0;

    protected bool m_bPause                             = false;        // ポーズ中か

    public static void OrPauseFlag(uint ui)     { m_uiPauseFlag |= ui; }
    /// <summary>
    /// This ANDs rather than clears, so the argument is the mask of bits to keep: pass
    /// ~PAUSE_NORMAL to drop that bit, because passing PAUSE_NORMAL itself would clear every other
    /// bit.
    /// </summary>
    public static void AndPauseFlag(uint ui)    { m_uiPauseFlag &= ui; }
    public static bool IsPauseFlag(uint ui)     { return ((m_uiPauseFlag & ui) != 0x00000000) ? true : false; }
    public void OrIgnoresPauseFlag(uint ui)  { m_uiIgnoresPauseFlag |= ui; }
    public void AndIgnoresPauseFlag(uint ui) { m_uiIgnoresPauseFlag &= ui; }


    //-----------------------
    private void Start()
    {
        StartCoroutine(RunCoroutine());
    }

    //---------------------
    //各シーンでUpdateやLateUpdateをoverrideするとPause機能を実装できない.
    private void Update()
    {
        bool bPause = IsPause();

        // Edge detection: the pause callback fires on the change from running to paused and the
        // resume callback on the reverse, each before m_bPause is updated.
        if (m_bPause != bPause)
        {
            if (!m_bPause)
            {
                Callback_Pause();
            }
            else
            {
                Callback_Resume();
            }
            m_bPause = bPause;
        }

        if (!bPause)
        {
            Run();
        }
        else
        {
            RunPause();
        }
    }


    //--------------------
    private void LateUpdate()
    {
        if (!IsPause())
        {
            LateRun();
        }
        else
        {
            LateRunPause();
        }
    }


    //Pause機能を実装するためにvirtualを追加. 各シーンはoverrideするように変更.
    protected virtual void Run()
    {
    }

    protected virtual void RunPause()
    {
    }

    protected virtual IEnumerator RunCoroutine()
    {
        yield break;
    }

    //Pause機能を実装するためにvirtualを追加. 各シーンはoverrideするように変更.
    protected virtual void LateRun()
    {
    }

    protected virtual void LateRunPause()
    {
    }

    protected virtual void Callback_Pause()
    {
    }

    protected virtual void Callback_Resume()
    {
    }

    protected bool IsPause()
    {
        // Bits this object ignores are masked out; for example, flag 0x1 with ignore mask 0x1
        // gives 0, so the object keeps running.
        uint ui = m_uiPauseFlag & ~m_uiIgnoresPauseFlag;

        return ((ui) != 0x00000000) ? true : false; //pauseする
    }
}
