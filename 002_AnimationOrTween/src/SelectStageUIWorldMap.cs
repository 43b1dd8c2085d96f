/**
 * @file	SelectStageUIWorldMap.cs
 * @brief	ゲーム起動で作成される UIWorldMap 実装
 */

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Builds and drives the stage-select world map. Setup instantiates each area and stage into
/// m_aArea and m_aStage. Callback_Run runs every frame to zoom the map camera and clamp it. The
/// public Set* methods play unlock effects on objects that Setup recorded, and they address stages
/// by their index in m_aStage.
/// </summary>
public class SelectStageUIWorldMap : UIBase
{
	/**
	 * 定数
	 */
	private const int			STAGE_MAX           = 10;	//!< ステージ最大数
	/// <summary>
	/// This is the draggable-camera scale at z = PINCH_MAX. Callback_Run rescales it in proportion
	/// to |z|, so at z = -1850 the scale is 1850 / 700 * 0.8 ≈ 2.11.
	/// </summary>
	private const float			DRAGGABLE_CAMERA_SCALE = 0.8f;	//!< UIDraggableCamera のスケール
	/// <summary>
	/// The camera's local z is clamped to [PINCH_MIN, PINCH_MAX]. Setup starts it at PINCH_MAX.
	/// </summary>
	private const float			PINCH_MIN           = -1850f;	//!< ピンチ最小
	private const float			PINCH_MAX           = -700f;	//!< ピンチ最大
	/// <summary>
	/// Equals PINCH_MAX - PINCH_MIN. It turns z into a 0..1 zoom factor and also scales finger
	/// movement into z movement.
	/// </summary>
	private const float			PINCH_RANGE         = 1150f;	//!< ピンチ範囲
	/// <summary>
	/// x is limited to ±X_RANGE * fPinch. At z = PINCH_MIN the camera is pinned to x = 0, and at
	/// PINCH_MAX it may reach ±1400.
	/// </summary>
	private const float			X_RANGE             = 1400f;	//!< x軸移動可能範囲
	/// <summary>
	/// The lower y bound is Y0_MAX - Y0_RANGE * fPinch, which goes from 3100 at PINCH_MIN down to
	/// 2600 at PINCH_MAX.
	/// </summary>
	private const float			Y0_MIN              = 2600f;	//!< y0軸移動最初最小
	private const float			Y0_MAX              = 3100f;	//!< y0軸移動最初最大
	private const float			Y0_RANGE            = Y0_MAX - Y0_MIN;	//!< y0軸移動可能範囲
	/// <summary>
	/// The upper y bound is Y1_MIN + Y1_RANGE * fPinch, which goes from 8000 at PINCH_MIN up to
	/// 8500 at PINCH_MAX.
	/// </summary>
	private const float			Y1_MIN              = 8000f;	//!< y1軸移動最初最小
	private const float			Y1_MAX              = 8500f;	//!< y1軸移動最初最大
	private const float			Y1_RANGE            = Y1_MAX - Y1_MIN;	//!< y1軸移動可能範囲

	/**
	 * エリア格納用のデータ
	 */
	public class AreaInfo
	{
		public UserDataStructures.Area		m_Area;				//!< ユーザデータ編集対応
		public UnityEngine.GameObject		m_prefab;			//!< 生成したプレハブ
		public UnityEngine.GameObject		m_pos_WorldMap;		//!< 生成したpos_WorldMapNNプレハブ
		/// <summary>
		/// Set only when the area has a trophy gate and is either the last listed area or followed
		/// by a CLOSE area. SetAreaKeyUnlock nulls it once the unlock has played.
		/// </summary>
		public UnityEngine.GameObject		m_StageLock;		//!< 生成したプレハブ
		/// <summary>
		/// Created only for areas that are CLOSE when Setup runs. SetAreaUnlock uses it to play the
		/// cloud motion.
		/// </summary>
		public UnityEngine.GameObject		m_Clouds;			//!< 生成したプレハブ
		public UnityEngine.GameObject		m_Label;			//!< 生成したプレハブ
		/// <summary>
		/// Setup sets this when the entry at the end of m_AStage is cleared at the moment this
		/// area's StageLock is built. GetAreaFromStageLock(true) reads it.
		/// </summary>
		public bool							m_bEnableStageLockOpen;	//!< StageLock のロック解除を行える条件
	}

