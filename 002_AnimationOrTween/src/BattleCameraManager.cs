/*
 * Runs the battle camera. A free 3D camera eases between a player pose and an enemy pose, and it
 * can shake. Several pre-animated camera rigs can take over from it for a while: the prelude and
 * ending clips, the VS shot, each side's special skill, and the attack-turn clips. Initialize is a
 * coroutine that loads those rigs and builds the prelude and ending clip lists from a CSV table,
 * so it has to finish before any Play method is called. The Run and LateRun overrides step a small
 * state machine that plays a list of clips one after another, and LateRun also applies the eased
 * move and the shake. Move and shake always act on m_ActiveCamera, and every Switch, Play and Stop
 * method changes which object that is.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleCameraManager : BaseMonoBehaviour
{
    /// <summary>
    /// Indexes m_aAnimationList; NUM is the number of lists, not a playable sequence.
    /// </summary>
    public enum eAnimation
    {
        PRELUDE,
        ENDING,
        NUM,
    }
    /// <summary>
    /// Target for Switch. DEFAULT starts no move, but like every case it still cancels a running
    /// shake.
    /// </summary>
    public enum eType
    {
        DEFAULT = 0,
        PLAYER,
        ENEMY,
        ENDING,
    }
    /// <summary>
    /// Eased move of the active camera toward a target pose, advanced in LateRun.
    /// </summary>
    protected class MoveInfo
    {
        public Vector3 m_vStart;
        public Vector3 m_vEnd;
        public Quaternion m_qStart;
        public Quaternion m_qEnd;
        /// <summary>
        /// Progress from 0 to 1. LateRun adds m_fSpeed per second and clamps it at 1, which ends
        /// the move.
        /// </summary>
        public float m_fRate;
        public float m_fSpeed;
        public bool m_bMove;
        public void Start(Vector3 vStart, Vector3 vEnd, Quaternion qStart, Quaternion qEnd, float fSpeed)
        {
            this.m_vStart = vStart;
            this.m_vEnd = vEnd;
            this.m_qStart = qStart;
            this.m_qEnd = qEnd;
            this.m_fRate = 0.0f;
            this.m_fSpeed = fSpeed;
            this.m_bMove = true;
        }
    }
    public const float SHAKE_DEFAULT_INTENCITY = 0.3f;
    public const float SHAKE_DEFAULT_DECAY = 0.002f;
    public const float SHAKE_DEFAULT_TIME = 1.0f;

    /// <summary>
    /// The active camera's pose when the shake began; the shake offsets the position from it and
    /// puts it back at the end.
    /// </summary>
    protected class ShakeInfo
    {
        public Vector3 m_vPosition;
        public Quaternion m_qRotation;
        public float m_fShakeIntensity;
        public float m_fShakeDecay;
        /// <summary>
        /// Seconds of shake left; LateRun only shakes while this is above zero.
        /// </summary>
        public float m_fShakeTime;
        public void Start(Vector3 vPos, Quaternion qRotation, float fShakeIntensity, float fTime)
        {
            this.m_vPosition = vPos;
            this.m_qRotation = qRotation;
            this.m_fShakeIntensity = fShakeIntensity;
            this.m_fShakeTime = fTime;
        }
        public void Reset()
        {
            this.m_fShakeIntensity = 0.0f;
        }
    }

    /// <summary>
    /// Slot 0 holds the player-size entry and slot 1 the enemy-size entry. Prelude elements fill
    /// only slot 0.
    /// </summary>
    protected class AnimationElement
    {
        public ParameterStructures.MayaCamera[] m_aMayaCamera = new ParameterStructures.MayaCamera[2];
    }
    protected class AnimationInfo
    {
        /// <summary>
        /// The loaded prelude/ending rig, also used for the attack-turn clips; m_Camera is its
        /// child "Camera", which receives the per-clip offset.
        /// </summary>
        public GameObject m_MayaCamera;
        public GameObject m_Camera;
        public eAnimation m_eAnimation;
        /// <summary>
        /// Position in the current list; LateRun increments it when a clip finishes.
        /// </summary>
        public int m_iIndex;
        public int m_iState;                //0:停止,1:切替,2:開始,3:終了
        public int m_iMayaCameraIndex;      //0:player,1:enemy
        public bool m_bRecover;
        /// <summary>
        /// One list per eAnimation value, filled by Initialize in the order the rig's Animation
        /// enumerates its clips, which is also the order they play in.
        /// </summary>
        public List<AnimationElement>[] m_aAnimationList = new List<AnimationElement>[(int)eAnimation.NUM];
    }
    protected class VSInfo
    {
        public GameObject m_MayaCamera;
    }
    protected class SpecialSkillInfo
    {
        public GameObject m_MayaCamera;
        /// <summary>
        /// 0 means idle and 1 means playing. Run drops it back to 0 once the rig's animation stops.
        /// </summary>
        public int m_iState;
    }
    protected class AttackTurnInfo
    {
        public string m_strAttackTurn;
        public string m_strEnemyAttack;
    }

    protected MoveInfo m_Move = new MoveInfo();
    protected ShakeInfo m_Shake = new ShakeInfo();
    protected AnimationInfo m_Animation = new AnimationInfo();
    protected VSInfo m_VS = new VSInfo();
    protected SpecialSkillInfo m_SpecialSkill_player = new SpecialSkillInfo();
    protected SpecialSkillInfo m_SpecialSkill_enemy = new SpecialSkillInfo();
    protected AttackTurnInfo m_AttackTurn = new AttackTurnInfo();

    /// <summary>
    /// The object that the move and shake in LateRun write to: Camera3D or whichever rig was
    /// switched in last.
    /// </summary>
    protected GameObject    m_ActiveCamera;
    protected GameObject    m_Camera3D;

    protected GameObject    m_UIRoot3D;

    /// <summary>
    /// Target poses for Switch(PLAYER)/Switch(ENDING) and Switch(ENEMY). They start from the Awake
    /// pose and are replaced by Initialize and by each Switch.
    /// </summary>
    protected Vector3       m_vCamera3D_player;
    protected Quaternion    m_qCamera3D_player;
    protected Vector3       m_vCamera3D_enemy;
    protected Quaternion    m_qCamera3D_enemy;

    /// <summary>
    /// Camera3D's pose as first found in Awake; UnInitialize restores it.
    /// </summary>
    protected Vector3       m_vCamera3D;
    protected Quaternion    m_qCamera3D;

    private void Awake()
    {

        // Locates Camera3D under the 3D UI root and records its starting local pose before any
        // battle data is read.
        m_UIRoot3D = GameObject.Find("UI Root(3D)").gameObject;

        m_Camera3D = m_UIRoot3D.transform.Find("Camera3D").gameObject;
        if (m_Camera3D == null)
        {
            Debug.LogError("Camera3D is not found.");
        }
        m_vCamera3D = m_Camera3D.transform.localPosition;
        m_qCamera3D = m_Camera3D.transform.localRotation;

        m_vCamera3D_player = m_vCamera3D;
        m_qCamera3D_player = m_qCamera3D;
        m_vCamera3D_enemy = m_vCamera3D;
        m_qCamera3D_enemy = m_qCamera3D;

        m_ActiveCamera = m_Camera3D;
    }

    public IEnumerator Initialize(string bgm)
    {
        // Any name not starting with "bgm" ends the coroutine with nothing loaded, which leaves
        // the rig fields null for later calls.
        if (bgm.Substring(0, 3) != "bgm")
        {
            yield break;
        }
        // Strips the prefix, so "bgm05" gives "05". This number selects the rig and forms the CSV
        // row ids.
        string bgm_number = bgm.Remove(0, 3);

        {
            // Default poses come from the first entry of each side's turn-0 camera list. If that
            // list is missing, the Awake pose stays.
            List<ParameterStructures.BattleCamera> camera = BattleGlobalInterface.Player.GetCameraParameter(0);
            if (camera != null && camera.Count > 0)
            {
                m_vCamera3D_player = camera[0].player_trans;
                m_qCamera3D_player = camera[0].player_rotate;
            }
            else
            {
                Debug.LogWarning("player default camera is null.");
            }
        }
        {
            List<ParameterStructures.BattleCamera> camera = BattleGlobalInterface.Enemy.GetCameraParameter(0);
            if (camera != null && camera.Count > 0)
            {
                m_vCamera3D_enemy = camera[0].enemy_trans;
                m_qCamera3D_enemy = camera[0].enemy_rotate;
            }
            else
            {
                Debug.LogWarning("enemy default camera is null.");
            }
        }
        // Model sizes become strings so they can be joined into row ids and clip names below.
        string playerSize = BattleGlobalInterface.Player.GetCharacterParameter().model_size.ToString();
        string enemySize = BattleGlobalInterface.Enemy.GetCharacterParameter().model_size.ToString();

        ResourceCSV csv = new ResourceCSV();
        csv.Attach(SingletonMonoBehaviour<ResourceManager>.Instance.LoadCSV("MayaCameraTable_" + bgm));
        // Loads the prelude/ending rig under this transform; the callback stores it, and the next
        // line needs it already set.
        yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadCameraBattle("MayaCamera_" + bgm_number, base.transform, ret => { m_Animation.m_MayaCamera = ret; }, false));
        m_Animation.m_Camera = m_Animation.m_MayaCamera.transform.FindChild("Camera").gameObject;
        Animation animation = m_Animation.m_MayaCamera.GetComponent<Animation>();
        for (int i = 0; i < m_Animation.m_aAnimationList.Length; ++i)
        {
            m_Animation.m_aAnimationList[i] = new List<AnimationElement>();
        }
        // Sorts each clip on the rig by the first two characters of its name. Any clip whose CSV
        // rows fail to initialize, or whose prefix is not handled, is skipped and never played.
        foreach (AnimationState state in animation)
        {
            AnimationElement element = new AnimationElement();
            eAnimation type = eAnimation.PRELUDE;
            // Character Prelude
            string id;
            string base_camera;
            switch (state.clip.name.Substring(0, 2))
            {
                case "CP":
                    // Example: number "05", clip name ending "01", player size 1 and enemy size 2
                    // give the row id "pre05_01_12".
                    id = "pre" + bgm_number + "_" + state.clip.name.Substring(state.clip.name.Length - 2) + "_" + playerSize + enemySize;
                    type = eAnimation.PRELUDE;
                    base_camera = state.clip.name;
                    element.m_aMayaCamera[0] = new ParameterStructures.MayaCamera();
                    if (!element.m_aMayaCamera[0].Initialize(csv, id, base_camera))
                    {
                        continue;
                    }
                    break;

                case "CE":
                    base_camera = state.clip.name;
                    type = eAnimation.ENDING;
                    // Ending clips need two rows, one keyed by player size for slot 0 and one by
                    // enemy size for slot 1. If either fails, the whole clip is dropped.
                    id = "end" + bgm_number + "_" + state.clip.name.Substring(state.clip.name.Length - 2) + "_" + playerSize;
                    element.m_aMayaCamera[0] = new ParameterStructures.MayaCamera();
                    if (!element.m_aMayaCamera[0].Initialize(csv, id, base_camera))
                    {
                        continue;
                    }
                    id = "end" + bgm_number + "_" + state.clip.name.Substring(state.clip.name.Length - 2) + "_" + enemySize;
                    element.m_aMayaCamera[1] = new ParameterStructures.MayaCamera();
                    if (!element.m_aMayaCamera[1].Initialize(csv, id, base_camera))
                    {
                        continue;
                    }
                    break;
                default:
                    continue;
            }
            m_Animation.m_aAnimationList[(int)type].Add(element);
        }

        // VS
        yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadEtc("MayaCamera_VS", base.transform, ret => { m_VS.m_MayaCamera = ret; }, false));

        // Player SpecialSkill
        yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadSpecialCamera("MayaCamera_" + BattleGlobalInterface.Player.GetCharacterParameter().special_move, base.transform, ret => { m_SpecialSkill_player.m_MayaCamera = ret; }, false));

        // Enemy SpecialSkill
        yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadSpecialCamera("MayaCamera_" + BattleGlobalInterface.Enemy.GetCharacterParameter().special_move, base.transform, ret => { m_SpecialSkill_enemy.m_MayaCamera = ret; }, false));

        // Clip names played on the prelude/ending rig by PlayAttackTurnAnimation and
        // PlayEnemyAttackAnimation.
        m_AttackTurn.m_strAttackTurn = "C00B_" + enemySize;
        m_AttackTurn.m_strEnemyAttack= "C00H_" + enemySize;

        yield break;
    }

    protected override void Run()
    {
        // State 1: start the clip at m_iIndex. If the list is used up, stop; the camera goes back
        // to Camera3D only when m_bRecover is set.
        switch (m_Animation.m_iState)
        {
            case 1:
                Animation animation = m_Animation.m_MayaCamera.GetComponent<Animation>();
                // Stop and Rewind ensure the next clip starts from its first frame even if the
                // previous one was still sampled.
                animation.Stop();
                List<AnimationElement> cameraList = m_Animation.m_aAnimationList[(int)m_Animation.m_eAnimation];
                int index = m_Animation.m_iIndex;
                if (index < cameraList.Count)
                {
                    SwitchAnimationCamera();
                    animation.Rewind();
                    animation.Play(cameraList[index].m_aMayaCamera[m_Animation.m_iMayaCameraIndex].base_camera);
                    // Moves on to state 2, so LateRun sets the child camera's offset after this
                    // frame's animation has been applied.
                    m_Animation.m_iState++;
                }
                else
                {
                    if (m_Animation.m_bRecover)
                    {
                        SwitchCamera3D();
                    }
                    m_Animation.m_iState = 0;
                }
                break;
        }
        // The special-skill states are only cleared here, once the rig reports it has stopped.
        switch (m_SpecialSkill_player.m_iState)
        {
            case 1:
                if (!Utility.IsPlayAnimation(m_SpecialSkill_player.m_MayaCamera))
                {
                    m_SpecialSkill_player.m_iState = 0;
                }
                break;
        }
        switch (m_SpecialSkill_enemy.m_iState)
        {
            case 1:
                if (!Utility.IsPlayAnimation(m_SpecialSkill_enemy.m_MayaCamera))
                {
                    m_SpecialSkill_enemy.m_iState = 0;
                }
                break;
        }
    }

    protected override void LateRun()
    {
        // With the speed 8 used by Switch, the rate reaches 1 after 0.125 s. Each step
        // interpolates between the stored start and end, not from the current pose.
        if (m_Move.m_bMove)
        {
            m_Move.m_fRate += m_Move.m_fSpeed * Time.deltaTime;
            if (m_Move.m_fRate >= 1.0f)
            {
                m_Move.m_fRate = 1.0f;
                m_Move.m_bMove = false;
            }
            m_ActiveCamera.transform.localPosition = Vector3.Slerp(m_Move.m_vStart, m_Move.m_vEnd, m_Move.m_fRate);
            m_ActiveCamera.transform.localRotation = Quaternion.Slerp(m_Move.m_qStart, m_Move.m_qEnd, m_Move.m_fRate);
        }

        // Shake runs after the move, so it overrides any position the move wrote on the same
        // frame.
        if (m_Shake.m_fShakeTime > 0.0f)
        {
            m_ActiveCamera.transform.localPosition = m_Shake.m_vPosition + Random.insideUnitSphere * m_Shake.m_fShakeIntensity;

            m_Shake.m_fShakeTime -= Time.deltaTime;
            if (m_Shake.m_fShakeTime <= 0.0f)
            {
                // On the final shake frame the recorded base position is put back, so no random
                // offset is left behind.
                m_ActiveCamera.transform.localPosition = m_Shake.m_vPosition;
            }
        }

        switch (m_Animation.m_iState)
        {
            // State 2: places the rig's child camera at the clip's CSV offset, divided per axis by
            // the rig's scale so the offset holds in world units. A zero scale axis is treated as
            // 1. Example: scale (2,2,2) and trans (4,0,6) give (2,0,3).
            case 2:
                List<AnimationElement> cameraList = m_Animation.m_aAnimationList[(int)m_Animation.m_eAnimation];
                int index = m_Animation.m_iIndex;
                float scalex = m_Animation.m_MayaCamera.transform.localScale.x;
                float scaley = m_Animation.m_MayaCamera.transform.localScale.y;
                float scalez = m_Animation.m_MayaCamera.transform.localScale.z;
                if (scalex == 0.0f)
                {
                    scalex = 1.0f;
                }
                if (scaley == 0.0f)
                {
                    scaley = 1.0f;
                }
                if (scalez == 0.0f)
                {
                    scalez = 1.0f;
                }
                float x = cameraList[index].m_aMayaCamera[m_Animation.m_iMayaCameraIndex].trans.x / scalex;
                float y = cameraList[index].m_aMayaCamera[m_Animation.m_iMayaCameraIndex].trans.y / scaley;
                float z = cameraList[index].m_aMayaCamera[m_Animation.m_iMayaCameraIndex].trans.z / scalez;
                m_Animation.m_Camera.transform.localPosition = new Vector3(x, y, z);
                m_Animation.m_Camera.transform.localRotation = cameraList[index].m_aMayaCamera[m_Animation.m_iMayaCameraIndex].rotate;
                m_Animation.m_iState++;
                break;
            // State 3: waits until the clip stops playing, then moves to the next index and hands
            // back to Run's state 1.
            case 3:
                cameraList = m_Animation.m_aAnimationList[(int)m_Animation.m_eAnimation];
                index = m_Animation.m_iIndex;
                if (m_Animation.m_MayaCamera.GetComponent<Animation>().IsPlaying(cameraList[index].m_aMayaCamera[m_Animation.m_iMayaCameraIndex].base_camera))
                {
                    break;
                }
                m_Animation.m_iIndex++;
                m_Animation.m_iState = 1;
                break;
        }
    }

    public void Switch(eType type)
    {
        // Chooses which camera list to use from the enemy's remaining attack turns. If rest is
        // zero or below, turn is 0; otherwise it is CAMERA_NUM minus rest, floored at 0. With rest
        // 1, for example, turn is CAMERA_NUM - 1.
        int rest = BattleGlobalInterface.Parameter.GetEnemyAttackTurnRest();
        int turn = 0;
        if (rest <= 0)
        {
            turn = 0;
        }
        else
        {
            turn = Mathf.Max(BattleCharacter.CAMERA_NUM - rest, 0);
        }

        switch (type)
        {
            case eType.DEFAULT:
                break;
            case eType.PLAYER:
                {
                    List<ParameterStructures.BattleCamera> cameraList = BattleGlobalInterface.Player.GetCameraParameter(turn);
                    if (cameraList != null && cameraList.Count > 0)
                    {
                        // Gives every candidate the same weight, 100 divided by the count, so four
                        // entries get 25 each. The chosen entry becomes the side's stored pose.
                        float[] probability = new float[cameraList.Count];
                        for (int i = 0; i < probability.Length; ++i)
                        {
                            probability[i] = 100.0f / probability.Length;
                        }
                        int index = Utility.RandomChoose(probability);
                        m_vCamera3D_player = cameraList[index].player_trans;
                        m_qCamera3D_player = cameraList[index].player_rotate;
                    }
                    // Eases from the active camera's current pose. If the list was empty, the last
                    // stored player pose is used.
                    m_Move.Start(m_ActiveCamera.transform.localPosition, m_vCamera3D_player, m_ActiveCamera.transform.localRotation, m_qCamera3D_player, 8.0f);
                    break;
                }
            case eType.ENEMY:
                {
                    List<ParameterStructures.BattleCamera> cameraList = BattleGlobalInterface.Enemy.GetCameraParameter(turn);
                    if (cameraList != null && cameraList.Count > 0)
                    {
                        float[] probability = new float[cameraList.Count];
                        for (int i = 0; i < probability.Length; ++i)
                        {
                            probability[i] = 100.0f / probability.Length;
                        }
                        int index = Utility.RandomChoose(probability);
                        m_vCamera3D_enemy = cameraList[index].enemy_trans;
                        m_qCamera3D_enemy = cameraList[index].enemy_rotate;
                    }
                    m_Move.Start(m_ActiveCamera.transform.localPosition, m_vCamera3D_enemy, m_ActiveCamera.transform.localRotation, m_qCamera3D_enemy, 8.0f);
                    break;
                }
            case eType.ENDING:
                m_Move.Start(m_ActiveCamera.transform.localPosition, m_vCamera3D_player, m_ActiveCamera.transform.localRotation, m_qCamera3D_player, 8.0f);
                break;
        }
        // Cancels any shake so LateRun's shake step does not override the new move.
        m_Shake.m_fShakeTime = 0.0f;
    }
    /// <summary>
    /// Shows Camera3D and hides the prelude/ending rig, the character light and the VS rig. With
    /// bSynchro, Camera3D first copies the pose of the camera that was active, so the view does not
    /// jump.
    /// </summary>
    protected void  SwitchCamera3D(bool bSynchro = false)
    {
        NGUITools.SetActive(m_Camera3D, true);
        NGUITools.SetActive(m_Animation.m_MayaCamera, false);
        NGUITools.SetActive(BattleGlobalInterface.Light_Character, false);
        m_VS.m_MayaCamera.SetActive(false);
        if (m_ActiveCamera != null && bSynchro)
        {
            m_Camera3D.transform.localPosition = m_ActiveCamera.transform.localPosition;
            m_Camera3D.transform.localRotation = m_ActiveCamera.transform.localRotation;
        }
        m_ActiveCamera = m_Camera3D;
    }
    /// <summary>
    /// Reverse of SwitchCamera3D: the prelude/ending rig and the character light are shown and
    /// become the target of move and shake.
    /// </summary>
    protected void  SwitchAnimationCamera()
    {
        NGUITools.SetActive(m_Camera3D, false);
        NGUITools.SetActive(m_Animation.m_MayaCamera, true);
        NGUITools.SetActive(BattleGlobalInterface.Light_Character, true);
        m_VS.m_MayaCamera.SetActive(false);

        m_ActiveCamera = m_Animation.m_MayaCamera;
    }

    /// <summary>
    /// A new shake is ignored while one is still running. On Camera3D the intensity is multiplied
    /// by 1000, so the default 0.3 becomes an offset radius of 300.
    /// </summary>
    public void ShakeCamera(float fIntensity = SHAKE_DEFAULT_INTENCITY, float fTime = SHAKE_DEFAULT_TIME)
    {
        if (m_Shake.m_fShakeTime > 0.0f)
        {
            return;
        }

        if (m_ActiveCamera == m_Camera3D)
        {
            fIntensity *= 1000.0f;
        }

        m_Shake.Start(m_ActiveCamera.transform.localPosition, m_ActiveCamera.transform.localRotation, fIntensity, fTime);
    }

    /// <summary>
    /// Arms state 1 from the first prelude clip on the player slot. m_bRecover returns the view to
    /// Camera3D when the list ends.
    /// </summary>
    public void PlayPreludeAnimation()
    {
        m_Animation.m_eAnimation = eAnimation.PRELUDE;
        m_Animation.m_iIndex = 0;
        m_Animation.m_iState = 1;
        m_Animation.m_iMayaCameraIndex = 0;
        m_Animation.m_bRecover = true;
    }

    /// <summary>
    /// bPlayer picks slot 0 (player size) or slot 1 (enemy size). With no recovery, the rig keeps
    /// its last frame when the list ends.
    /// </summary>
    public void PlayEndingAnimation(bool bPlayer = true)
    {
        m_Animation.m_eAnimation = eAnimation.ENDING;
        m_Animation.m_iIndex = 0;
        m_Animation.m_iState = 1;
        m_Animation.m_iMayaCameraIndex = (bPlayer ? 0 : 1);
        m_Animation.m_bRecover = false;
    }

    /// <summary>
    /// Plays the VS rig directly, outside the clip state machine. IsPlaying does not report it.
    /// </summary>
    public void PlayVSAnimation()
    {
        NGUITools.SetActive(m_Camera3D, false);
        NGUITools.SetActive(BattleGlobalInterface.Light_Character, true);
        Utility.ReplayAnimation(m_VS.m_MayaCamera);
        m_ActiveCamera = m_VS.m_MayaCamera;
    }

    public void PlayPlayerSpecialSkillAnimation()
    {
        NGUITools.SetActive(m_Camera3D, false);
        NGUITools.SetActive(BattleGlobalInterface.Light_Character, true);
        Utility.ReplayAnimation(m_SpecialSkill_player.m_MayaCamera);
        // Marks the skill as playing; Run clears this once the rig's animation ends.
        m_SpecialSkill_player.m_iState = 1;
        m_ActiveCamera = m_SpecialSkill_player.m_MayaCamera;
    }

    public void PlayEnemySpecialSkillAnimation()
    {
        NGUITools.SetActive(m_Camera3D, false);
        NGUITools.SetActive(BattleGlobalInterface.Light_Character, true);
        Utility.ReplayAnimation(m_SpecialSkill_enemy.m_MayaCamera);
        m_SpecialSkill_enemy.m_iState = 1;
        m_ActiveCamera = m_SpecialSkill_enemy.m_MayaCamera;
    }

    /// <summary>
    /// Plays one clip on the prelude/ending rig directly, outside the state machine. The child
    /// camera goes to the origin, and the quaternion (0,1,0,0) turns it 180 degrees about Y.
    /// </summary>
    public void PlayAttackTurnAnimation()
    {
        SwitchAnimationCamera();
        Animation animation = m_Animation.m_MayaCamera.GetComponent<Animation>();
        animation.Rewind();
        animation.Play(m_AttackTurn.m_strAttackTurn);
        m_Animation.m_Camera.transform.localPosition = Vector3.zero;
        m_Animation.m_Camera.transform.localRotation = new Quaternion(0f, 1.0f, 0f, 0f);
        m_ActiveCamera = m_Animation.m_MayaCamera;
    }

    public void PlayEnemyAttackAnimation()
    {
        SwitchAnimationCamera();
        Animation animation = m_Animation.m_MayaCamera.GetComponent<Animation>();
        animation.Rewind();
        animation.Play(m_AttackTurn.m_strEnemyAttack);
        m_Animation.m_Camera.transform.localPosition = Vector3.zero;
        m_Animation.m_Camera.transform.localRotation = new Quaternion(0f, 1.0f, 0f, 0f);
        m_ActiveCamera = m_Animation.m_MayaCamera;
    }

    /// <summary>
    /// Passes true so Camera3D takes over from the rig's current pose instead of jumping back to
    /// its own.
    /// </summary>
    public void StopEnemyAttackAnimation()
    {
        SwitchCamera3D(true);
    }

    public void StopPlayerSpecialSkillAnimation()
    {
        SwitchCamera3D();
        m_SpecialSkill_player.m_MayaCamera.SetActive(false);
    }

    public void StopEnemySpecialSkillAnimation()
    {
        SwitchCamera3D();
        m_SpecialSkill_enemy.m_MayaCamera.SetActive(false);
    }

    /// <summary>
    /// Only acts while the clip state machine is running. It returns to Camera3D even for an ending
    /// sequence, and resets the state so Run and LateRun stop stepping clips.
    /// </summary>
    public void SkipAnimation()
    {
        if (!IsPlaying())
        {
            return;
        }

        SwitchCamera3D();
        m_Animation.m_iState = 0;
    }
    /// <summary>
    /// Finds the first state on the rig that is playing, whichever clip that is, and sets its time
    /// to the clip's length so it finishes on the next animation update. Nothing happens if no clip
    /// is playing.
    /// </summary>
    public void SkipAttackTurnAnimation()
    {
        string playing = string.Empty;
        Animation animation = m_Animation.m_MayaCamera.GetComponent<Animation>();
        foreach (AnimationState state in animation)
        {
            if (animation.IsPlaying(state.name))
            {
                playing = state.name;
                break;
            }
        }

        if (playing == string.Empty)
        {
            return;
        }
        animation[playing].time = animation.GetClip(playing).length;
    }


    /// <summary>
    /// True from the moment a prelude or ending is armed until its clip list runs out or is
    /// skipped.
    /// </summary>
    public bool IsPlaying()
    {
        return (m_Animation.m_iState > 0 ? true : false);
    }
    public bool IsPlayerSpecialSkillPlaying()
    {
        return (m_SpecialSkill_player.m_iState > 0 ? true : false);
    }
    public bool IsEnemySpecialSkillPlaying()
    {
        return (m_SpecialSkill_enemy.m_iState > 0 ? true : false);
    }



    /// <summary>
    /// Returns the "Camera/pos_SpmBG" child of the chosen side's special-skill rig.
    /// </summary>
    public GameObject GetPosSpmBG(bool bPlayer = true)
    {
        GameObject ret;
        if (bPlayer)
        {
            ret = m_SpecialSkill_player.m_MayaCamera.transform.FindChild("Camera/pos_SpmBG").gameObject;
        }
        else
        {
            ret = m_SpecialSkill_enemy.m_MayaCamera.transform.FindChild("Camera/pos_SpmBG").gameObject;
        }
        return ret;
    }

    /// <summary>
    /// Puts Camera3D back to the pose recorded in Awake, destroys the VS and special-skill rigs
    /// loaded by Initialize, and makes Camera3D active again.
    /// </summary>
    public void UnInitialize()
    {
        m_Camera3D.transform.localPosition = m_vCamera3D;
        m_Camera3D.transform.localRotation = m_qCamera3D;
        Destroy(m_VS.m_MayaCamera);
        Destroy(m_SpecialSkill_player.m_MayaCamera);
        Destroy(m_SpecialSkill_enemy.m_MayaCamera);

        SwitchCamera3D();
    }
}
