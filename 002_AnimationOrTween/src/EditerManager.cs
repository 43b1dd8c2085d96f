/*
 * Runs a phrase editor with two modes: playback presses the dance buttons at a phrase's recorded
 * tap times, and recording captures live button presses into the phrase as timeline markers.
 * Update reads the keyboard, syncs the button icons with editType, then runs PlayAction or
 * EditAction. Both of those end in UpdateStep, which advances step from elapsed time and either
 * stops or moves to the level's next phrase. The methods share editPhrase, step, startTime and the
 * two marker lists. SetEditPhrase or SetEditLevel must run before play or record, because
 * SetMusicData there fills interval, stepCount and playingRate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EditerManager : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Awake and cleared in OnDestroy, so it is null before Awake and after
	/// destruction.
	/// </summary>
	public static EditerManager Instance { get; private set; }
	 
	/// <summary>
	/// Stay is idle, Play replays editPhrase, Standby is the countdown set by RecordButtonEvent,
	/// and Edit is live recording, entered when CountDown finishes.
	/// </summary>
	public enum EditType
	{
		Stay,
		Play,
		Standby,
		Edit
	}

	/// <summary>
	/// Holds a copy made in SetEditPhrase, so edits reach a level only when written back into
	/// editLevel.phraseData.
	/// </summary>
	[HideInInspector] public Phrase			editPhrase;
	[HideInInspector] public Level			editLevel;
	
	public CriAtomSource	bgmSource;
	/// <summary>
	/// Indexed by button number in ButtonAction, so it needs an entry for each of the five buttons.
	/// </summary>
	public CriAtomSource[]	seSource;
	public CharacterAnimator[]	charas;

	public GameObject phraseLinePrefab;
	public Transform phraseLineAnchor;

	public GameObject markerPrefab;
	/// <summary>
	/// One row per marker that can share a step; Init copies its length into buttonSynchroMax.
	/// </summary>
	public Transform[] markerAnchor;
	
	public GameObject countDown;
	
	public GameObject playButton;
	public GameObject recordButton;
	public GameObject levelPlayModeButton;

	public UISlider editorSlider;

	[HideInInspector] public Transform editorSliderThumb;
	
	/// <summary>
	/// Each receives OnPress(true/false) messages from the keypad, from AutoButton and from
	/// StopEvent.
	/// </summary>
	public GameObject DanceButton1;
	public GameObject DanceButton2;
	public GameObject DanceButton3;
	public GameObject DanceButton4;
	public GameObject DanceButton5;
	
	
	[HideInInspector] public int		buttonSynchroMax;

	private CharacterAnimator nowChara;
	private CharacterAnimator prevChara;
	
	private int charaIndex;

	[HideInInspector] public EditType 	editType;
	private AnimationManager	animManager;
	private GameObject			playButtonObj;
	private GameObject			pauseButtonObj;
	private GameObject			recordButtonObj;
	private GameObject			levelPlayModeOnObj;
	
	/// <summary>
	/// Seconds per step, copied from editPhrase by SetMusicData.
	/// </summary>
	private float interval;
	private int   stepCount;
	
	private float playTime;
	private float nowPlayTime;
	private int   step;
	
	private float startTime;
	/// <summary>
	/// 1 / playTime, used to map elapsed seconds to a 0..1 slider value; for example, playTime 8
	/// gives 0.125.
	/// </summary>
	private float playingRate;
	
	/// <summary>
	/// Local x of the timeline end; step k is centred at endPhraseLine / stepCount * (k + 0.5).
	/// </summary>
	[HideInInspector] public float endPhraseLine;
	
	/// <summary>
	/// Set when auto-play reaches a RepeatPress, so ButtonAction plays PressDance instead of a
	/// single dance; cleared on release or by StopEvent.
	/// </summary>
	private bool isRepeatDance;
	
	/// <summary>
	/// Rebuilt at each playback start; each entry's isTap flag stops it from firing twice.
	/// </summary>
	private List<Phrase.TapCheck> tapCheckList;
	
	/// <summary>
	/// markerCtrls holds markers created by the current recording whose button is still held, and
	/// EditAction drops them on release. markerCtrlAll holds every marker on the timeline.
	/// </summary>
	private List<MarkerCtrl> markerCtrls		= new List<MarkerCtrl>();
	private List<MarkerCtrl> markerCtrlAll		= new List<MarkerCtrl>();

	[HideInInspector] public int	levelPhraseIndex ;
	
	private bool isLevelPlayMode	= true;
	
	/// <summary>
	/// Toggled by ButtonAction and read every frame by EditAction as the held state of each button.
	/// </summary>
	private bool[] isPressBtn = new bool[5];
	
	private void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start() 
	{
		Init();
	}
	
	void Init()
	{
		editPhrase	= null;
		editLevel	= null;
		
		// Must be fetched before ChangeChara, which assigns animManager.animator.
		animManager = gameObject.GetComponent<AnimationManager>();
		
		foreach (CharacterAnimator script in charas)
		{
			script.gameObject.SetActive(false);
		}
		ChangeChara(0);
		editType = EditType.Stay;
		
		markerCtrls.Clear();
		markerCtrlAll.Clear();
		
		if (editorSlider != null)
		{
			// Used in EditAction as the x position that a growing hold marker stretches to.
			editorSliderThumb = editorSlider.transform.FindChild("Thumb");
		}
		
		if (markerAnchor != null)
		{
			buttonSynchroMax = markerAnchor.Length;
		}
		
		if (playButton != null)
		{
			playButtonObj   = playButton.transform.FindChild("play").gameObject;
			pauseButtonObj  = playButton.transform.FindChild("pause").gameObject;
		}
		
		if (recordButton != null)
		{
			recordButtonObj = recordButton.transform.FindChild("Record").gameObject;
		}
		
		if (levelPlayModeButton != null)
		{
			levelPlayModeOnObj = levelPlayModeButton.transform.FindChild("on").gameObject;
		}

		if (phraseLineAnchor != null)
		{
			Transform endTran = phraseLineAnchor.FindChild("line_end");

			if (endTran)
			{
				// If line_end is missing this stays 0, and UpdatePhraseLine then logs an error
				// instead of drawing lines.
				endPhraseLine = endTran.localPosition.x;
			}
		}
		
		if (countDown != null)
		{
			countDown.SetActive(false);
		}
	}
	
	IEnumerator CountDown()
	{
		if (countDown == null)
		{
			yield break;
		}
		
		if (!countDown.activeSelf)
		{
			countDown.SetActive(true);
		}
		// Every tween under the countdown restarts from its beginning. The alpha tween named "1"
		// is kept as the one whose end marks the finish.
		UITweener[] tweens = countDown.GetComponentsInChildren<UITweener>();
		
		UITweener finishTweener = null;
		
		foreach (UITweener tween in tweens)
		{
			tween.ResetToBeginning();
			tween.PlayForward();
			
			if (tween as TweenAlpha && tween.name == "1")
			{
				finishTweener = tween;
			}
		}
		
		if (finishTweener == null)
		{
			Debug.LogError("Missiong finishTweener!");
			yield break;
		}
		// Waits frame by frame until the finishing tween disables itself.
		while (finishTweener.enabled)
		{
			yield return null;
		}
		
		// The recording clock and the music start in the same frame, so step 0 lines up with the
		// start of the audio.
		startTime = Time.time;
		editType  = EditType.Edit;
		if (bgmSource != null)
		{
			bgmSource.Play();
		}
		Debug.Log("Count Down Finish!");
	}

	// Update is called once per frame
	void Update()
	{
		// Keys are handled before the per-mode logic, so a key pressed this frame is handled
		// before EditAction reads the button state.
		InputKeyAction();

		if (playButtonObj != null && pauseButtonObj != null)
		{
			if (editType == EditType.Play || editType == EditType.Edit)
			{
				playButtonObj.SetActive(false);
				pauseButtonObj.SetActive(true);
			}
			else
			{
				playButtonObj.SetActive(true);
				pauseButtonObj.SetActive(false);
			}
		}
		
		if (recordButtonObj != null)
		{
			if (editType == EditType.Edit || editType == EditType.Standby)
			{
				recordButtonObj.SetActive(true);
			}
			else
			{
				recordButtonObj.SetActive(false);
			}
		}
		
		if (levelPlayModeOnObj != null)
		{
			if (editLevel == null)
			{
				levelPlayModeButton.SetActive(false);
			}
			else
			{
				levelPlayModeButton.SetActive(true);
				levelPlayModeOnObj.SetActive(isLevelPlayMode);
			}
		}

		// Stay and Standby do no per-frame work; the CountDown coroutine moves Standby to Edit.
		switch (editType)
		{
			case EditType.Play:
			{
				PlayAction();
				break;
			}
			case EditType.Edit:
			{
				EditAction();
				break;
			}
		}
	}
	
	void OnDestroy()
	{
		Instance = null;
	}

	private void PlayAction()
	{
		nowPlayTime = Time.time - startTime;

		foreach (Phrase.TapCheck tapCheck in tapCheckList)
		{
			// Fires every tap whose time has passed and that has not fired yet, so a long frame
			// can fire several taps at once.
			if (nowPlayTime >= tapCheck.time && !tapCheck.isTap)
			{
				StartCoroutine(AutoButton(tapCheck.buttonType, tapCheck.checkType));
				tapCheck.isTap = true;
			}
		}

		UpdateStep();
	}

	/// <summary>
	/// A Tap presses, waits interval / 3 and then releases; with interval 0.5 the release comes
	/// after about 0.167 s. A RepeatPress only presses and starts the hold dance, and a
	/// RepeatRelease only releases.
	/// </summary>
	private IEnumerator AutoButton(Phrase.ButtonType buttonType, Phrase.CheckButtonType checkButtonType)
	{
		if (checkButtonType == Phrase.CheckButtonType.RepeatPress)
		{
			isRepeatDance = true;
		}
		
		if (checkButtonType == Phrase.CheckButtonType.Tap ||
			checkButtonType == Phrase.CheckButtonType.RepeatPress)
		{
			switch (buttonType)
			{
				case Phrase.ButtonType.Button1:
				{
					if (DanceButton1 != null)
					{
						DanceButton1.SendMessage("OnPress", true);
					}
					break;
				}
				case Phrase.ButtonType.Button2:
				{
					if (DanceButton2 != null)
					{
						DanceButton2.SendMessage("OnPress", true);
					}
					break;
				}
				case Phrase.ButtonType.Button3:
				{
					if (DanceButton3 != null)
					{
						DanceButton3.SendMessage("OnPress", true);
					}
					break;
				}
				case Phrase.ButtonType.Button4:
				{
					if (DanceButton4 != null)
					{
						DanceButton4.SendMessage("OnPress", true);
					}
					break;
				}
				case Phrase.ButtonType.Button5:
				{
					if (DanceButton5 != null)
					{
						DanceButton5.SendMessage("OnPress", true);
					}
					break;
				}
			}
		}

		if (checkButtonType == Phrase.CheckButtonType.Tap)
		{
			yield return new WaitForSeconds(editPhrase.interval / 3.0f);
		}

		// If playback was stopped during the wait, the release is skipped.
		if (editType != EditType.Play)
		{
			yield break;
		}

		if (checkButtonType == Phrase.CheckButtonType.Tap ||
			checkButtonType == Phrase.CheckButtonType.RepeatRelease)
		{
			switch (buttonType)
			{
				case Phrase.ButtonType.Button1:
				{
					if (DanceButton1 != null)
					{
						DanceButton1.SendMessage("OnPress", false);
					}
					break;
				}
				case Phrase.ButtonType.Button2:
				{
					if (DanceButton2 != null)
					{
						DanceButton2.SendMessage("OnPress", false);
					}
					break;
				}
				case Phrase.ButtonType.Button3:
				{
					if (DanceButton3 != null)
					{
						DanceButton3.SendMessage("OnPress", false);
					}
					break;
				}
				case Phrase.ButtonType.Button4:
				{
					if (DanceButton4 != null)
					{
						DanceButton4.SendMessage("OnPress", false);
					}
					break;
				}
				case Phrase.ButtonType.Button5:
				{
					if (DanceButton5 != null)
					{
						DanceButton5.SendMessage("OnPress", false);
					}
					break;
				}
			}
		}
	}

	private void EditAction()
	{
		// The five button indices map directly onto Phrase.ButtonType values.
		for (int index = 0; index < isPressBtn.Length; index++)
		{
			Phrase.ButtonType buttonType = (Phrase.ButtonType)index;
			bool isRepeatPlus = false;

			MarkerCtrl retCtrl = GetMarkerCtrl(buttonType);

			if (retCtrl != null)
			{
				// A held marker from an earlier step means the press has lasted past a step
				// boundary, so the note becomes a repeat (hold).
				if (retCtrl.stepNum < step)
				{
					isRepeatPlus = true;
				}
			}

			// A hold may keep growing only until the last step's start time; after that the press
			// is handled as a release. Plain presses are always accepted.
			bool isReleaseAccept = (isRepeatPlus && nowPlayTime < editPhrase.GetStepTime(editPhrase.stepCount - 1)) || !isRepeatPlus;
			
			// Press
			if (isPressBtn[index] && isReleaseAccept)
			{
				bool isCreateMarker = false;
				
				int anchorIndex = GetVacancyAnchorIndex(step);

				if (isRepeatPlus)
				{	
					// On the first frame after a press crosses a boundary, its tap is replaced by
					// a repeat from stepNum to stepNum + 1. Later frames find the repeat and skip
					// this.
					if (editPhrase.ButtonContains(buttonType, retCtrl.stepNum))
					{
						editPhrase.RemoveButton(buttonType, retCtrl.stepNum);
					}

					if (editPhrase.ButtonRepeatContains(buttonType, Phrase.CheckButtonType.RepeatPress, retCtrl.stepNum) == null)
					{
						editPhrase.AddButtonRepeat(buttonType, retCtrl.stepNum, retCtrl.stepNum + 1);
						retCtrl.SetRepeat(false);
					}
				}
				else
				{
					// A tap is added only when this button has no tap at this step, a marker row
					// is free, and no repeat of the button releases at this step.
					if (!editPhrase.ButtonContains(buttonType, step) &&  anchorIndex < buttonSynchroMax)
					{
						if (editPhrase.ButtonRepeatContains(buttonType, Phrase.CheckButtonType.RepeatRelease, step) == null)
						{
							editPhrase.AddButton(buttonType, step);
							isCreateMarker = true;
						}
					}
				}

				if (isRepeatPlus)
				{
					// Stretches the hold marker to the slider thumb, so it grows as playback moves
					// forward.
					retCtrl.UpdateRepeat(editorSliderThumb.localPosition.x);
					continue;
				}
				else
				{
					// Only a brand-new tap gets a marker. fromEdit puts it in markerCtrls, so
					// later frames can find it as the held marker.
					if (retCtrl == null && isCreateMarker && anchorIndex < buttonSynchroMax)
					{
						CreateMarker(step, (Phrase.ButtonType)index, anchorIndex, true);
					}

					continue;
				}
			}
			
			// Release
			if (retCtrl != null)
			{
				// Sets the release step on the last repeat in this button's list, on the
				// assumption that it is the one just added for this hold.
				if (retCtrl.isRepeat)
				{
					switch (index)
					{
						case 0:
						{
							editPhrase.buttonRepeat1[editPhrase.buttonRepeat1.Count - 1].release = step;
							break;
						}
						case 1:
						{
							editPhrase.buttonRepeat2[editPhrase.buttonRepeat2.Count - 1].release = step;
							break;
						}
						case 2:
						{
							editPhrase.buttonRepeat3[editPhrase.buttonRepeat3.Count - 1].release = step;
							break;
						}
						case 3:
						{
							editPhrase.buttonRepeat4[editPhrase.buttonRepeat4.Count - 1].release = step;
							break;
						}
						case 4:
						{
							editPhrase.buttonRepeat5[editPhrase.buttonRepeat5.Count - 1].release = step;
							break;
						}
					}
					
					retCtrl.SetRepeatFinish(step);
				}

				// Ends tracking of the hold; the marker stays in markerCtrlAll.
				markerCtrls.Remove(retCtrl);
			}
		}

		UpdateStep();
	}
	
	private MarkerCtrl GetMarkerCtrl(Phrase.ButtonType buttonType)
	{
		foreach (MarkerCtrl ctrl in markerCtrls)
		{
			if (ctrl.buttonType == buttonType)
			{
				return ctrl;
			}
		}
		
		return null;
	}

	private void UpdateStep()
	{
		nowPlayTime = Time.time - startTime;

		// Advances at most one step per frame; with interval 0.5, step goes from 0 to 1 at 0.5 s
		// and from 1 to 2 at 1.0 s.
		if (nowPlayTime >= interval * (step + 1))
		{
			step++;
		}
		
		if (editorSlider != null)
		{
			// For example, elapsed 2 s with playTime 8 gives a slider value of 0.25.
			editorSlider.value = nowPlayTime * playingRate;
		}

		// At the end of the phrase the working copy is saved into the level. Either the next
		// phrase is chained or the editor returns to Stay.
		if (step >= stepCount)
		{
			if (editLevel != null)
			{
				editLevel.phraseData[levelPhraseIndex] = new Phrase(editPhrase);
			}

			int nextIndex = levelPhraseIndex + 1;

			if (editLevel != null
				&& isLevelPlayMode
				&& editType == EditType.Play
				&& nextIndex < editLevel.phraseData.Count)
			{
				// フレーズデータ変更
				if (bgmSource.status == CriAtomSource.Status.PlayEnd)
				{
					ChangeLevelPhraseData(nextIndex);
					
					SetMusicData();
					startTime = Time.time;
					tapCheckList = editPhrase.GetTapCheckList();
				
					bgmSource.Play();
					
					step = 0;
				}
			}
			else
			{
				editType = EditType.Stay;
				step = 0;
			}
		}
	}

	public void UpdatePhraseLine()
	{
		if (editPhrase == null) return;
		
		if (endPhraseLine > 0
			&& phraseLinePrefab != null
			&& phraseLineAnchor != null)
		{
			// Clears every descendant of the anchor except the anchor itself and the start and end
			// lines, matched by name.
			Transform[] allTrans = phraseLineAnchor.GetComponentsInChildren<Transform>();
			
			foreach (Transform trans in allTrans)
			{
				if (trans.name == phraseLineAnchor.name
					|| trans.name == "line_start"
					|| trans.name == "line_end")
				{
					continue;
				}
				
				Destroy(trans.gameObject);
			}
			
			// Draws stepCount - 1 dividers; with endPhraseLine 800 and stepCount 4 they go at x
			// 200, 400 and 600. stepCount comes from SetMusicData, so that must run first.
			for (int index = 0; index < stepCount - 1; index++)
			{
				GameObject phraseLineObject = Instantiate(phraseLinePrefab) as GameObject;
				Utility.BindTransform(phraseLineAnchor, phraseLineObject.transform);
 
				Vector3 phraseLinePosition		= phraseLineObject.transform.localPosition;
				float	phraseLinePositionXFix	= endPhraseLine / stepCount * (index + 1);

				phraseLineObject.transform.localPosition = new Vector3(phraseLinePositionXFix, phraseLinePosition.y, phraseLinePosition.z);
			}
		}
		else
		{
			Debug.LogError("Phrase Line Prefab もしくは Phrase Line Anchor　が正しく設定されていません。");
		}
	}
	
	public void UpdateMarker()
	{
		if (editPhrase == null) return;
		
		if (markerAnchor != null
			&& markerPrefab != null)
		{
			// Both lists are emptied and rebuilt, so no marker counts as held afterwards.
			markerCtrls.Clear();
			markerCtrlAll.Clear();
			
			foreach (Transform trans in markerAnchor)
			{
				Transform[] allTrans = trans.GetComponentsInChildren<Transform>();
			
				foreach (Transform allTran in allTrans)
				{
					if (allTran.name == trans.name)
					{
						continue;
					}
				
					Destroy(allTran.gameObject);
				}
			}
			
			// For each step, repeats are placed before taps, and each marker takes the lowest row
			// free at that step.
			for (int step = 0; step < editPhrase.stepCount; step++)
			{
				for (int buttonIndex = 0; buttonIndex < 5; buttonIndex++)
				{
					Phrase.ButtonRepeat retData = editPhrase.ButtonRepeatContains((Phrase.ButtonType)buttonIndex, Phrase.CheckButtonType.RepeatPress, step);

					if (retData != null)
					{
						int anchorIndex = GetVacancyAnchorIndex(step);
				
						CreateMarker(step, (Phrase.ButtonType)buttonIndex, anchorIndex);
						// Turns the newest marker into a hold that reaches its stored release
						// step.
						markerCtrlAll[markerCtrlAll.Count - 1].SetRepeat(false);
						markerCtrlAll[markerCtrlAll.Count - 1].SetRepeatFinish(retData.release);
					}
				}
				
				for (int buttonIndex = 0; buttonIndex < 5; buttonIndex++)
				{
					if (editPhrase.ButtonContains((Phrase.ButtonType)buttonIndex, step))
					{
						int anchorIndex = GetVacancyAnchorIndex(step);
				
						CreateMarker(step, (Phrase.ButtonType)buttonIndex, anchorIndex);
					}
				}
			}
		}
		else
		{
			Debug.LogError("Marker Prefab もしくは Marker Anchor　が正しく設定されていません。");
		}
	}
	
	private void CreateMarker(int stepNum, Phrase.ButtonType buttonType, int anchorIndex, bool fromEdit = false)
	{
		// An anchorIndex past the last row creates nothing, so a full step gets no marker.
		if (markerAnchor != null
			&& markerPrefab != null
			&& anchorIndex < markerAnchor.Length)
		{
			GameObject markerObject = Instantiate(markerPrefab) as GameObject;
			Utility.BindTransform(markerAnchor[anchorIndex], markerObject.transform);
 
			Vector3 markerPosition = markerObject.transform.localPosition;
			// Places the marker at the centre of its step cell: with endPhraseLine 800, stepCount
			// 4 and stepNum 1, x = 400 - 100 = 300.
			float	markerPositionXFix	= endPhraseLine / stepCount * (stepNum + 1) - endPhraseLine / stepCount / 2.0f;

			markerObject.transform.localPosition = new Vector3(markerPositionXFix, markerPosition.y, markerPosition.z);

			MarkerCtrl markerCtrl = markerObject.AddComponent<MarkerCtrl>();
			markerCtrl.Setup(buttonType, stepNum, anchorIndex);
			
			markerCtrlAll.Add(markerCtrl);
			
			if (fromEdit)
			{
				markerCtrls.Add(markerCtrl);
			}
		}
	}
	
	public void DeleteMarkerCtrl(MarkerCtrl deleteCtrl)
	{
		MarkerCtrl retCtrl = null;
				
		foreach (MarkerCtrl ctrl in markerCtrlAll)
		{
			if (ctrl == deleteCtrl)
			{
				retCtrl = ctrl;
				break;
			}
		}
		
		if (retCtrl != null)
		{
			// Removes either the repeat or the tap from the phrase, matching the marker's kind,
			// before the marker object is destroyed.
			if (retCtrl.isRepeat)
			{
				editPhrase.RemoveButtonRepeat(retCtrl.buttonType, retCtrl.stepNum);
			}
			else
			{
				editPhrase.RemoveButton(retCtrl.buttonType, retCtrl.stepNum);
			}
			
			Destroy(retCtrl.gameObject);
			markerCtrlAll.Remove(retCtrl);
		}
	}
	
	// 空いてるアンカーのIndexを返す
	public int	GetVacancyAnchorIndex(int stepNum, MarkerCtrl exclusionCtrl = null)
	{
		// Candidate rows are 0..buttonSynchroMax inclusive. A row is taken by a marker that starts
		// here, ends here or spans this step, and by any held marker. The lowest free row is
		// returned, so a result equal to buttonSynchroMax means no real row is free, which callers
		// test for. For example, with buttonSynchroMax 3 and rows 0 and 1 taken, the result is 2.
		List<int> list = new List<int>();
		
		for (int index = 0; index <= buttonSynchroMax; index++)
		{
			list.Add(index);
		}
		
		foreach (MarkerCtrl ctrl in markerCtrlAll)
		{
			if (ctrl.stepNum == stepNum
				|| (ctrl.isRepeat && ctrl.stepNumEnd == stepNum)
				|| (ctrl.isRepeat && ctrl.ButtonRepeatContains(stepNum))
				|| markerCtrls.Contains(ctrl))
			{
				// exclusionCtrl lets a marker leave its own row out of the count.
				if (exclusionCtrl != null && ctrl == exclusionCtrl)
				{
					continue;
				}

				if (list.Contains(ctrl.anchorIndex))
				{
					list.Remove(ctrl.anchorIndex);
				}
			}
		}

		return list[0];
	}
	
	// 空いてるアンカーのIndexかどうか
	public bool IsVacancyAnchorIndex(int stepNum, int index, MarkerCtrl exclusionCtrl = null)
	{
		List<int> list = new List<int>();
		
		for (int i = 0; i <= buttonSynchroMax; i++)
		{
			list.Add(i);
		}
		
		foreach (MarkerCtrl ctrl in markerCtrlAll)
		{
			if (ctrl.stepNum == stepNum
				|| (ctrl.isRepeat && ctrl.stepNumEnd == stepNum)
				|| (ctrl.isRepeat && ctrl.ButtonRepeatContains(stepNum))
				|| markerCtrls.Contains(ctrl))
			{
				if (exclusionCtrl != null && ctrl == exclusionCtrl)
				{
					continue;
				}

				if (list.Contains(ctrl.anchorIndex))
				{
					list.Remove(ctrl.anchorIndex);
				}
			}
		}

		// Uses the same occupancy rule as GetVacancyAnchorIndex but checks one requested row
		// instead of picking the lowest.
		foreach (int i in list)
		{
			if (i == index)
			{
				return true;
			}
		}
		
		return false;
	}

	private void ChangeChara(int charaIndex)
	{
		// Hides the current character before showing the new one, so only one is active at a time;
		// the new one becomes the animation target.
		if (nowChara != null)
		{
			prevChara = nowChara;
			prevChara.gameObject.SetActive(false);
		}
		
		nowChara = charas[charaIndex];
		nowChara.gameObject.SetActive(true);
		animManager.animator = nowChara;
	}

	private void SetMusicData()
	{
		if (editPhrase == null) return;
		
		// Caches the phrase timing used by UpdateStep, CreateMarker and UpdatePhraseLine, and
		// resets the slider to the start.
		stepCount		= editPhrase.stepCount;
		playTime		= editPhrase.playTime;
		interval		= editPhrase.interval;
		playingRate		= 1.0f / playTime;

		if (editorSlider != null)
		{
			editorSlider.value = 0;
		}
		
		Debug.Log("playTime: " + playTime);
		Debug.Log("interval: " + interval);
	}

	private void ChangeLevelPhraseData(int nextIndex)
	{
		// Saves the working copy into its level slot before switching, so edits survive.
		// isEditLevel true keeps editLevel, and the next phrase is copied fresh.
		editLevel.phraseData[levelPhraseIndex] = new Phrase(editPhrase);
		
		levelPhraseIndex = nextIndex;
		SetEditPhrase(editLevel.phraseData[levelPhraseIndex], true);
	}
	
	private void InputKeyAction()
	{
		// Keypad keys 7, 4, 5, 6 and 9 press and release buttons 1 to 5; P, R and L click the
		// play, record and level-mode buttons.
		if (DanceButton1 != null)
		{
			if (Input.GetKeyDown(KeyCode.Keypad7))
			{
				DanceButton1.SendMessage("OnPress", true);
			}
			if (Input.GetKeyUp(KeyCode.Keypad7))
			{
				DanceButton1.SendMessage("OnPress", false);
			}
		}
		
		if (DanceButton2 != null)
		{
			if (Input.GetKeyDown(KeyCode.Keypad4))
			{
				DanceButton2.SendMessage("OnPress", true);
			}
			if (Input.GetKeyUp(KeyCode.Keypad4))
			{
				DanceButton2.SendMessage("OnPress", false);
			}
		}
		
		if (DanceButton3 != null)
		{
			if (Input.GetKeyDown(KeyCode.Keypad5))
			{
				DanceButton3.SendMessage("OnPress", true);
			}
			if (Input.GetKeyUp(KeyCode.Keypad5))
			{
				DanceButton3.SendMessage("OnPress", false);
			}
		}
		
		if (DanceButton4 != null)
		{
			if (Input.GetKeyDown(KeyCode.Keypad6))
			{
				DanceButton4.SendMessage("OnPress", true);
			}
			if (Input.GetKeyUp(KeyCode.Keypad6))
			{
				DanceButton4.SendMessage("OnPress", false);
			}
		}
		
		if (DanceButton5 != null)
		{
			if (Input.GetKeyDown(KeyCode.Keypad9))
			{
				DanceButton5.SendMessage("OnPress", true);
			}
			if (Input.GetKeyUp(KeyCode.Keypad9))
			{
				DanceButton5.SendMessage("OnPress", false);
			}
		}
		
		if (playButton != null && Input.GetKeyDown(KeyCode.P))
		{
			playButton.SendMessage("OnClick");
		}
		
		if (recordButton != null && Input.GetKeyDown(KeyCode.R))
		{
			recordButton.SendMessage("OnClick");
		}

		if (levelPlayModeButton != null && editLevel != null && Input.GetKeyDown(KeyCode.L))
		{
			levelPlayModeButton.SendMessage("OnClick");
		}
		
		// The arrow keys cycle characters with wraparound; for example, Left from index 0 goes to
		// charas.Length - 1. Holding Left Control cycles the level's phrases instead.
		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			if (Input.GetKey(KeyCode.LeftControl))
			{
				if (editLevel != null)
				{
					NextPhraseEventLeft();
				}
			}
			else
			{
				int index = charaIndex - 1;
				if (index < 0)
				{
					index = charas.Length - 1;
				}
				charaIndex = index;
				ChangeChara(index);
			}
		}
		else if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			if (Input.GetKey(KeyCode.LeftControl))
			{
				if (editLevel != null)
				{
					NextPhraseEventRight();
				}
			}
			else
			{
				int index = charaIndex + 1;
				if (index >= charas.Length)
				{
					index = 0;
				}
				charaIndex = index;
				ChangeChara(index);
			}
		}
	}

	/// <summary>
	/// Each call toggles the button: the first call is a press (sound plus dance), the next is a
	/// release.
	/// </summary>
	private void ButtonAction(Phrase.ButtonType type)
	{
		if (animManager == null)
		{
			Debug.LogError("No AnimationManager!");
			return;
		}
		
		if (!isPressBtn[(int)type])
		{
			seSource[(int)type].Play();
			isPressBtn[(int)type] = true;
			
			if (isRepeatDance)
			{
				StartCoroutine(animManager.PressDance(true));
			}
			else if (GetPressBtnMultiple() > 1)
			{
				StartCoroutine(animManager.Dance(AnimationManager.eAnimType.Dance6));
			}
			else
			{
				StartCoroutine(animManager.Dance((AnimationManager.eAnimType)type));
			}
		}
		else
		{
			isPressBtn[(int)type] = false;
			
			// Only a hold plays a sound and an animation on release; a plain tap's release just
			// clears its flag.
			if (isRepeatDance)
			{
				seSource[(int)type].Play();
				StartCoroutine(animManager.PressDance(false));
				isRepeatDance = false;
			}
		}
	}

	private int GetPressBtnMultiple()
	{
		int num = 0;

		foreach (bool isPress in isPressBtn)
		{
			if (isPress)
			{
				num++;
			}
		}

		return num;
	}

	private bool IsEnableEditPhrase()
	{
		if (editPhrase == null)
		{
			Debug.LogError("フレーズデータをロードしてください！");
			return false;
		}

		return true;
	}
	
	public void PlayButtonEvent()
	{
		if (!IsEnableEditPhrase()) return;
		// Ignored during the countdown. From Stay it starts playback; from Play or Edit it stops.
		if (editType == EditType.Standby) return;

		if (editType == EditType.Stay)
		{
			SetMusicData();
			
			startTime = Time.time;
			
			tapCheckList = editPhrase.GetTapCheckList();
			editType = EditType.Play;

			if (bgmSource != null)
			{
				bgmSource.Play();
			}
		}
		else
		{
			StopEvent();
		}
	}
	
	public void StopEvent()
	{
		editType = EditType.Stay;
		step = 0;
		
		if (isRepeatDance)
		{
			StartCoroutine(animManager.PressDance(false));
			isRepeatDance = false;
		}
		
		// With every button marked held, any ButtonAction that the release messages trigger takes
		// its release branch; the flags are then cleared.
		for (int index = 0; index < isPressBtn.Length; index++)
		{
			isPressBtn[index] = true;
		}

		DanceButton1.SendMessage("OnPress", false);
		DanceButton2.SendMessage("OnPress", false);
		DanceButton3.SendMessage("OnPress", false);
		DanceButton4.SendMessage("OnPress", false);
		DanceButton5.SendMessage("OnPress", false);
	
		for (int index = 0; index < isPressBtn.Length; index++)
		{
			isPressBtn[index] = false;
		}
		
		if (bgmSource != null)
		{
			bgmSource.Stop();
		}
	}
	
	public void RecordButtonEvent()
	{
		if (!IsEnableEditPhrase()) return;
		// Recording starts only from Stay. It clears the phrase's buttons, rebuilds the timeline
		// and waits in Standby until CountDown switches to Edit.
		if (editType != EditType.Stay) return;

		editPhrase.ClearButton();

		for (int index = 0; index < isPressBtn.Length; index++)
		{
			isPressBtn[index] = false;
		}
		
		SetMusicData();
		UpdateMarker();
		UpdatePhraseLine();
		
		editType = EditType.Standby;
		StartCoroutine(CountDown());
	}
	
	public void ChangeLevelPlayMode()
	{
		if (isLevelPlayMode)
		{
			isLevelPlayMode = false;
		}
		else
		{
			isLevelPlayMode = true;
		}
	}

	public void NextPhraseEventLeft()
	{
		if (editLevel == null)
		{
			return;
		}

		StopEvent();
		// Wraps from the first phrase to the last; StopEvent runs first so playback does not run
		// into the new phrase.
		int nextIndex = levelPhraseIndex - 1;
		
		if (nextIndex < 0)
		{
			nextIndex = editLevel.phraseData.Count - 1;
		}

		ChangeLevelPhraseData(nextIndex);
	}

	public void NextPhraseEventRight()
	{
		if (editLevel == null)
		{
			return;
		}

		StopEvent();
		// Wraps from the last phrase back to 0.
		int nextIndex = levelPhraseIndex + 1;
		
		if (nextIndex >= editLevel.phraseData.Count)
		{
			nextIndex = 0;
		}
		
		ChangeLevelPhraseData(nextIndex);
	}
	
	/// <summary>
	/// Entry points that pass each dance button to ButtonAction with its type.
	/// </summary>
	public void ButtonEvent1()
	{
		ButtonAction(Phrase.ButtonType.Button1);
	}
	public void ButtonEvent2()
	{
		ButtonAction(Phrase.ButtonType.Button2);
	}
	public void ButtonEvent3()
	{
		ButtonAction(Phrase.ButtonType.Button3);
	}
	public void ButtonEvent4()
	{
		ButtonAction(Phrase.ButtonType.Button4);
	}
	public void ButtonEvent5()
	{
		ButtonAction(Phrase.ButtonType.Button5);
	}

	public void SetEditPhrase(Phrase loadPhrase, bool isEditLevel = false)
	{
		if (!isEditLevel)
		{
			editLevel	= null;
		}
		
		// A null phrase clears editPhrase, and the timing and timeline refreshes then return
		// early.
		editPhrase	= loadPhrase != null ? new Phrase(loadPhrase) : null;

		SetMusicData();
		UpdateMarker();
		UpdatePhraseLine();

		if (bgmSource != null && editPhrase != null)
		{
			// Chooses the music cue by indexing the loaded ACF info with the phrase's cue sheet
			// and cue numbers.
			CriAtomAcfInfo.AcbInfo acbInfo	= CriAtomAcfInfo.acfInfo.acbInfoList[editPhrase.cueSheetID];
			bgmSource.cueSheet					= acbInfo.name;
			bgmSource.cueName					= acbInfo.cueInfoList[editPhrase.cueID].name;
		}
	}

	public void SetEditLevel(Level loadLevel)
	{
		// Works on a copy of the level and opens its first phrase, so phraseData must not be
		// empty.
		levelPhraseIndex = 0;
		editLevel		 = new Level(loadLevel);
		SetEditPhrase(editLevel.phraseData[0], true);
	}
}