	/**
	 * ステージ格納用のデータ
	 */
	public enum eStageState
	{
		/// <summary>
		/// LOCK hides m_piece and shows m_lock. UNLOCK does the reverse.
		/// </summary>
		LOCK,
		UNLOCK,
	}
	/// <summary>
	/// One entry per non-empty stage slot. Its index in m_aStage is the index used by SetStageLock,
	/// SetStageUnlock, SetEnableButton and IsClick.
	/// </summary>
	public class StageInfo
	{
		public UserDataStructures.Area		m_Area;				//!< ユーザデータ編集対応
		public UserDataStructures.Stage		m_Stage;			//!< ユーザデータ編集対応
		public UnityEngine.GameObject		m_prefab;			//!< 生成したプレハブ
		/// <summary>
		/// m_piece is the clickable button passed to InitializeClick, and m_lock is the object
		/// shown instead while the stage is locked.
		/// </summary>
		public UnityEngine.GameObject		m_piece;			//!< 生成したプレハブ
		public UnityEngine.GameObject		m_lock;				//!< 生成したプレハブ
		public UnityEngine.GameObject		m_GetChance;		//!< 生成したプレハブ
		public UnityEngine.GameObject		m_GetChanceUnit;	//!< 生成したプレハブ
		public eStageState					m_eState;			//!< 状態
	}

	/**
	 * ステージ解放用のデータ
	 */
	public class StageReleaseInfo
	{
		public UserDataStructures.Area		m_Area;				//!< ユーザデータ編集対応
		/// <summary>
		/// At most one of these is built, for the first uncleared stage, and only when that stage
		/// is CLOSE.
		/// </summary>
		public StageInfo					m_Stage;
		/// <summary>
		/// Hidden in Setup and shown by SetStageOpen.
		/// </summary>
		public UnityEngine.GameObject		m_Eff_selected;			//!< 生成したプレハブ
		public UnityEngine.GameObject		m_Eff_stageopen;		//!< 生成したプレハブ
		/// <summary>
		/// m_Eff_lockopen and m_eff_open are children of m_Eff_stageopen, found by name. Both start
		/// hidden and are shown by SetStageLockOpen and SetStageOpen respectively.
		/// </summary>
		public UnityEngine.GameObject		m_Eff_lockopen;			//!< 生成したプレハブ
		public UnityEngine.GameObject		m_eff_open;				//!< 生成したプレハブ
	}

	/**
	 * ピンチ拡縮用のデータ
	 */
	protected class PinchInfo
	{
		/// <summary>
		/// Finger distance in pixels from the previous pinch frame. It is overwritten every pinch
		/// frame, even when the camera did not move.
		/// </summary>
		public float			m_fLength = 0;					//!< ピンチの長さ
		/// <summary>
		/// False outside a pinch, so the first two-finger frame only records the distance and does
		/// not move the camera.
		/// </summary>
		public bool				m_bPinch = false;				//!< ピンチ中
		/// <summary>
		/// Cleared by SetPinchEnable(false). Two touches are then handled like any other count, and
		/// drag stays enabled.
		/// </summary>
		public bool				m_bEnable = true;				//!< ピンチ可能

	}

	/**
	 * 変数
	 */
	protected UnityEngine.GameObject					m_WorldMap;		//!< 生成したプレハブ
	protected UnityEngine.GameObject					m_CameraMap;	//!< 生成したプレハブ
	/// <summary>
	/// The stage to treat as current. Setup assigns it repeatedly, and the last assignment wins. If
	/// nothing matched, it falls back to the last stage created.
	/// </summary>
	protected UnityEngine.GameObject					m_StageMin;		//!< 生成したプレハブ
	/// <summary>
	/// Null when the first uncleared stage was not CLOSE. SetStageLockOpen and SetStageOpen then do
	/// nothing.
	/// </summary>
	protected StageReleaseInfo							m_StageRelease;	//!< Stage解放用ワーク
	protected PinchInfo									m_Pinch = new PinchInfo();	//!< ピンチ拡縮用ワーク

	//! エリアワーク
	protected List<AreaInfo>							m_aArea = new List<AreaInfo>();
	//! ステージワーク
	protected List<StageInfo>							m_aStage = new List<StageInfo>();
	//! ドラッグ状態強制利用更新フラグ
	protected bool										m_bEnableDragForce = true;


	/// <summary>
	/// Linear search by StageID. Returns the first match's prefab, or null if no stage matches.
	/// </summary>
	public UnityEngine.GameObject GetStageFromStageID(int id)
	{
		foreach (SelectStageUIWorldMap.StageInfo stage in m_aStage) {
			if (stage.m_Stage.m_Stage.StageID == id) {
				return stage.m_prefab;
			}
		}
		return null;
	}

	/// <summary>
	/// Null until Setup has assigned it, and it stays null if Setup exited early.
	/// </summary>
	public UnityEngine.GameObject GetStageMin()
	{
		return m_StageMin;
	}

	public StageReleaseInfo GetStageRelease()
	{
		return m_StageRelease;
	}


