/*
 * Holds one rhythm phrase chart as a Unity asset: cue identifiers, tempo, play length and step
 * count, plus per-button lists of single-step taps and press-to-release holds for five buttons.
 * Step numbers become times by centring each step inside equal slices of playTime, and
 * GetTapCheckList flattens the chart into timed checks. The other methods query and edit the chart
 * one button at a time by switching on ButtonType over the same five pairs of lists, so adding a
 * button means extending every switch. ButtonType.Max matches none of those switches except in
 * GetRegisteredStepCount, where it means all buttons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Phrase : ScriptableObject
{
	/// <summary>
	/// Button1 to Button5 select the five list pairs; Max matches no single pair and stands for all
	/// buttons in GetRegisteredStepCount.
	/// </summary>
	public enum ButtonType
	{
        Button1,
        Button2,
		Button3,
		Button4,
		Button5,
		Max
	}

    [Serializable]
	public class ButtonRepeat
	{
		public int press;
		public int release;

		public ButtonRepeat (int press, int release) {
			this.press = press;
			this.release = release;
		}
	}

	[Serializable]
	public enum CheckButtonType
	{
		Tap,
		RepeatPress,
		RepeatRelease
	}

	/// <summary>
	/// One timed check built from the chart; time is the step's centre time, in the same units as
	/// playTime.
	/// </summary>
	public class TapCheck
	{
		public float time;
		public ButtonType buttonType;
		public CheckButtonType checkType;
		public bool isTap;

		public TapCheck (float time, ButtonType buttonType, CheckButtonType checkType) {
			this.time = time;
			this.buttonType = buttonType;
			this.checkType = checkType;
		}
	}

	public int cueSheetID;
	public int cueID;
	public string phraseName;
	public int bpm;
	public int stepCount;
	public float playTime;
	public string commnet;

	/// <summary>
	/// Tap step numbers per button. AddButton keeps each list free of duplicates but does not sort
	/// it.
	/// </summary>
	public List<int> button1;
	public List<int> button2;
	public List<int> button3;
	public List<int> button4;
	public List<int> button5;

	/// <summary>
	/// Holds per button, kept in insertion order, which GetNextRelease relies on.
	/// </summary>
	public List<ButtonRepeat> buttonRepeat1;
	public List<ButtonRepeat> buttonRepeat2;
	public List<ButtonRepeat> buttonRepeat3;
	public List<ButtonRepeat> buttonRepeat4;
	public List<ButtonRepeat> buttonRepeat5;

	/// <summary>
	/// With null, every list is left null, so the list-based methods below throw until lists are
	/// assigned. Otherwise the scalars are copied and the lists are rebuilt as new lists, while the
	/// ButtonRepeat objects stay shared with baseData because copying a List copies references.
	/// </summary>
	public Phrase (Phrase baseData = null)
	{
		if (baseData == null) {
			return;
		}
		this.cueSheetID = baseData.cueSheetID;
		this.cueID = baseData.cueID;
		this.phraseName = baseData.phraseName;
		this.bpm = baseData.bpm;
		this.commnet = baseData.commnet;

		this.stepCount = baseData.stepCount;
		this.playTime = baseData.playTime;

		// Only button1 decides the branch, so whenever it is set the other nine lists of baseData
		// must be non-null too, or the List constructor throws ArgumentNullException.
		if (baseData.button1 != null) {
			this.button1 = new List<int> (baseData.button1);
			this.button2 = new List<int> (baseData.button2);
			this.button3 = new List<int> (baseData.button3);
			this.button4 = new List<int> (baseData.button4);
			this.button5 = new List<int> (baseData.button5);
			
			
			this.buttonRepeat1 = new List<ButtonRepeat> (baseData.buttonRepeat1);
			this.buttonRepeat2 = new List<ButtonRepeat> (baseData.buttonRepeat2);
			this.buttonRepeat3 = new List<ButtonRepeat> (baseData.buttonRepeat3);
			this.buttonRepeat4 = new List<ButtonRepeat> (baseData.buttonRepeat4);
			this.buttonRepeat5 = new List<ButtonRepeat> (baseData.buttonRepeat5);
		}
		else {
			// A base without button1 yields ten empty lists rather than nulls.
			button1 = new List<int> ();
			button2 = new List<int> ();
			button3 = new List<int> ();
			button4 = new List<int> ();
			button5 = new List<int> ();
			
			buttonRepeat1 = new List<ButtonRepeat> ();
			buttonRepeat2 = new List<ButtonRepeat> ();
			buttonRepeat3 = new List<ButtonRepeat> ();
			buttonRepeat4 = new List<ButtonRepeat> ();
			buttonRepeat5 = new List<ButtonRepeat> ();
		}
	}

	/// <summary>
	/// Length of one step: playTime 2.0 over stepCount 8 gives 0.25. With stepCount 0 the float
	/// division gives Infinity, or NaN when playTime is also 0.
	/// </summary>
	public float interval {
		get {
			return GetStepInterval (playTime, stepCount);
		}
	}

	/// <summary>
	/// Centre of step stepNum, counting from 0. With interval 0.25, step 0 is at 0.25 - 0.125 =
	/// 0.125 and step 3 is at 1.0 - 0.125 = 0.875.
	/// </summary>
	public float GetStepTime (int stepNum)
	{
		return (interval * (stepNum + 1)) - (interval / 2);
	}

	/// <summary>
	/// Taps of buttons 1 to 5 come first, followed by one press and one release check per hold. The
	/// result is grouped by button and kind, not ordered by time.
	/// </summary>
	public List<TapCheck> GetTapCheckList ()
	{
		List<TapCheck> list = new List<TapCheck> ();

		foreach (int num in button1) {
			list.Add (new TapCheck (GetStepTime (num), ButtonType.Button1, CheckButtonType.Tap));
		}
		foreach (int num in button2) {
			list.Add (new TapCheck (GetStepTime (num), ButtonType.Button2, CheckButtonType.Tap));
		}
		foreach (int num in button3) {
			list.Add (new TapCheck (GetStepTime (num), ButtonType.Button3, CheckButtonType.Tap));
		}
		foreach (int num in button4) {
			list.Add (new TapCheck (GetStepTime (num), ButtonType.Button4, CheckButtonType.Tap));
		}
		foreach (int num in button5) {
			list.Add (new TapCheck (GetStepTime (num), ButtonType.Button5, CheckButtonType.Tap));
		}

		foreach (ButtonRepeat num in buttonRepeat1) {
			list.Add (new TapCheck (GetStepTime (num.press), ButtonType.Button1, CheckButtonType.RepeatPress));
			list.Add (new TapCheck (GetStepTime (num.release), ButtonType.Button1, CheckButtonType.RepeatRelease));
		}
		foreach (ButtonRepeat num in buttonRepeat2) {
			list.Add (new TapCheck (GetStepTime (num.press), ButtonType.Button2, CheckButtonType.RepeatPress));
			list.Add (new TapCheck (GetStepTime (num.release), ButtonType.Button2, CheckButtonType.RepeatRelease));
		}
		foreach (ButtonRepeat num in buttonRepeat3) {
			list.Add (new TapCheck (GetStepTime (num.press), ButtonType.Button3, CheckButtonType.RepeatPress));
			list.Add (new TapCheck (GetStepTime (num.release), ButtonType.Button3, CheckButtonType.RepeatRelease));
		}
		foreach (ButtonRepeat num in buttonRepeat4) {
			list.Add (new TapCheck (GetStepTime (num.press), ButtonType.Button4, CheckButtonType.RepeatPress));
			list.Add (new TapCheck (GetStepTime (num.release), ButtonType.Button4, CheckButtonType.RepeatRelease));
		}
		foreach (ButtonRepeat num in buttonRepeat5) {
			list.Add (new TapCheck (GetStepTime (num.press), ButtonType.Button5, CheckButtonType.RepeatPress));
			list.Add (new TapCheck (GetStepTime (num.release), ButtonType.Button5, CheckButtonType.RepeatRelease));
		}
		
		return list;
	}

	/// <summary>
	/// Returns null for any check that isn't a RepeatPress. Otherwise it walks the button's holds
	/// in list order and takes the first whose press time is at or after press.time. Example: holds
	/// (2,5) then (8,10) with a press at step 8's time skip (2,5) and return a release at step 10.
	/// If no hold qualifies, the result is null.
	/// </summary>
	public TapCheck GetNextRelease (TapCheck press)
	{
		if (press.checkType != CheckButtonType.RepeatPress) {
			return null;
		}

		List<ButtonRepeat> list = null;

		switch (press.buttonType) {
		case ButtonType.Button1 : list = buttonRepeat1; break;
		case ButtonType.Button2 : list = buttonRepeat2; break;
		case ButtonType.Button3 : list = buttonRepeat3; break;
		case ButtonType.Button4 : list = buttonRepeat4; break;
		case ButtonType.Button5 : list = buttonRepeat5; break;
		}

		// Reached for ButtonType.Max, which no case handles, or when that button's hold list is
		// null.
		if (list == null) {
			return null;
		}

		TapCheck release = null;
		foreach (ButtonRepeat r in list) {
			// Recomputed with the same formula that produced press.time, so a press built from the
			// same step compares equal.
			float pt = GetStepTime (r.press);
			if (pt < press.time) {
				continue;
			}

			release = new TapCheck (GetStepTime (r.release), press.buttonType, CheckButtonType.RepeatRelease);
			break;
		}

		return release;
	}

	/// <summary>
	/// Looks only in the tap list of the given button; Max returns false.
	/// </summary>
	public bool ButtonContains (ButtonType buttonType, int num)
	{
		switch (buttonType) {
		case ButtonType.Button1 :
			if (button1.Contains (num)) {
				return true;
			}
			break;
		case ButtonType.Button2 :
			if (button2.Contains (num)) {
				return true;
			}
			break;
		case ButtonType.Button3 :
			if (button3.Contains (num)) {
				return true;
			}
			break;
		case ButtonType.Button4 :
			if (button4.Contains (num)) {
				return true;
			}
			break;
		case ButtonType.Button5 :
			if (button5.Contains (num)) {
				return true;
			}
			break;
		}
		return false;
	}

	/// <summary>
	/// Checks every step from startNum to endNum inclusive. An empty range such as 5 to 3 returns
	/// false.
	/// </summary>
	public bool ButtonContains (ButtonType buttonType, int startNum, int endNum)
	{
		for (int i = startNum; i <= endNum; ++i) {
			if (ButtonContains (buttonType, i)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first hold, in list order, whose inclusive range covers num, so a hold (4,7)
	/// matches 4, 5, 6 and 7. Null when none does, or for Max.
	/// </summary>
	public ButtonRepeat ButtonRepeatContains (ButtonType buttonType, int num)
	{
		switch (buttonType) {
		case ButtonType.Button1 :
			foreach (ButtonRepeat buttonRepeat in buttonRepeat1) {
				if (buttonRepeat.press <= num && buttonRepeat.release >= num) {
					return buttonRepeat;
				}
			}
			break;
		case ButtonType.Button2 :
			foreach (ButtonRepeat buttonRepeat in buttonRepeat2) {
				if (buttonRepeat.press <= num && buttonRepeat.release >= num) {
					return buttonRepeat;
				}
			}
			break;
		case ButtonType.Button3 :
			foreach (ButtonRepeat buttonRepeat in buttonRepeat3) {
				if (buttonRepeat.press <= num && buttonRepeat.release >= num) {
					return buttonRepeat;
				}
			}
			break;
		case ButtonType.Button4 :
			foreach (ButtonRepeat buttonRepeat in buttonRepeat4) {
				if (buttonRepeat.press <= num && buttonRepeat.release >= num) {
					return buttonRepeat;
				}
			}
			break;
		case ButtonType.Button5 :
			foreach (ButtonRepeat buttonRepeat in buttonRepeat5) {
				if (buttonRepeat.press <= num && buttonRepeat.release >= num) {
					return buttonRepeat;
				}
			}
			break;
		}
		return null;
	}

	/// <summary>
	/// Matches only the exact press step for RepeatPress or the exact release step for
	/// RepeatRelease; Tap or Max always yields null.
	/// </summary>
	public ButtonRepeat ButtonRepeatContains (ButtonType buttonType, CheckButtonType checkButtonType, int num)
	{
		switch (buttonType) {
		case ButtonType.Button1 :
			foreach (ButtonRepeat buttonRepeat in buttonRepeat1) {
				if (checkButtonType == CheckButtonType.RepeatPress) {
					if (buttonRepeat.press == num) {
						return buttonRepeat;
					}
				}
				else if (checkButtonType == CheckButtonType.RepeatRelease) {
					if (buttonRepeat.release == num) {
						return buttonRepeat;
					}
				}
			}
			break;
		case ButtonType.Button2 :
			foreach (ButtonRepeat buttonRepeat in buttonRepeat2) {
				if (checkButtonType == CheckButtonType.RepeatPress) {
					if (buttonRepeat.press == num) {
						return buttonRepeat;
					}
				}
				else if (checkButtonType == CheckButtonType.RepeatRelease) {
					if (buttonRepeat.release == num) {
						return buttonRepeat;
					}
				}
			}
			break;
		case ButtonType.Button3 :
			foreach (ButtonRepeat buttonRepeat in buttonRepeat3) {
				if (checkButtonType == CheckButtonType.RepeatPress) {
					if (buttonRepeat.press == num) {
						return buttonRepeat;
					}
				}
				else if (checkButtonType == CheckButtonType.RepeatRelease) {
					if (buttonRepeat.release == num) {
						return buttonRepeat;
					}
				}
			}
			break;
		case ButtonType.Button4 :
			foreach (ButtonRepeat buttonRepeat in buttonRepeat4) {
				if (checkButtonType == CheckButtonType.RepeatPress) {
					if (buttonRepeat.press == num) {
						return buttonRepeat;
					}
				}
				else if (checkButtonType == CheckButtonType.RepeatRelease) {
					if (buttonRepeat.release == num) {
						return buttonRepeat;
					}
				}
			}
			break;
		case ButtonType.Button5 :
			foreach (ButtonRepeat buttonRepeat in buttonRepeat5) {
				if (checkButtonType == CheckButtonType.RepeatPress) {
					if (buttonRepeat.press == num) {
						return buttonRepeat;
					}
				}
				else if (checkButtonType == CheckButtonType.RepeatRelease) {
					if (buttonRepeat.release == num) {
						return buttonRepeat;
					}
				}
			}
			break;
		}
		return null;
	}
	
	/// <summary>
	/// Appends num unless it is already present, leaving the list unsorted; Max does nothing.
	/// </summary>
	public void AddButton (ButtonType buttonType, int num)
	{
		switch (buttonType) {
		case ButtonType.Button1 :
			if (button1.Contains (num) == false) {
				button1.Add (num);
			}
			break;
		case ButtonType.Button2 :
			if (button2.Contains (num) == false) {
				button2.Add (num);
			}
			break;
		case ButtonType.Button3 :
			if (button3.Contains (num) == false) {
				button3.Add (num);
			}
			break;
		case ButtonType.Button4 :
			if (button4.Contains (num) == false) {
				button4.Add (num);
			}
			break;
		case ButtonType.Button5 :
			if (button5.Contains (num) == false) {
				button5.Add (num);
			}
			break;
		}
	}

	/// <summary>
	/// Skips the add when pressNum lies inside an existing hold of that button. Only pressNum is
	/// checked and release is not compared with press, so with (4,7) stored, adding (2,5) is still
	/// accepted.
	/// </summary>
	public void AddButtonRepeat (ButtonType buttonType, int pressNum, int releaseNum)
	{
		ButtonRepeat buttonRepeat = ButtonRepeatContains (buttonType, pressNum);
		if (buttonRepeat != null) {
			return;
		}

		switch (buttonType) {
		case ButtonType.Button1 :
			buttonRepeat1.Add (new ButtonRepeat (pressNum, releaseNum));
			break;
		case ButtonType.Button2 :
			buttonRepeat2.Add (new ButtonRepeat (pressNum, releaseNum));
			break;
		case ButtonType.Button3 :
			buttonRepeat3.Add (new ButtonRepeat (pressNum, releaseNum));
			break;
		case ButtonType.Button4 :
			buttonRepeat4.Add (new ButtonRepeat (pressNum, releaseNum));
			break;
		case ButtonType.Button5 :
			buttonRepeat5.Add (new ButtonRepeat (pressNum, releaseNum));
			break;
		}
	}

	/// <summary>
	/// Removes a single occurrence, which is all AddButton ever leaves.
	/// </summary>
	public void RemoveButton (ButtonType buttonType, int num)
	{
		switch (buttonType) {
		case ButtonType.Button1 :
			if (button1.Contains (num) == true) {
				button1.Remove (num);
			}
			break;
		case ButtonType.Button2 :
			if (button2.Contains (num) == true) {
				button2.Remove (num);
			}
			break;
		case ButtonType.Button3 :
			if (button3.Contains (num) == true) {
				button3.Remove (num);
			}
			break;
		case ButtonType.Button4 :
			if (button4.Contains (num) == true) {
				button4.Remove (num);
			}
			break;
		case ButtonType.Button5 :
			if (button5.Contains (num) == true) {
				button5.Remove (num);
			}
			break;
		}
	}

	/// <summary>
	/// Any step inside a hold identifies it: with (4,7) stored, num 6 removes that whole hold. Only
	/// the first covering hold is removed.
	/// </summary>
	public void RemoveButtonRepeat (ButtonType buttonType, int num)
	{
		ButtonRepeat buttonRepeat = ButtonRepeatContains (buttonType, num);
		if (buttonRepeat == null) {
			return;
		}

		switch (buttonType) {
		case ButtonType.Button1 :
			buttonRepeat1.Remove (buttonRepeat);
			break;
		case ButtonType.Button2 :
			buttonRepeat2.Remove (buttonRepeat);
			break;
		case ButtonType.Button3 :
			buttonRepeat3.Remove (buttonRepeat);
			break;
		case ButtonType.Button4 :
			buttonRepeat4.Remove (buttonRepeat);
			break;
		case ButtonType.Button5 :
			buttonRepeat5.Remove (buttonRepeat);
			break;
		}
	}

	/// <summary>
	/// Empties all ten lists but leaves bpm, stepCount and the other scalar fields unchanged.
	/// </summary>
	public void ClearButton ()
	{
		button1.Clear ();
		button2.Clear ();
		button3.Clear ();
		button4.Clear ();
		button5.Clear ();
		
		buttonRepeat1.Clear ();
		buttonRepeat2.Clear ();
		buttonRepeat3.Clear ();
		buttonRepeat4.Clear ();
		buttonRepeat5.Clear ();
	}

	/// <summary>
	/// Counts the taps at stepNum plus the holds covering it, for one button or for all five with
	/// the default Max; each matching entry adds one. Example: button1 holds 3 and buttonRepeat2
	/// holds (2,5); stepNum 3 gives 2 for Max, 1 for Button1 and 1 for Button2.
	/// </summary>
	public int GetRegisteredStepCount (int stepNum, ButtonType type = ButtonType.Max)
	{
		int registerCount = 0;

		foreach (int num in this.button1) {
			switch (type) {
			case ButtonType.Max :
			case ButtonType.Button1 :
				if (num == stepNum) {
					registerCount++;
				}
				break;
			}
		}
		foreach (int num in this.button2) {
			switch (type) {
			case ButtonType.Max :
			case ButtonType.Button2 :
				if (num == stepNum) {
					registerCount++;
				}
				break;
			}
		}
		foreach (int num in this.button3) {
			switch (type) {
			case ButtonType.Max :
			case ButtonType.Button3 :
				if (num == stepNum) {
					registerCount++;
				}
				break;
			}
		}
		foreach (int num in this.button4) {
			switch (type) {
			case ButtonType.Max :
			case ButtonType.Button4 :
				if (num == stepNum) {
					registerCount++;
				}
				break;
			}
		}
		foreach (int num in this.button5) {
			switch (type) {
			case ButtonType.Max :
			case ButtonType.Button5 :
				if (num == stepNum) {
					registerCount++;
				}
				break;
			}
		}

		for (int i = 0; i < this.buttonRepeat1.Count; ++i) {
			switch (type) {
			case ButtonType.Max :
			case ButtonType.Button1 :
				// A hold whose release is 0 counts at every step, whatever its press.
				if (this.buttonRepeat1 [i].release == 0) {
					registerCount++;
				}
				else if (this.buttonRepeat1[i].press <= stepNum && this.buttonRepeat1[i].release >= stepNum) {
					registerCount++;
				}
				break;
			}
		}

		for (int i = 0; i < this.buttonRepeat2.Count; ++i) {
			switch (type) {
			case ButtonType.Max :
			case ButtonType.Button2 :
				if (this.buttonRepeat2 [i].release == 0) {
					registerCount++;
				}
				else if (this.buttonRepeat2[i].press <= stepNum && this.buttonRepeat2[i].release >= stepNum) {
					registerCount++;
				}
				break;
			}
		}

		for (int i = 0; i < this.buttonRepeat3.Count; ++i) {
			switch (type) {
			case ButtonType.Max :
			case ButtonType.Button3 :
				if (this.buttonRepeat3 [i].release == 0) {
					registerCount++;
				}
				else if (this.buttonRepeat3[i].press <= stepNum && this.buttonRepeat3[i].release >= stepNum) {
					registerCount++;
				}
				break;
			}
		}

		for (int i = 0; i < this.buttonRepeat4.Count; ++i) {
			switch (type) {
			case ButtonType.Max :
			case ButtonType.Button4 :
				if (this.buttonRepeat4 [i].release == 0) {
					registerCount++;
				}
				else if (this.buttonRepeat4[i].press <= stepNum && this.buttonRepeat4[i].release >= stepNum) {
					registerCount++;
				}
				break;
			}
		}

		for (int i = 0; i < this.buttonRepeat5.Count; ++i) {
			switch (type) {
			case ButtonType.Max :
			case ButtonType.Button5 :
				if (this.buttonRepeat5 [i].release == 0) {
					registerCount++;
				}
				else if (this.buttonRepeat5[i].press <= stepNum && this.buttonRepeat5[i].release >= stepNum) {
					registerCount++;
				}
				break;
			}
		}

		return registerCount;
	}

	/// <summary>
	/// Static, so an interval can be computed from raw values without a Phrase; the interval
	/// property passes this asset's own playTime and stepCount.
	/// </summary>
	public static float GetStepInterval (float playTime, int stepCount)
	{
		return playTime / stepCount;
	}
}
