/*
 * Plays and controls sound through CRI Atom. Awake gives the singleton's object six CriAtomSource
 * components, one each for BGM, looping BGM, music, SE, looping SE and forced SE. Each play method
 * picks a source, sets its cue sheet and volume, starts the cue, and returns a SoundElement
 * holding the playback, length and names. Each source has a base volume and a rate, and the volume
 * applied is their product. Pause and Resume act on every source except the forced-SE one. Cue
 * sheets are loaded on demand through AddCueSheet and cached by name, either from StreamingAssets
 * or from ResourceManager's MD5-named files.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;
//---------------------------------------
// サウンド管理クラス
//---------------------------------------
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
    //=============================================================================
    // MEMBER
    //=============================================================================
    protected class SoundInfo
    {
        public CriAtomSource m_Source = null;
        public float m_fVolume = 1.0f;
        /// <summary>
        /// Multiplier on m_fVolume; the source's volume is always set to their product.
        /// </summary>
        public float m_fVolumeRate = 1.0f;
    }

    public static float VOLUME_MIN = 0f;
    public static float VOLUME_DEFAULT = 1f;
    public static float VOLUME_MAX = 1f;

    protected SoundInfo m_BGM = new SoundInfo();        // BGM再生用
    protected SoundInfo m_LoopBGM = new SoundInfo();        // BGM(ループ)再生用
    protected SoundInfo m_Music = new SoundInfo();        // Music再生用
    protected SoundInfo m_SE = new SoundInfo();        // SE再生用
    protected SoundInfo m_LoopSE = new SoundInfo();        // SE(ループ)再生用
    protected SoundInfo m_ForceSE = new SoundInfo();        // SE(強制)再生用

    protected Dictionary<string, System.Object> m_CueSheetList = new Dictionary<string, System.Object>();
    /// <summary>
    /// Last cue started by PlayBGM, used to keep the same BGM playing when bForceStop is false.
    /// </summary>
    protected SoundElement m_PlayBGM = new SoundElement();        //再生中のBGM
    protected bool m_bPause = false;

    //=============================================================================
    // PUBLIC METHOD
    //=============================================================================


    //------------------------
    protected override void Awake() //イニシャライズ
    {
        base.Awake();

        CriAtomAcfInfo.GetCueInfo(false);

        GameObject obj = this.gameObject;
        obj.transform.localPosition = new Vector3((float)Screen.width, (float)Screen.height, 0);

        // Separate sources let BGM, music and each kind of SE play and stop independently; only
        // the two loop sources have loop fixed here.
        m_BGM.m_Source = obj.AddComponent<CriAtomSource>();
        m_LoopBGM.m_Source = obj.AddComponent<CriAtomSource>();
        {
            m_LoopBGM.m_Source.loop = true;
        }

        m_Music.m_Source = obj.AddComponent<CriAtomSource>();

        m_SE.m_Source = obj.AddComponent<CriAtomSource>();
        m_LoopSE.m_Source = obj.AddComponent<CriAtomSource>();
        {
            m_LoopSE.m_Source.loop = true;
        }

        m_ForceSE.m_Source = obj.AddComponent<CriAtomSource>();
    }

    //BGM再生(Cue指定)
    public SoundElement PlayBGM(string strCueSheetName, string strCueName, float fVolume = 1.0f, bool bLoop = false, bool bForceStop = true)
    {
        // The cue sheet is registered before playing so that the cue can be found.
        AddCueSheet(strCueSheetName);

        // bForceStop stops both BGM and music. Otherwise a matching cue that is already playing is
        // returned as is, and only a different BGM is stopped, leaving music running.
        if (bForceStop)
        {
            StopBGM();
            StopMusic();
        }
        else
        {
            if (IsPlayingBGM())
            {
                // 同じキューのBGMが再生中はそのまま
                if (m_PlayBGM.strCueSheetName == strCueSheetName && m_PlayBGM.strCueName == strCueName)
                {
                    return m_PlayBGM;
                }

                // 違うBGMが来たら止める
                StopBGM();
            }
        }

        SoundElement element = new SoundElement();
        {
            element.length = GetLength(strCueSheetName, strCueName);
            element.strCueSheetName = strCueSheetName;
            element.strCueName = strCueName;

            // bLoop picks the looping or the one-shot source; the match check above compares only
            // names, not the loop choice.
            if (bLoop == true)
            {
                m_LoopBGM.m_Source.cueSheet = strCueSheetName;
                SetLoopBGMVolume(fVolume);
                element.playback = m_LoopBGM.m_Source.Play(strCueName);
            }
            else
            {
                m_BGM.m_Source.cueSheet = strCueSheetName;
                SetBGMVolume(fVolume);
                element.playback = m_BGM.m_Source.Play(strCueName);
            }
        }

        // This is recorded for both loop and one-shot plays, so the next non-forced call can
        // compare names.
        m_PlayBGM = element;
        Debug.Log("cue sheet name = " + strCueSheetName + " cue name = " + strCueName);
        return element;
    }

    //BGM停止
    public void StopBGM()
    {
        // Stops both BGM sources, whichever one PlayBGM used.
        m_BGM.m_Source.Stop();
        m_LoopBGM.m_Source.Stop();
    }

    //Music再生
    public SoundElement PlayMusic(string strCueSheetName, string strCueName, float fVolume = 1.0f, bool bLoop = false, bool bStop = true)
    {
        AddCueSheet(strCueSheetName);

        if (bStop)
        {
            StopBGM();
            StopMusic();
        }

        m_Music.m_Source.cueSheet = strCueSheetName;
        // Unlike the BGM sources, the music source has its loop setting changed on each call.
        m_Music.m_Source.loop = bLoop;
        SetMusicVolume(fVolume);

        SoundElement element = new SoundElement();
        {
            element.playback = m_Music.m_Source.Play(strCueName);
            element.length = GetLength(strCueSheetName, strCueName);
            element.strCueSheetName = strCueSheetName;
            element.strCueName = strCueName;
        }

        return element;
    }

    //Music停止
    public void StopMusic()
    {
        m_Music.m_Source.Stop();
    }

    // SE再生
    public SoundElement PlaySE(string strCueName, bool bLoop = false, float fVolume = 1.0f)
    {
        // The sheet is chosen from the cue name. Neither this overload nor the four-argument one
        // calls AddCueSheet, so the sheet has to be registered already, for example by
        // AddDefaultCueSheet.
        string strCueSheetName = GetCueSheetNameFromCurName(strCueName);

        return PlaySE(strCueSheetName, strCueName, bLoop, fVolume);
    }

    /// <summary>
    /// Plays on the looping SE source when bLoop is true and on the one-shot SE source otherwise,
    /// setting that source's cue sheet and volume before starting the cue.
    /// </summary>
    public SoundElement PlaySE(string strCueSheetName, string strCueName, bool bLoop = false, float fVolume = 1.0f) {
        SoundElement element = new SoundElement();
        {
            element.length = GetLength(strCueSheetName, strCueName);
            element.strCueSheetName = strCueSheetName;
            element.strCueName = strCueName;

            if (bLoop == true)
            {
                m_LoopSE.m_Source.cueSheet = strCueSheetName;
                SetLoopSEVolume(fVolume);
                element.playback = m_LoopSE.m_Source.Play(strCueName);
            }
            else
            {
                m_SE.m_Source.cueSheet = strCueSheetName;
                SetSEVolume(fVolume);
                element.playback = m_SE.m_Source.Play(strCueName);
            }
        }

        return element;
    }

    // 強制再生タイプのSE再生(同じキューが再生中でも強制再生する)
    public SoundElement PlayForceSE(string strCueName, float fVolume = 1.0f)
    {
        string strCueSheetName = GetCueSheetNameFromCurName(strCueName);

        return PlayForceSE(strCueSheetName, strCueName, fVolume);
    }

    /// <summary>
    /// This uses its own source, which StopAllSE, Pause and Resume leave alone.
    /// </summary>
    public SoundElement PlayForceSE(string strCueSheetName, string strCueName, float fVolume = 1.0f)
    {
        SoundElement element = new SoundElement();
        {
            element.length = GetLength(strCueSheetName, strCueName);
            element.strCueSheetName = strCueSheetName;
            element.strCueName = strCueName;

            m_ForceSE.m_Source.cueSheet = strCueSheetName;
            SetForceSEVolume(fVolume);
            element.playback = m_ForceSE.m_Source.Play(strCueName);
        }

        return element;
    }

    protected string GetCueSheetNameFromCurName(string strCueName){
        // "jingle" is checked first, so a name containing both goes to JINGLE. Any other name
        // containing "se", such as "close", goes to SE, and all other names get an empty sheet
        // name.
        if (strCueName.IndexOf("jingle") >= 0)
        {
            return "JINGLE";
        }
        else if (strCueName.IndexOf("se") >= 0)
        {
            return "SE";
        }

        return string.Empty;
    }

    // 再生中のSEを全て停止
    public void StopAllSE()
    {
        m_SE.m_Source.Stop();
        m_LoopSE.m_Source.Stop();
    }

    // 音を一時停止する
    public void Pause()
    {
        // Pauses five sources but not the forced-SE source, and Resume mirrors this.
        m_BGM.m_Source.Pause(true);
        m_LoopBGM.m_Source.Pause(true);
        m_Music.m_Source.Pause(true);
        m_SE.m_Source.Pause(true);
        m_LoopSE.m_Source.Pause(true);
        m_bPause = true;
    }
    public void Resume()
    {
        m_BGM.m_Source.Pause(false);
        m_LoopBGM.m_Source.Pause(false);
        m_Music.m_Source.Pause(false);
        m_SE.m_Source.Pause(false);
        m_LoopSE.m_Source.Pause(false);
        m_bPause = false;
    }


    private void SetVolume(SoundInfo info, float fVolume)
    {
        if (info == null)
        {
            return;
        }

        // The input is clamped to VOLUME_MIN..VOLUME_MAX and kept as the base volume. For example,
        // 0.8 with a rate of 0.5 applies 0.4, and an input of 1.5 is stored as 1.0.
        fVolume = Mathf.Clamp(fVolume, VOLUME_MIN, VOLUME_MAX);
        info.m_fVolume = fVolume;
        info.m_Source.volume = fVolume * info.m_fVolumeRate;
    }

    // BGM音量設定
    public void SetBGMVolume(float fVolume)
    {
        SetVolume(m_BGM, fVolume);
    }

    // BGM(ループ)音量設定
    public void SetLoopBGMVolume(float fVolume)
    {
        SetVolume(m_LoopBGM, fVolume);
    }

    // Music音量設定
    public void SetMusicVolume(float fVolume)
    {
        SetVolume(m_Music, fVolume);
    }

    // SE音量設定
    public void SetSEVolume(float fVolume)
    {
        SetVolume(m_SE, fVolume);
    }

    // SE(ループ)音量設定
    public void SetLoopSEVolume(float fVolume)
    {
        SetVolume(m_LoopSE, fVolume);
    }

    // SE(強制)音量設定
    public void SetForceSEVolume(float fVolume)
    {
        SetVolume(m_ForceSE, fVolume);
    }

    private void SetVolumeRate(SoundInfo info, float fRate)
    {
        if (info == null)
        {
            return;
        }

        // The rate is clamped to 0..1 and the stored base volume is reapplied, so changing the
        // rate never loses the base set earlier.
        fRate = Mathf.Clamp01(fRate);
        info.m_fVolumeRate = fRate;
        SetVolume(info, info.m_fVolume);
    }

    // BGM音量割合設定
    public void SetBGMVolumeRate(float fVolume)
    {
        SetVolumeRate(m_BGM, fVolume);
    }

    // BGM(ループ)音量割合設定
    public void SetLoopBGMVolumeRate(float fVolume)
    {
        SetVolumeRate(m_LoopBGM, fVolume);
    }

    // Music音量割合設定
    public void SetMusicVolumeRate(float fVolume)
    {
        SetVolumeRate(m_Music, fVolume);
    }

    // SE音量割合設定
    public void SetSEVolumeRate(float fVolume)
    {
        SetVolumeRate(m_SE, fVolume);
    }

    // SE(ループ)音量割合設定
    public void SetLoopSEVolumeRate(float fVolume)
    {
        SetVolumeRate(m_LoopSE, fVolume);
    }

    // SE(強制)音量割合設定
    public void SetForceSEVolumeRate(float fVolume)
    {
        SetVolumeRate(m_ForceSE, fVolume);
    }

    private bool IsPlaying(CriAtomSource source)
    {
        if (source == null)
        {
            return false;
        }
        // Prep counts as playing, so a cue that is still being prepared is treated as already
        // running.
        if (source.status != CriAtomSource.Status.Playing &&
            source.status != CriAtomSource.Status.Prep)
        {
            return false;
        }
        return true;
    }

    //BGMが再生中か
    public bool IsPlayingBGM()
    {
        // True if either the one-shot or the looping BGM source is playing or preparing.
        if (IsPlaying(m_BGM.m_Source) == true)
        {
            return true;
        }
        else if (IsPlaying(m_LoopBGM.m_Source) == true)
        {
            return true;
        }

        return false;
    }
    //Musicが再生中か
    public bool IsPlayingMusic()
    {
        return IsPlaying(m_Music.m_Source);
    }



    // 長さの取得
    public float GetLength(string strCueSheetName, string strCueName)
    {
        // Returns 0 when the sheet is not loaded or the cue is not found in it.
        float fLength = 0.0f;

        CriAtomEx.CueInfo cueInfo = new CriAtomEx.CueInfo();

        CriAtomExAcb acb = CriAtom.GetAcb(strCueSheetName);
        if (acb == null)
        {
            Debug.LogWarning("strCueSheetName = " + strCueSheetName + " is not found.");
            return 0f;
        }

        if (acb.GetCueInfo(strCueName, out cueInfo))
        {
            // The cue length is in milliseconds; for example, 2500 becomes 2.5 seconds.
            fLength = (float)cueInfo.length / 1000.0f;
        }

        return fLength;
    }


    public void AddDefaultCueSheet()
    {
        AddCueSheet("SE");
        AddCueSheet("JINGLE");
    }
    public CriAtomCueSheet AddCueSheet(string strCueSheetName)
    {
        string strAcbName = strCueSheetName + ".acb";
        // A sheet shipped in StreamingAssets is only looked up in CRI Atom and is not added to
        // m_CueSheetList.
        if (File.Exists(Application.streamingAssetsPath + "/" + strAcbName))
        {
            return CriAtom.GetCueSheet(strCueSheetName);
        }

        // Otherwise the file is located by its MD5 name from ResourceManager; an empty name means
        // it is unknown, and null is returned.
        string md5Name = SingletonMonoBehaviour<ResourceManager>.Instance.GetMd5FileName(strAcbName);

        if (md5Name == string.Empty)
        {
            return null;
        }

        return AddCueSheet(strCueSheetName, SingletonMonoBehaviour<ResourceManager>.Instance.GetResourcePath() + md5Name, string.Empty);
    }
    public CriAtomCueSheet AddCueSheet(string strCueSheetName, string acbFile, string awbFile = "")
    {
        // Cached sheets are returned without reloading, so repeated play calls do not load the
        // file again.
        if (m_CueSheetList.ContainsKey(strCueSheetName))
        {
            return (CriAtomCueSheet)m_CueSheetList[strCueSheetName];
        }

        CriAtomCueSheet cueSheet = CriAtom.GetCueSheet(strCueSheetName);
        // A sheet already known to CRI Atom gets the ACB loaded into it; otherwise a new sheet is
        // added. Only a successful load is cached, so a failed load is tried again on the next
        // call.
        if (cueSheet != null)
        {
            CriAtomExAcb acb = CriAtomExAcb.LoadAcbFile(null, acbFile, awbFile);
            if (acb != null)
            {
                cueSheet.acb = acb;
                m_CueSheetList.Add(strCueSheetName, cueSheet);
            }
        }
        else
        {
            cueSheet = CriAtom.AddCueSheet(strCueSheetName, acbFile, awbFile, null);
            if (cueSheet != null)
            {
                m_CueSheetList.Add(strCueSheetName, cueSheet);
            }
        }

        return cueSheet;
    }
}