	/**
	 * セットアップが完了するまでのコルーチン
	 */
	protected override IEnumerator Setup(object[] args = null)
	{
		// Reused as a scratch reference for each object created through Add.
		UnityEngine.GameObject prefab = null;
		//! 枠
		prefab = Add(Utility.CreateGameObject("Prefabs/GUI/Panel_selectstage", GlobalInterface.UIRootCenter.transform, false));
		// These two corners become the UIViewport bounds at the end of Setup.
		UnityEngine.GameObject top_left = prefab.transform.FindChild("window1/top_left").gameObject;
		UnityEngine.GameObject bottom_right = prefab.transform.FindChild("window1/bottom_right").gameObject;

		UnityEngine.GameObject CameraMap = GlobalInterface.ViewUI.transform.FindChild("CameraMap").gameObject;
		m_CameraMap = CameraMap;
		UIDraggableCamera draggablecamera = CameraMap.GetComponent<UIDraggableCamera>();
		// At z = PINCH_MAX the scaling formula in Callback_Run also yields exactly 0.8, so zooming
		// starts without a jump.
		draggablecamera.scale.x = DRAGGABLE_CAMERA_SCALE;
		draggablecamera.scale.y = DRAGGABLE_CAMERA_SCALE;
		m_CameraMap.transform.localPosition = new UnityEngine.Vector3(m_CameraMap.transform.localPosition.x, m_CameraMap.transform.localPosition.y, PINCH_MAX);

		UserDataStructures.User user = UserDataManager.GetUser();

		//! マップ
		prefab = Add(Utility.CreateGameObject("Prefabs/GUI/WorldMap", GlobalInterface.UIRootworldMap.transform, false));
		m_WorldMap = prefab;

		UnityEngine.GameObject BG = prefab.transform.FindChild("BG").gameObject;
		// Every drag surface (BG, area, stage, piece) is linked to the same camera, so dragging
		// any of them pans the map. SetEnableDrag toggles all of them.
		BG.GetComponent<UIDragCamera>().draggableCamera = CameraMap.GetComponent<UIDraggableCamera>();

		//! トロフィー獲得数
		int iTrophy = user.GetTrophy();

		// Becomes true at the first uncleared stage across all areas. Later uncleared stages get
		// no effect and stay LOCK.
		bool	bForceOpen = false;

		//各エリアの生成
		List<UserDataStructures.Area> areaList = UserDataManager.GetAreaList(false);

		UnityEngine.GameObject worldmap = null;
		// If the load yields null, Setup stops here. No areas or stages are built, and the
		// viewport is never assigned.
		yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadWorldMap(1, m_WorldMap.transform.FindChild("pos_WorldMap").gameObject.transform, (ret) => { worldmap = ret; }));

		if (worldmap == null) {
			yield break;
		}

