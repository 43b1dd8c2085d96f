/*
 * Builds one BGM entry of the dance hall list. SetupImmediately creates the form under a given
 * parent and registers the whole form as the play button and its bookmark as the favourite button.
 * SetDanceHallBGM fills in the title and favourite mark and creates a fresh LevelManager for the
 * track's level data. Play stops the sound manager's BGM and starts that LevelManager. Clicking
 * the form toggles m_bPlay and the playing indicators, and clicking the bookmark toggles and saves
 * the favourite flag. GetSelected hands this form and its data to callers on a click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dance HallのBGM選択フォーム
/// </summary>
public class DanceHallUIBGMForm : UIFormBase
{
    #region －定数，構造体，内部クラス－
    // --------------------
    // 定数

    /// <summary>
    /// 種類
    /// </summary>
    public enum eType
    {
        /// <summary>
        /// Used as an index into the prefab path array in SetupImmediately.
        /// </summary>
        TYPE_01 = 0,

        NUM,
    }

    /// <summary>
    /// ボタン
    /// </summary>
    public enum eButton
    {
        /// <summary>
        /// This order must match the buttons list in SetupImmediately.
        /// </summary>
        BGM = 0,    //!< bgm再生ボタン
        FAVORITE,   //!< お気に入りボタン

        NUM,
    }

    /// <summary>
    /// 選択情報
    /// </summary>
    public class SelectedInfo
    {
        public DanceHallUIBGMForm m_This;                   //!< 自分
        public UserDataStructures.DanceHall.BGM m_DanceHallBGM;  //!< Dance Hall Bgm
    }
    #endregion

    #region －変数－
    // --------------------
    // 変数

    protected LevelManager m_LevelManager;                  //!< レベルマネージャー
    protected GameObject m_BGMForm;                         //!< bgm form
    protected UserDataStructures.DanceHall.BGM m_DanceHallBGM;   //!< Dの部屋BGMデータ
    /// <summary>
    /// Written by SetPlayButton and by the BGM click; Play and SetDanceHallBGM leave it unchanged.
    /// </summary>
    protected bool m_bPlay;                                 //!< bgm再生中？
    #endregion

    #region －関数－
    // --------------------
    // 関数

    /// <summary>
    /// デフォルトの表示状態
    /// </summary>
    /// <returns>表示状態</returns>
    protected override bool IsDefaultVisible()
    {
        return true;
    }

    /// <summary>
    /// bgm再生中か
    /// </summary>
    /// <returns>再生中か</returns>
    public bool IsPlay()
    {
        return m_bPlay;
    }

    /// <summary>
    /// 構築
    /// </summary>
    /// <param name="args">外部からの変動要素</param>
    protected override void SetupImmediately(object[] args = null)
    {
        // Exactly two arguments are expected, an eType and the parent Transform. Anything else
        // reports SetupResult(false) and builds nothing.
        if (args == null || args.Length != 2)
        {
            SetupResult(false);
            return;
        }

        eType type = (eType)args[0];
        Transform parent = (Transform)args[1];

        // プレハブロード
        string[] path = new string[]
        {
            "Prefabs/Units/BGM_form_01",
        };
        GameObject BGMForm = Add(Utility.CreateGameObject(path[(int)type], parent, false));

        // ボタン
        m_BGMForm = BGMForm;
        List<GameObject> buttons = new List<GameObject>();
        // The form root itself is the BGM button at index 0, so a click anywhere on it counts.
        buttons.Add(BGMForm);
        buttons.Add(BGMForm.transform.FindChild("Bookmark/Button_favoriteONOff").gameObject);
        InitializeClick(buttons);
    }

    /// <summary>
    /// 再生
    /// </summary>
    public void Play()
    {
        // The shared BGM is stopped first so the two tracks do not overlap. m_LevelManager exists
        // only after SetDanceHallBGM has run.
        SoundManager soundManager = SingletonMonoBehaviour<SoundManager>.Instance;
        soundManager.StopBGM();
        m_LevelManager.Play();
    }

    /// <summary>
    /// dance hall bgmの設定
    /// </summary>
    /// <param name="dancehallbgm">設定値</param>
    public IEnumerator SetDanceHallBGM(UserDataStructures.DanceHall.BGM dancehallbgm)
    {
        GameObject Label_BGM = m_BGMForm.transform.FindChild("Label_BGM").gameObject;
        ParameterStructures.Message message = new ParameterStructures.Message();
        message.Initialize(ParameterManager.eTable.BGM_MESSAGE, dancehallbgm.m_DanceHall.bgm_msg_id);
        Label_BGM.GetComponent<UILabel>().text = message.GetMessage();

        SetFavoriteButton(dancehallbgm.m_bFavorite);

        // Each call replaces the LevelManager with a new one for this track. m_DanceHallBGM is
        // assigned only after Initialize finishes, so until then GetSelected and the favourite
        // click still see the earlier data, which is null on the first call.
        Destroy(m_BGMForm.GetComponent<LevelManager>());
        m_LevelManager = m_BGMForm.AddComponent<LevelManager>();
        yield return StartCoroutine(m_LevelManager.Initialize(dancehallbgm.m_DanceHall.level_data));
        m_DanceHallBGM = dancehallbgm;
    }

    /// <summary>
    /// 再生ボタンの設定
    /// </summary>
    /// <param name="b">設定値</param>
    public void SetPlayButton(bool b)
    {
        GameObject playing = m_BGMForm.transform.FindChild("Playing").gameObject;

        NGUITools.SetActive(playing, b);

        GameObject play = playing.transform.FindChild("play").gameObject;
        UITweener pto = play.GetComponent<UITweener>();
        // The tween is rewound to its start before playing, so each switch-on restarts the
        // animation.
        if (b == true)
        {
            pto.tweenFactor = 0;
            pto.Play(true);
        }

        GameObject Label_BGM = m_BGMForm.transform.FindChild("Label_BGM").gameObject;
        UITweener lto = Label_BGM.GetComponent<UITweener>();
        if (b == true)
        {
            lto.tweenFactor = 0;
            lto.Play(true);
            lto.enabled = true;
        }
        else
        {
            // When playback is switched off, the label tween is disabled and the alpha is reset to
            // 1, so the label is not left part-faded.
            lto.enabled = false;
            Label_BGM.GetComponent<UILabel>().alpha = 1.0f;
        }

        m_bPlay = b;
    }

    /// <summary>
    /// お気に入りボタンの設定
    /// </summary>
    /// <param name="b">設定値</param>
    public void SetFavoriteButton(bool b)
    {
        GameObject on = m_BGMForm.transform.FindChild("Bookmark/mark_On").gameObject;
        GameObject off = m_BGMForm.transform.FindChild("Bookmark/mark_Off").gameObject;

        NGUITools.SetActive(on, b);
        NGUITools.SetActive(off, !b);
    }

    /// <summary>
    /// 選択情報取得
    /// </summary>
    /// <returns>選択情報（選択されていなければnull）</returns>
    public SelectedInfo GetSelected()
    {
        // Returns a new object only when the form was clicked, and null otherwise.
        if (IsClickBGMButton())
        {
            SelectedInfo info = new SelectedInfo();
            info.m_This = this;
            info.m_DanceHallBGM = m_DanceHallBGM;
            return info;
        }

        return null;
    }

    /// <summary>
    /// ボタンが押されたときの処理
    /// </summary>
    /// <param name="index">押されたボタン</param>
    /// <returns>クリック処理が正常に動いているか</returns>
    protected override bool Callback_OnClick(int index)
    {
        bool bClose = true;
        bool bRet = true;
        switch ((eButton)index)
        {
        case eButton.BGM:
            {
                // bClose is always true here, so the XOR flips the play state.
                m_bPlay ^= bClose;
                SetPlayButton(m_bPlay);
            }
            break;
        case eButton.FAVORITE:
            {
                // Toggles the favourite flag, saves it, updates the mark and plays se050. This
                // button returns false, while the BGM button returns true.
                m_DanceHallBGM.m_bFavorite ^= bClose;
                m_DanceHallBGM.Save();
                SetFavoriteButton(m_DanceHallBGM.m_bFavorite);
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se050", false, 1f);
                bRet = false;
            }
            break;
        }
        return bRet;
    }

    /// <summary>
    /// BGMボタンが押されたか
    /// </summary>
    /// <returns>押されたか</returns>
    public bool IsClickBGMButton()
    {
        return IsClick((int)eButton.BGM);
    }
    #endregion
}
