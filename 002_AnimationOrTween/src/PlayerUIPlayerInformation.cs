/*
 * Builds the player information dialog. Setup creates one profile row per eItem in a scroll grid,
 * lays the rows out, fills them through Renewal and wires up two buttons. Renewal can be called
 * again later to refresh every row's content. It indexes m_aProfileFormList by eItem, so the list
 * must hold one row per item in enum order, as Setup creates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// @des_s(プレイヤー情報ダイアログ).
/// </summary>
public class PlayerUIPlayerInformation : UIBase
{
    /// <summary>
    /// ボタン種別.
    /// </summary>
    public enum eButton : int
    {
        /// <summary>
        /// 記念日.
        /// </summary>
        EXCHANGE = 0,

        /// <summary>
        /// 年齢.
        /// </summary>
        AGE,

        /// <summary>
        /// 登録数.
        /// </summary>
        NUM,
    }

    /// <summary>
    /// 項目種別.
    /// </summary>
    public enum eItem : int
    {
        /// <summary>
        /// ユーザ名.
        /// </summary>
        USER_NAME = 0,

        /// <summary>
        /// ユーザID.
        /// </summary>
        USER_ID,

        /// <summary>
        /// ランク.
        /// </summary>
        RANK,

        /// <summary>
        /// スタミナ.
        /// </summary>
        STAMINA,

        /// <summary>
        /// ヒットポイント.
        /// </summary>
        HIT_POINT,

        /// <summary>
        /// ベリー.
        /// </summary>
        BERRY,

        /// <summary>
        /// コイン.
        /// </summary>
        COIN,

        /// <summary>
        /// ダンスホールチケット.
        /// </summary>
        DANCE_HALL_TICKET,

        /// <summary>
        /// ダンスポイント.
        /// </summary>
        DANCE_POINT,

        /// <summary>
        /// ダンスホールタイトル.
        /// </summary>
        DANCE_HALL_TITLE,

        /// <summary>
        /// イベントダンスホールタイトル.
        /// </summary>
        EVENT_DANCE_HALL_TITLE,

        /// <summary>
        /// 対戦回数.
        /// </summary>
        BATTLE_COUNT,

        /// <summary>
        /// トロフィー.
        /// </summary>
        TROPHY,

        /// <summary>
        /// ベストスコア.
        /// </summary>
        BEST_SCORE,

        /// <summary>
        /// ベストコンボ.
        /// </summary>
        BEST_COMBO,

        /// <summary>
        /// リーダーキャラクター.
        /// </summary>
        LEADER_CHARACTER,

        /// <summary>
        /// 登録数.
        /// </summary>
        NUM,
    }

    /// <summary>
    /// プロフィール項目配列.
    /// </summary>
    protected List<PlayerUIProfileForm> m_aProfileFormList = new List<PlayerUIProfileForm>();

    /// <summary>
    /// セットアップ.
    /// </summary>
    /// <param name="args">可変引数.</param>
    /// <returns>IEnumeratorを返却.</returns>
    protected override System.Collections.IEnumerator Setup(params System.Object[] args)
    {
        GameObject prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_Player_Information", GlobalInterface.UIRootCenter.transform, false));
        GameObject BG_Info = prefab.transform.FindChild("BG_Info").gameObject;
        GameObject Panel_profile = prefab.transform.FindChild("BG_Info/Panel_profile").gameObject;
        GameObject Grid = Panel_profile.transform.FindChild("Grid").gameObject;

        // The button order sets the eButton indices: Button_exchange is EXCHANGE (0) and
        // Button_age is AGE (1).
        List<GameObject> buttons = new List<GameObject>();
        buttons.Add(BG_Info.transform.FindChild("moja/Button_exchange").gameObject);
        buttons.Add(BG_Info.transform.FindChild("moja/Button_age").gameObject);

        InitializeClick(buttons);

        // One title message ID per eItem, in enum order; the 16 entries match eItem.NUM, and row i
        // gets entry i.
        int[] iMessageIDList = new int[] 
        {
            210,
            211,
            212,
            213,
            214,
            215,
            216,
            217,
            218,
            219,
            220,
            221,
            222,
            223,
            224,
            225,
        };

        for (int i = 0; i < (int)eItem.NUM; ++i)
        {
            // Each row is a PlayerUIProfileForm component added to the dialog root and parented to
            // the grid through argument slot 1; only the title is set here, and the content comes
            // from Renewal.
            PlayerUIProfileForm form = prefab.AddComponent<PlayerUIProfileForm>();
            object[] obj = new object[2];
            obj[0] = PlayerUIProfileForm.eType.TYPE_01;
            obj[1] = Grid.transform;
            form.InitializeImmediately(obj);
            form.SetItem(UIManager.GetDialogMessage(iMessageIDList[i]));
            m_aProfileFormList.Add(form);
        }

        // The grid is laid out once, without animation, after all rows exist, and then the scroll
        // view is reset to its start.
        Grid.GetComponent<UIGrid>().enabled = true;
        Grid.GetComponent<UIGrid>().animateSmoothly = false;
        Grid.GetComponent<UIGrid>().Reposition();
        Panel_profile.GetComponent<UIScrollView>().ResetPosition();

        // Renewal runs before SetTweener, so row content is already in place when the tweeners are
        // registered.
        Renewal();

        SetTweener(prefab.GetComponentsInChildren<UITweener>());

        // 生年月日が登録されていなければ生年月日変更ボタンを無効化する.
        if ((UserDataManager.GetUser().m_strBirthDate == string.Empty))
        {
            // An empty birth date disables the AGE button; a set birth date leaves the button in
            // its default state.
            SetEnableButton((int)eButton.AGE, false);
        }

        yield break;
    }

    /// <summary>
    /// 更新.
    /// </summary>
    public void Renewal()
    {
        // Each row's content comes from a fixed dialog message ID for its item; only
        // LEADER_CHARACTER builds its text from user data.
        for (int i = 0; i < (int)eItem.NUM; ++i)
        {
            PlayerUIProfileForm form = m_aProfileFormList[i];

            switch ((eItem)i)
            {
            case eItem.USER_NAME:
                form.SetContent(UIManager.GetDialogMessage(250));
                break;
            case eItem.USER_ID:
                form.SetContent(UIManager.GetDialogMessage(251));
                break;
            case eItem.RANK:
                form.SetContent(UIManager.GetDialogMessage(252));
                break;
            case eItem.STAMINA:
                form.SetContent(UIManager.GetDialogMessage(253));
                break;
            case eItem.HIT_POINT:
                form.SetContent(UIManager.GetDialogMessage(254));
                break;
            case eItem.BERRY:
                form.SetContent(UIManager.GetDialogMessage(255));
                break;
            case eItem.COIN:
                form.SetContent(UIManager.GetDialogMessage(256));
                break;
            case eItem.DANCE_HALL_TICKET:
                form.SetContent(UIManager.GetDialogMessage(257));
                break;
            case eItem.DANCE_POINT:
                form.SetContent(UIManager.GetDialogMessage(258));
                break;
            case eItem.DANCE_HALL_TITLE:
                form.SetContent(UIManager.GetDialogMessage(259));
                break;
            case eItem.EVENT_DANCE_HALL_TITLE:
                form.SetContent(UIManager.GetDialogMessage(260));
                break;
            case eItem.BATTLE_COUNT:
                form.SetContent(UIManager.GetDialogMessage(261));
                break;
            case eItem.TROPHY:
                form.SetContent(UIManager.GetDialogMessage(262));
                break;
            case eItem.BEST_SCORE:
                form.SetContent(UIManager.GetDialogMessage(263));
                break;
            case eItem.BEST_COMBO:
                form.SetContent(UIManager.GetDialogMessage(264));
                break;
            case eItem.LEADER_CHARACTER:
                {
                    // Among the characters flagged as leader, this picks the one with the highest
                    // m_iUseCount, and the strict less-than keeps the first one found on ties.
                    // Example: leaders with counts 5, 9 and 9 select the first 9.
                    List<UserDataStructures.Character> characterList = UserDataManager.GetCharacterList(false);
                    UserDataStructures.Character leaderCharacter = null;
                    foreach (UserDataStructures.Character user in characterList)
                    {
                        if (!user.m_Character.leader)
                        {
                            continue;
                        }
                        if (leaderCharacter == null)
                        {
                            leaderCharacter = user;
                        }
                        else
                        {
                            if (leaderCharacter.m_iUseCount < user.m_iUseCount)
                            {
                                leaderCharacter = user;
                            }
                        }
                    }
                    // With no leader character the row's content is not set here, so it keeps
                    // whatever it held before.
                    if(leaderCharacter != null)
                    {
                        // The leader's name is passed as the parameter to message 265.
                        object[] param = new object[] { leaderCharacter.m_Character.name_msg.GetMessage() };
                        form.SetContent(UIManager.GetDialogMessage(265, param));
                    }
                }
                break;

            default:
                break;
            }
        }
    }

    /// <summary>
    /// 記念日ボタンのクリック判定.
    /// </summary>
    /// <returns>クリックしていたらtrue.</returns>
    public bool IsClickExchangeButton()
    {
        return IsClick((int)eButton.EXCHANGE);
    }

    /// <summary>
    /// 年齢ボタンのクリック判定.
    /// </summary>
    /// <returns>クリックしていたらtrue.</returns>
    public bool IsClickAgeButton()
    {
        return IsClick((int)eButton.AGE);
    }
}