		for (int areaIndex = 0; areaIndex < areaList.Count; areaIndex++)
		{
			AreaInfo areainfo = new AreaInfo();
			areainfo.m_Area = areaList[areaIndex];

			ParameterStructures.Area area = areaList[areaIndex].m_Area;
			// Pads the area number to two digits, so AreaNo 3 gives "pos_WorldMap03".
			string strAreaNo = string.Format("{0:00}", area.AreaNo);
			UnityEngine.GameObject pos_WorldMap = worldmap.transform.FindChild("pos_WorldMap" + strAreaNo).gameObject;
			UnityEngine.GameObject areaprefab = pos_WorldMap.transform.FindChild(area.prefabs).gameObject;
			areaprefab.GetComponent<UIDragCamera>().draggableCamera = CameraMap.GetComponent<UIDraggableCamera>();
			areainfo.m_prefab = areaprefab;
			areainfo.m_pos_WorldMap = pos_WorldMap;
			areainfo.m_Label = areaprefab.transform.FindChild("BG/stage_board/Label").gameObject;
			areainfo.m_Label.GetComponent<UILabel>().text = area.name_msg.GetMessage();
			// A closed area gets clouds and a hidden label. SetAreaUnlock later plays the clouds
			// and shows the label.
			if (areainfo.m_Area.m_eState == Constant.eAreaState.CLOSE) {
				prefab = Add(Utility.CreateGameObject("Prefabs/Units/Clouds", pos_WorldMap.transform, false));
				areainfo.m_Clouds = prefab;
				NGUITools.SetActive(areainfo.m_Label, false);
			}
			m_aArea.Add(areainfo);

			//! 各ステージの生成
			for (int iStage = 0; iStage < STAGE_MAX; iStage++) {
				if (area.stage_ID[iStage] <= 0) {
					continue;
				}

				UserDataStructures.Stage stage = UserDataManager.GetStageFromStageID(area.stage_ID[iStage]);
				string strStage = string.Format("{0:00}", iStage + 1);
				UnityEngine.GameObject pos_Stage = areaprefab.transform.FindChild("pos_Stage" + strStage).gameObject;

				//討伐アイコンで生成するプレハブを変更する。
				UnityEngine.GameObject stageprefab = null;
				// Uses the boss prefab when the enemy has not been obtained and the stage has a
				// positive enemy_get_score.
				if (!stage.m_bEnemyGet && stage.m_Stage.enemy_get_score > 0) {
					stageprefab = Add(Utility.CreateGameObject("Prefabs/Units/BossStage", pos_Stage.transform, false));
				} else {
					stageprefab = Add(Utility.CreateGameObject("Prefabs/Units/Stage", pos_Stage.transform, false));
				}

				StageInfo stageinfo = new StageInfo();
				stageinfo.m_Area = areainfo.m_Area;
				stageinfo.m_Stage = stage;
				stageinfo.m_prefab = stageprefab;
				stageinfo.m_piece = stageprefab.transform.FindChild("piece").gameObject;
				stageinfo.m_lock = stageprefab.transform.FindChild("lock").gameObject;
				stageinfo.m_eState = eStageState.LOCK;

				stageprefab.GetComponent<UIDragCamera>().draggableCamera = CameraMap.GetComponent<UIDraggableCamera>();
				stageinfo.m_piece.GetComponent<UIDragCamera>().draggableCamera = CameraMap.GetComponent<UIDraggableCamera>();

				UnityEngine.GameObject stage_num = stageprefab.transform.FindChild("piece/stage_num").gameObject;
				stage_num.GetComponent<UILabel>().text = UIManager.GetDialogMessage(120, area.stage_ID[iStage]);

				UnityEngine.GameObject stamina = stageprefab.transform.FindChild("piece/stamina").gameObject;
				stamina.GetComponent<UILabel>().text = UIManager.GetDialogMessage(121, stageinfo.m_Stage.m_Stage.consume_strength);

				UnityEngine.GameObject Cups = stageprefab.transform.FindChild("piece/Cups").gameObject;
				// Shows the first m_iTrophy cups, named "01", "02" and so on. For example,
				// m_iTrophy 2 with a maximum of 3 shows 01 and 02 and hides 03.
				for (int j = 0; j < Constant.STAGE_TROPHY_MAX; j++) {
					UnityEngine.GameObject cup = Cups.transform.FindChild(string.Format("{0:00}", j + 1)).gameObject;
					if (j < stageinfo.m_Stage.m_iTrophy) {
						NGUITools.SetActive(cup, true);
					} else {
						NGUITools.SetActive(cup, false);
					}
				}

				//解放演出
				if (!bForceOpen && !stageinfo.m_Stage.m_bClear) {
					UnityEngine.GameObject Eff_selected = Utility.CreateGameObject("Prefabs/Effects/Eff_selected", stageprefab.transform, false);
					if (stage.m_eState == Constant.eStageState.CLOSE) {
						StageReleaseInfo releaseinfo = new StageReleaseInfo();
						releaseinfo.m_Area = areainfo.m_Area;
						releaseinfo.m_Stage = stageinfo;
						releaseinfo.m_Eff_selected = Eff_selected;
						releaseinfo.m_Eff_stageopen = Utility.CreateGameObject("Prefabs/Effects/Eff_stageopen", stageprefab.transform, false);
						releaseinfo.m_Eff_lockopen = releaseinfo.m_Eff_stageopen.transform.FindChild("Eff_lockopen").gameObject;
						releaseinfo.m_eff_open = releaseinfo.m_Eff_stageopen.transform.FindChild("eff_open").gameObject;
						NGUITools.SetActive(releaseinfo.m_Eff_selected, false);
						NGUITools.SetActive(releaseinfo.m_Eff_lockopen, false);
						NGUITools.SetActive(releaseinfo.m_eff_open, false);
						m_StageRelease = releaseinfo;
					} else {
						stageinfo.m_eState = eStageState.UNLOCK;
					}

					// That stage becomes m_StageMin only when its area is OPEN.
					if (areainfo.m_Area.m_eState == Constant.eAreaState.OPEN) {
						m_StageMin = stageprefab;
					}

					bForceOpen = true;
					
				}
				//既にクリアしているステージ
				else if (stageinfo.m_Stage.m_bClear) {
					m_StageMin = stageprefab;
					stageinfo.m_eState = eStageState.UNLOCK;
				}

				// The getchance entry names the prefab under Prefabs/Units. Stages whose enemy is
				// already obtained get none.
				if (area.getchance[iStage] != System.String.Empty && !stage.m_bEnemyGet) {
					stageinfo.m_GetChance = Utility.CreateGameObject("Prefabs/Units/" + area.getchance[iStage], stageprefab.transform, false);
					if (stageinfo.m_GetChance != null) {
						UnityEngine.GameObject pos_unit = stageinfo.m_GetChance.transform.FindChild("group/pos_unit").gameObject;
						ParameterStructures.Character character = SingletonMonoBehaviour<ParameterManager>.Instance.GetCharacter(stage.m_Stage.enemy_characterID);
						stageinfo.m_GetChanceUnit = UIManager.CreateUnitElementGC(character, pos_unit.transform);
						// Stages that are not unlocked show the unit as a silhouette. SetStageOpen
						// later hides its Character_Silhouette child.
						if (stageinfo.m_eState != eStageState.UNLOCK) {
							UIManager.SetUnitElementSilhouetteTexture(stageinfo.m_GetChanceUnit, character);
						}

						//! エリアがロック中のときは、入手チャンスは非表示
						if (areainfo.m_Area.m_eState == Constant.eAreaState.CLOSE) {
							// The object stays hidden until SetStageGetChanceOpen is called with
							// this area's ID.
							NGUITools.SetActive(stageinfo.m_GetChance, false);
						}
					}
				}

				// m_aStage is ordered by area, then by slot. That order defines the button
				// indices.
				m_aStage.Add(stageinfo);
			}

			//StageLock生成
			if (area.trophy > 0) {
				if (areaIndex == areaList.Count - 1 || areaList[areaIndex + 1].m_eState == Constant.eAreaState.CLOSE) {
					UnityEngine.GameObject pos_StageLock = areaprefab.transform.FindChild("pos_StageLock").gameObject;
					UnityEngine.GameObject StageLock = Add(Utility.CreateGameObject("Prefabs/Units/StageLock", pos_StageLock.transform, false));
					UnityEngine.GameObject Label_value = StageLock.transform.FindChild("Label_value").gameObject;
					Label_value.GetComponent<UILabel>().text = iTrophy + "/" + area.trophy.ToString();
					areainfo.m_StageLock = StageLock;
					//! Stage全数クリアかどうか
					StageInfo last = m_aStage[m_aStage.Count - 1];
					if (last.m_Stage.m_bClear) {
						areainfo.m_bEnableStageLockOpen = true;
					}
				}
			}

			//各エリアマップ生成
			UnityEngine.GameObject map = null;
			// Each area map finishes loading before the loop moves on to the next area.
			yield return StartCoroutine(SingletonMonoBehaviour<ResourceManager>.Instance.LoadArea("map_" + strAreaNo, areaprefab.transform.FindChild("BG/pos_map"), (ret) => { map = ret; }));
		}

		//クリアエリアの次のエリアの看板消す

		if (areaList.Count < Constant.AREA_MAX) {
			string strAreaNo = string.Format("{0:00}", areaList.Count);
			UnityEngine.GameObject pos_WorldMap = worldmap.transform.FindChild("pos_WorldMap" + strAreaNo).gameObject;
			UnityEngine.GameObject stage_board = pos_WorldMap.transform.FindChild("Area" + strAreaNo + "/BG/stage_board").gameObject;
			NGUITools.SetActive(stage_board, false);
		}

		//クリアエリアの次のエリアの生成
		if (areaList.Count + 1 < Constant.AREA_MAX) {
			string strAreaNo = string.Format("{0:00}", areaList.Count + 1);
			UnityEngine.GameObject pos_WorldMap = worldmap.transform.FindChild("pos_WorldMap" + strAreaNo).gameObject;
			prefab = Add(Utility.CreateGameObject("Prefabs/Units/Clouds", pos_WorldMap.transform, false));
		}
		

		//最後に開放したステージがない場合一番最後のステージにしておく。
		if (m_StageMin == null && m_aStage.Count > 0) {
			m_StageMin = m_aStage[m_aStage.Count - 1].m_prefab;
			Utility.CreateGameObject("Prefabs/Effects/Eff_selected", m_StageMin.transform, false);
		}

		//ボタンの初期設定
		if (m_aStage.Count > 0) {
			List<UnityEngine.GameObject> buttons = new List<UnityEngine.GameObject>();
			
			for (int i = 0; i < m_aStage.Count; i++) {
				switch (m_aStage[i].m_eState) {
					case eStageState.LOCK:
						// bSkip true snaps the unlock tween to its end, so restored stages show no
						// animation.
						SetStageLock(i, true);
						break;
					case eStageState.UNLOCK:
						SetStageUnlock(i, true);
						break;
				}
				// The list is built in m_aStage order, so IsClick(i) and SetEnableButton(i) refer
				// to m_aStage[i].
				buttons.Add(m_aStage[i].m_piece);
			}

			InitializeClick(buttons);

			//スタミナ制御
			int stamina_max = UserDataManager.GetUser().m_iStaminaMax;
			for (int i = 0; i < m_aStage.Count; i++) {
				// A stage whose cost is above max stamina is disabled. A cost equal to max stamina
				// stays enabled.
				if (stamina_max < m_aStage[i].m_Stage.m_Stage.consume_strength) {
					SetEnableButton(i, false);
				} else {
					SetEnableButton(i, true);
				}
			}
		}

		// ドラッグカメラの設定
		UIViewport viewport = CameraMap.GetComponent<UIViewport>();
		viewport.topLeft = top_left.transform;
		viewport.bottomRight = bottom_right.transform;
	}


	/**
	 * ピンチ拡縮、ドラッグ範囲制御
	 */
	protected override void Callback_Run()
	{
		//! タッチ数取得
		int iCount = 0;
		// Counts touches that have not ended or been canceled. A pinch runs only when exactly two
		// remain.
		List<int> TouchesPrefix = new List<int>();
		foreach (UnityEngine.Touch touch in UnityEngine.Input.touches) {
			if (touch.phase != UnityEngine.TouchPhase.Ended && touch.phase != UnityEngine.TouchPhase.Canceled) {
				TouchesPrefix.Add(iCount);
				++iCount;
			}
		}

		//! ピンチ中
		if (iCount == 2 && m_Pinch.m_bEnable) {
			if (m_Pinch.m_bPinch == false) {
				m_Pinch.m_fLength = UnityEngine.Vector2.Distance(UnityEngine.Input.touches[TouchesPrefix[0]].position, UnityEngine.Input.touches[TouchesPrefix[1]].position);
				m_Pinch.m_bPinch = true;
			} else {
				// Converts a change in pixels to a change in z: 2 / longer screen side * 1150. On
				// a 1920-pixel side that is about 1.198 z per pixel.
				float s = (1.0f / (UnityEngine.Screen.width > UnityEngine.Screen.height ? UnityEngine.Screen.width : UnityEngine.Screen.height)) * 2.0f;
				s *= PINCH_RANGE;
				float fLength = UnityEngine.Vector2.Distance(UnityEngine.Input.touches[TouchesPrefix[0]].position, UnityEngine.Input.touches[TouchesPrefix[1]].position);
				// A dead zone of 1% of the longer side, 19.2 px on 1920. Because the length is
				// stored every frame, slow per-frame changes below this never move the camera.
				float fTolerance = (UnityEngine.Screen.width > UnityEngine.Screen.height ? UnityEngine.Screen.width : UnityEngine.Screen.height) * 0.01f;
				float fDifference = m_Pinch.m_fLength - fLength;
				if (UnityEngine.Mathf.Abs(fDifference) > fTolerance) {
					//! 指が閉じる
					if (fDifference > 0) {
						float fPinchPos = m_CameraMap.transform.localPosition.z - fDifference * s;
						fPinchPos = UnityEngine.Mathf.Clamp(fPinchPos, PINCH_MIN, PINCH_MAX);
						m_CameraMap.transform.localPosition = new UnityEngine.Vector3(m_CameraMap.transform.localPosition.x, m_CameraMap.transform.localPosition.y, fPinchPos);
					}
					//! 指が開く
					else if (fDifference < 0) {
						float fPinchPos = m_CameraMap.transform.localPosition.z - fDifference * s;
						fPinchPos = UnityEngine.Mathf.Clamp(fPinchPos, PINCH_MIN, PINCH_MAX);
						m_CameraMap.transform.localPosition = new UnityEngine.Vector3(m_CameraMap.transform.localPosition.x, m_CameraMap.transform.localPosition.y, fPinchPos);
					}

					//! スケール
					UIDraggableCamera draggablecamera = m_CameraMap.GetComponent<UIDraggableCamera>();
					// The scale follows |z|: 0.8 at -700, and about 2.11 at -1850.
					float fScale = UnityEngine.Mathf.Abs(m_CameraMap.transform.localPosition.z) / UnityEngine.Mathf.Abs(PINCH_MAX) * DRAGGABLE_CAMERA_SCALE;
					draggablecamera.scale.x = fScale;
					draggablecamera.scale.y = fScale;
				}
				m_Pinch.m_fLength = fLength;
			}

			// Map dragging is off while pinching, so two fingers do not also pan the map.
			SetEnableDrag(false);
		} else {
			m_Pinch.m_bPinch = false;

			SetEnableDrag(true);
		}


		//! ドラッグ制約-----------------------------------------
		
		//! ステージ解放チェック
		AreaInfo areainfo = GetAreaFromStageLock();
		if (areainfo != null) {
			//! ステージ解放が行われている場合、利用エリアのStageLockの座標まで移動可能にする
			UnityEngine.Vector3 pos = Utility.GetWorldPosition(areainfo.m_StageLock);
			if (m_CameraMap.transform.localPosition.y > pos.y) {
				m_CameraMap.transform.localPosition = new UnityEngine.Vector3(m_CameraMap.transform.localPosition.x, pos.y, m_CameraMap.transform.localPosition.z);
			}
		}
		
		//! X軸　ドラッグ制限(ﾋﾟﾝﾁで移動可能範囲が変更される)
		float fPinch = UnityEngine.Mathf.Clamp01((m_CameraMap.transform.localPosition.z - PINCH_MIN) / PINCH_RANGE);
		float fX = X_RANGE * fPinch;
		if (m_CameraMap.transform.localPosition.x < -fX) {
			m_CameraMap.transform.localPosition = new UnityEngine.Vector3(-fX, m_CameraMap.transform.localPosition.y, m_CameraMap.transform.localPosition.z);
		} else if (m_CameraMap.transform.localPosition.x > fX) {
			m_CameraMap.transform.localPosition = new UnityEngine.Vector3(fX, m_CameraMap.transform.localPosition.y, m_CameraMap.transform.localPosition.z);
		}

		//! Y軸　ドラッグ制限(ﾋﾟﾝﾁで移動可能範囲が変更される)
		float fY0 = Y0_MAX - (Y0_RANGE * fPinch);
		float fY1 = (Y1_RANGE * fPinch) + Y1_MIN;
		if (m_CameraMap.transform.localPosition.y < fY0) {
			m_CameraMap.transform.localPosition = new UnityEngine.Vector3(m_CameraMap.transform.localPosition.x, fY0, m_CameraMap.transform.localPosition.z);
		} else if (m_CameraMap.transform.localPosition.y > fY1) {
			m_CameraMap.transform.localPosition = new UnityEngine.Vector3(m_CameraMap.transform.localPosition.x, fY1, m_CameraMap.transform.localPosition.z);
		}
	}


	/**
	 * ドラッグの有効無効をセットする
	 */
	public void SetEnableDrag(bool b)
	{
		// With the force flag off, every request disables drag. This includes the
		// SetEnableDrag(true) that Callback_Run issues each frame.
		if (m_bEnableDragForce == false) {
			b = false;
		}
		// GetComponentsInChildren skips inactive objects by default, so drag cameras on hidden
		// objects keep their current enabled state.
		UIDragCamera[] camera = m_WorldMap.GetComponentsInChildren<UIDragCamera>();
		for (int i = 0; i < camera.Length; i++) {
			camera[i].enabled = b;
		}
	}

	//! ドラッグ強制利用更新フラグのセットを行う。
	public void SetEnableDragForce(bool b)
	{
		// Setting the flag to true re-enables drag immediately. Setting it to false disables drag
		// until the flag is restored.
		m_bEnableDragForce = b;
		SetEnableDrag(b);
	}

	/**
	 * 木箱状態にする
	 */
	public void SetStageLock(int index, bool bSkip = false)
	{
		// An out-of-range index is ignored.
		if (index < 0 || index >= m_aStage.Count) {
			return;
		}
		NGUITools.SetActive(m_aStage[index].m_piece, false);
		NGUITools.SetActive(m_aStage[index].m_lock, true);
	}

	/**
	 * ステージピース状態にする
	 */
	public void SetStageUnlock(int index, bool bSkip = false)
	{
		if (index < 0 || index >= m_aStage.Count) {
			return;
		}
		SetStageUnlock(m_aStage[index], bSkip);
	}

	/// <summary>
	/// Plays the piece tween forward. With bSkip the tween factor jumps to 1, so the end state
	/// shows at once; SetStageOpen passes false to animate.
	/// </summary>
	public void SetStageUnlock(StageInfo stage, bool bSkip = false)
	{
		UITweener tween = stage.m_piece.GetComponent<UITweener>();
		tween.Play(true);
		if (bSkip) {
			tween.tweenFactor = 1.0f;
		}
		NGUITools.SetActive(stage.m_piece, true);
		NGUITools.SetActive(stage.m_lock, false);
		stage.m_eState = eStageState.UNLOCK;
	}

	/**
	 * ステージ解放のエフェクトだし
	 */
	public void SetStageLockOpen()
	{
		// A no-op when Setup found no CLOSE stage to release.
		if (m_StageRelease == null) {
			return;
		}
		NGUITools.SetActive(m_StageRelease.m_Eff_lockopen, true);
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("se047", false, 1.0f);
	}

	/**
	 * ステージ解放
	 */
	public void SetStageOpen()
	{
		if (m_StageRelease == null) {
			return;
		}
		// Unlocks the recorded stage with animation, then removes the silhouette that Setup
		// applied to its get-chance unit.
		SetStageUnlock(m_StageRelease.m_Stage, false);
		if (m_StageRelease.m_Stage.m_GetChanceUnit != null) {
			NGUITools.SetActive(m_StageRelease.m_Stage.m_GetChanceUnit.transform.FindChild("Unit/Button_Unit/scale/Character_Silhouette").gameObject, false);
		}
		
		NGUITools.SetActive(m_StageRelease.m_eff_open, true);
		NGUITools.SetActive(m_StageRelease.m_Eff_selected, true);
	}

	/**
	 * 入手チャンスの開放
	 */
	public void SetStageGetChanceOpen(int area_id)
	{
		//! 入手チャンスを表示
		foreach (StageInfo stage in m_aStage) {
			// Shows and plays the get-chance object of every stage whose area ID matches.
			if (stage.m_Area.m_Area.AreaID == area_id) {
				NGUITools.SetActive(stage.m_GetChance, true);
				Utility.PlayTween(stage.m_GetChance, false, true, false);
			}
		}
	}

	/**
	 * エリア開放に伴うStageLockの解放
	 */
	public void SetAreaKeyUnlock(int area_id)
	{
		foreach (AreaInfo area in m_aArea) {
			if (area.m_Area.m_Area.AreaID == area_id) {
				if (area.m_StageLock != null) {
					NGUITools.SetActive(area.m_StageLock.transform.FindChild("eff_lock01").gameObject, true);
					Utility.PlayTween(area.m_StageLock, false, true, false);
					// Clearing the reference makes a second call a no-op. It also lets
					// GetAreaFromStageLock and the y limit in Callback_Run move on to the next
					// area that has a lock.
					area.m_StageLock = null;
				}
			}
		}
	}

	/**
	 * エリア開放の演出
	 */
	public void SetAreaUnlock(int area_id)
	{
		foreach (AreaInfo area in m_aArea) {
			if (area.m_Area.m_Area.AreaID == area_id) {
				// Only areas that were CLOSE at Setup have clouds, so other areas do nothing here.
				if (area.m_Clouds != null) {
					Utility.ReplayAnimation(area.m_Clouds, "motion_cloud");
					NGUITools.SetActive(area.m_Label, true);
				}
			}
		}
	}

	/**
	 * ピンチ操作の有効無効
	 */
	public void SetPinchEnable(bool b)
	{
		m_Pinch.m_bEnable = b;
	}


	/**
	 * ステージ解放ができるエリアの取得
	 */
	public AreaInfo GetAreaFromStageLock(bool bReleaseCheck = false)
	{
		// Returns the first area in list order that still has a StageLock. With bReleaseCheck, it
		// returns null unless that area's release flag is set.
		foreach (AreaInfo area in m_aArea) {
			if (area.m_StageLock != null) {
				if (bReleaseCheck == true && area.m_bEnableStageLockOpen == false) {
					return null;
				}
				return area;
			}
		}
		return null;
	}

	/**
	 * 指定エリアのCenter
	 */
	public UnityEngine.GameObject GetAreaCenter(int area_id)
	{
		foreach (AreaInfo area in m_aArea) {
			if (area.m_Area.m_Area.AreaID == area_id) {
				return area.m_pos_WorldMap;
			}
		}

		return null;
	}

	/**
	 * 指定AreaIDの次のエリアのIDを返す。
	 */
	public int GetNextAreaID(int area_id)
	{
		bool	is_get_next = false;

		// Returns the ID of the entry after the match in m_aArea order. Returns -1 when the ID is
		// absent or belongs to the last area.
		foreach (AreaInfo area in m_aArea) {
			if (is_get_next == true) {
				return area.m_Area.m_Area.AreaID;
			}
			if (area.m_Area.m_Area.AreaID == area_id) {
				is_get_next = true;
			}
		}

		return -1;
	}

	/**
	 * 選択肢状態の取得
	 */
	public SelectStageGlobalInterface.SelectedInfo GetSelected()
	{
		// Returns the lowest-index stage whose button reports a click, or null when none does.
		for (int i = 0; i < m_aStage.Count; i++) {
			if (IsClick(i)) {
				SelectStageGlobalInterface.SelectedInfo info = new SelectStageGlobalInterface.SelectedInfo();
				info.m_Area = m_aStage[i].m_Area;
				info.m_Stage = m_aStage[i].m_Stage;
				return info;
			}
		}
		return null;
	}
}
