/*
 * Provides an abstract base for NGUI screens that own a set of GameObjects, wire up to 200 click
 * buttons and 4 press-and-hold buttons to per-index handlers, and play show and hide tweens. A
 * subclass registers its objects with Add during Setup or SetupImmediately. Initialize then hides
 * those objects unless IsDefaultVisible says otherwise, and marks setup complete. NGUI events land
 * in numbered stubs that forward an index to OnClick, OnPress or OnRelease, which record flags in
 * m_aClick and m_aHold. Run advances hold timers and calls Callback_Run, where a subclass polls
 * IsClick and IsHold; LateRun clears unread click flags. SetIn and SetOut drive the tweens given
 * to SetTweener, and OnDestroy destroys every registered object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Derives from Callback: Run, LateRun, Callback_Pause and Callback_Resume are overridden here, and
/// the unqualified StartCoroutine, Destroy and name used below are reached through that base.
/// </summary>
public abstract class UIBase : Callback
{
	//=========================================================================
	//	Const
	//=========================================================================
	private const int		CLICK_MAX = 200;
	private const int		PRESS_MAX = 5;
	/// <summary>
	/// Caps InitializeHold. SetHold and RemoveHold only have cases for indexes 0 to 3, and there
	/// are only four OnPress and OnRelease stubs, so this value must change together with those
	/// switches and stubs.
	/// </summary>
	private const int		HOLD_MAX = 4;
	/// <summary>
	/// Hold threshold in seconds, used when InitializeHold receives a negative time. At a steady 60
	/// frames per second, about 30 frames of held press reach it.
	/// </summary>
	private const float		HOLD_DEFAULT_TIME = 0.5f;


	//=========================================================================
	//	Member
	//=========================================================================
	protected ClickInfo[]		m_aClick;
	/// <summary>
	/// One HoldInfo per hold button, created by InitializeHold. It is null until then, which Run,
	/// IsHold and ResetIsHold check for. m_aClick above is the click counterpart and is filled by
	/// InitializeClick.
	/// </summary>
	protected HoldInfo[]		m_aHold;

	/// <summary>
	/// True after SetIn and false after SetOut. The guards in those methods make repeated calls
	/// no-ops, so tweens are not restarted by a second SetIn.
	/// </summary>
	protected bool				m_bIn;
	/// <summary>
	/// When true, IsClick plays the button sound through SoundManager.PlayForceSE instead of
	/// PlaySE.
	/// </summary>
	protected bool				m_bForceSE = false;

    /// <summary>
    /// Tweens played forward by Callback_SetIn and toggled by Callback_SetOut. They are assigned
    /// through SetTweener, which disables them before storing them.
    /// </summary>
    protected UITweener[]		m_aTweener;

	/// <summary>
	/// Objects this UI owns. Add and Remove maintain the list. SetVisible, SetAlpha, MarkAsChanged,
	/// IsVisible and the pause and resume callbacks walk it, and UnInitialize destroys every entry.
	/// </summary>
	protected List<GameObject>	m_aPrefabs = new List<GameObject>();
	/// <summary>
	/// Global gate checked by OnClick and OnPress, and changed by SetEnableButton(bool). OnRelease
	/// deliberately ignores it.
	/// </summary>
	protected bool				m_bEnableButton = true;

	/// <summary>
	/// Becomes true only at the end of a successful Initialize or InitializeImmediately. Run does
	/// nothing while it is false.
	/// </summary>
	private bool				m_bSetup = false;
	/// <summary>
	/// Starts true, so a Setup override that never calls SetupResult counts as success.
	/// </summary>
	private bool				m_bSetupResult = true;	// エラーの時はfalseを入れる
	

	//=========================================================================
	//	Public Method
	//=========================================================================
	public void SetForceSE(bool b)
	{
		m_bForceSE = b;
	}

	protected void SetupResult(bool b)
	{
		// Setup overrides call this with false so that Initialize logs an error and leaves
		// m_bSetup false.
		m_bSetupResult = b;
	}

	protected bool IsSetup()
	{
		return m_bSetup;
	}

	/// <summary>
	/// Returns the object at the given position in registration order. An index at or past the
	/// count returns null; for example, index 3 with three registered objects gives null.
	/// </summary>
	protected GameObject GetPrefab(int index)
	{
		if (m_aPrefabs.Count <= index) {
			return null;
		}
		return m_aPrefabs[index];
	}

	//初期表示状態
    protected virtual bool IsDefaultVisible()
    {
        // The default false makes Initialize hide every registered object once Setup ends. A
        // subclass returns true to keep them shown after setup.
        return false;
    }

	/// <summary>
	/// Coroutine form of initialization, so the caller must run it with StartCoroutine or yield on
	/// it, because Setup may span several frames. Setup finishes first; then the result flag is
	/// checked, visibility is applied and m_bSetup is set, in that order.
	/// </summary>
	public IEnumerator Initialize(params object[] args)
	{
		yield return StartCoroutine(Setup(args));

		// A failed Setup leaves m_bSetup false. Run then keeps skipping hold timing and
		// Callback_Run for this UI indefinitely.
		if (! m_bSetupResult) {
			Debug.LogError(name + " Initialize Error.");
			yield break;
		}

        // Hiding happens after Setup, so it covers the objects that Setup registered with Add.
        if (!IsDefaultVisible())
        {
		    SetVisible(false);
        }

		// Set last, so Run never processes input for a UI whose setup or initial hiding has not
		// finished.
		m_bSetup = true;

		yield break;
	}

	/// <summary>
	/// Same steps as Initialize, but calls the synchronous SetupImmediately, so everything is done
	/// before this method returns and no coroutine is needed.
	/// </summary>
	public void InitializeImmediately(params object[] args)
	{
		SetupImmediately(args);

		if (! m_bSetupResult) {
			Debug.LogError(name + " InitializeImmediately Error.");
			return;
		}

        if (!IsDefaultVisible())
        {
            SetVisible(false);
        }

		m_bSetup = true;
	}

	// クラスのDestroy時に呼んでください
    protected virtual void UnInitialize()
    {
		// 余計な物があったら消す
		for (int i = 0; i < m_aPrefabs.Count; i++) {
			// Each registered object is destroyed. The list is then cleared so later walks such as
			// SetVisible or IsVisible find no stale entries.
			Destroy(m_aPrefabs[i]);
		}

		m_aPrefabs.Clear();
    }


	//=========================================================================
	//	Protected Method
	//=========================================================================
	protected override void Run()
	{
		// Setup終わったら
		if (! IsSetup()) {
			// Before setup completes there is nothing to drive, so hold timers do not advance and
			// Callback_Run is not called.
			return;
		}

		// 表示中なら
		if (! IsVisible()) {
			// IsVisible is false when any registered object is inactive, so a hidden UI neither
			// times holds nor runs Callback_Run.
			return;
		}

		// 長押しチェック
		if (m_aHold != null)
		{
			// Each pressed hold button accumulates frame time. Once the timer reaches its
			// threshold, m_bIsHold is set and Callback_OnHold fires. It fires again every frame
			// until IsHold, ResetIsHold or OnRelease zeroes the timer. Example with threshold 0.5
			// and 0.016 s frames: 31 frames give 0.496, and the 32nd gives 0.512 and triggers.
			for (int i = 0; i < m_aHold.Length; i++)
			{
				if (m_aHold[i].m_bIsPress)
				{
					m_aHold[i].m_fTime += Time.deltaTime;
					if (m_aHold[i].m_fTime >= m_aHold[i].m_fHoldTime)
					{
						m_aHold[i].m_bIsHold = true;
						Callback_OnHold(i);
					}
				}
			}
		}

		// Called after hold processing, so a subclass polling IsHold here sees flags set earlier
		// in this same Run.
		Callback_Run();
	}

	/// <summary>
	/// Click flags are cleared before Callback_LateRun, so IsClick always returns false inside
	/// Callback_LateRun. Any click flag not read by the time LateRun runs is dropped.
	/// </summary>
	protected override void LateRun()
	{
		ResetIsClick();
		Callback_LateRun();
	}

	/// <summary>
	/// Registers an object with this UI and returns it unchanged, so a caller can register and
	/// assign in one expression. A null argument is ignored and returned. Adding the same object
	/// twice stores two entries.
	/// </summary>
	protected GameObject Add(GameObject obj)
	{
		if (obj == null) {
			return null;
		}

		m_aPrefabs.Add(obj);
		return obj;
	}

	/// <summary>
	/// Unregisters every entry equal to obj, so duplicates from repeated Add calls all go. It then
	/// destroys the object itself, even if the object was never registered.
	/// </summary>
	protected void Remove(GameObject obj)
	{
		if (obj == null) {
			return;
		}

		m_aPrefabs.RemoveAll(prefab => prefab == obj);
		Destroy(obj);
	}


    //-------------------------------------------------------------------------
    //	Setup
    //-------------------------------------------------------------------------
    protected virtual IEnumerator Setup(object[] args = null)
	{
		// The default Setup completes immediately. Overrides register objects with Add and may
		// call SetupResult(false) to fail initialization.
		yield break;
	}

    /// <summary>
    /// Synchronous counterpart used by InitializeImmediately; empty by default.
    /// </summary>
    protected virtual void SetupImmediately(object[] args = null)
    {
    }


	//-------------------------------------------------------------------------
	//	Event Scripts
	//-------------------------------------------------------------------------
	// Initialize()を呼んだ後に呼んでください
	protected bool InitializeClick(List<GameObject> buttons)
	{
		// A null list returns false and leaves m_aClick untouched. An empty list yields a
		// zero-length array, after which every click index is out of range.
		if (buttons == null) {
			return false;
		}
		
		// Counts above CLICK_MAX are clamped, because SetClick only has stubs for indexes 0 to
		// 199. For example, 250 buttons log a warning and only the first 200 are wired.
		int count = buttons.Count;
		if (count > CLICK_MAX) {
			Debug.LogWarning("Length > "+CLICK_MAX);
			count = CLICK_MAX;
		}

		// Each entry is created before SetClick because SetClick writes into it. A null element in
		// the list reaches RemoveClick, which returns because that fresh entry has no bound
		// button.
		m_aClick = new ClickInfo[count]; 
		for (int i = 0; i < count; i++) {
			m_aClick[i] = new ClickInfo();
			SetClick(i, buttons[i]);
		}

        return true;
	}

	// Initialize()を呼んだ後に呼んでください
	protected bool InitializeHold(List<GameObject> buttons, float fHoldTime = -1.0f)
	{
		// Returns false for a null list. Otherwise the count is clamped to HOLD_MAX; for example,
		// 6 buttons log a warning and only the first 4 get press and release handlers.
		if (buttons == null) {
			return false;
		}
		
		int count = buttons.Count;
		if (count > HOLD_MAX) {
			Debug.LogWarning("Length > "+HOLD_MAX);
			count = HOLD_MAX;
		}

		m_aHold = new HoldInfo[count];
		for (int i = 0; i < count; i++)
		{
			m_aHold[i] = new HoldInfo();
			// A negative time selects HOLD_DEFAULT_TIME, so the default argument -1 gives 0.5 s.
			// Zero is kept as is, which makes Run report a hold on the first frame the press is
			// seen, since any elapsed time is at least zero.
			m_aHold[i].m_fHoldTime = (fHoldTime < 0.0f)? HOLD_DEFAULT_TIME : fHoldTime;
			SetHold(i, buttons[i]);
		}

        return true;
	}

	/// <summary>
	/// Binds one button to the click stub for its index. NGUI's EventDelegate.Set clears the
	/// onClick list before adding, so any handlers the UIButton already had are replaced. Passing
	/// null unbinds the slot through RemoveClick instead.
	/// </summary>
	protected void SetClick(int index, GameObject obj)
	{
		if (obj == null) {
			RemoveClick(index);
			return;
		}

		// An index past the array is ignored. m_Button is stored before the UIButton lookup, so an
		// object without a UIButton is still recorded in the slot.
		if (m_aClick.Length <= index) {
			return;
		}
		m_aClick[index].m_Button = obj;

		UIButton button = obj.GetComponent<UIButton>();
		if (button == null) {
			return;
		}

		// Each index needs its own parameterless stub, because the handler is invoked without
		// arguments; the stub supplies the index to OnClick. Indexes 200 and above match no case
		// and stay unbound.
		switch (index)
		{
		case   0: EventDelegate.Set(button.onClick, OnClick000); break;
		case   1: EventDelegate.Set(button.onClick, OnClick001); break;
		case   2: EventDelegate.Set(button.onClick, OnClick002); break;
		case   3: EventDelegate.Set(button.onClick, OnClick003); break;
		case   4: EventDelegate.Set(button.onClick, OnClick004); break;
		case   5: EventDelegate.Set(button.onClick, OnClick005); break;
		case   6: EventDelegate.Set(button.onClick, OnClick006); break;
		case   7: EventDelegate.Set(button.onClick, OnClick007); break;
		case   8: EventDelegate.Set(button.onClick, OnClick008); break;
		case   9: EventDelegate.Set(button.onClick, OnClick009); break;
		case  10: EventDelegate.Set(button.onClick, OnClick010); break;
		case  11: EventDelegate.Set(button.onClick, OnClick011); break;
		case  12: EventDelegate.Set(button.onClick, OnClick012); break;
		case  13: EventDelegate.Set(button.onClick, OnClick013); break;
		case  14: EventDelegate.Set(button.onClick, OnClick014); break;
		case  15: EventDelegate.Set(button.onClick, OnClick015); break;
		case  16: EventDelegate.Set(button.onClick, OnClick016); break;
		case  17: EventDelegate.Set(button.onClick, OnClick017); break;
		case  18: EventDelegate.Set(button.onClick, OnClick018); break;
		case  19: EventDelegate.Set(button.onClick, OnClick019); break;
		case  20: EventDelegate.Set(button.onClick, OnClick020); break;
		case  21: EventDelegate.Set(button.onClick, OnClick021); break;
		case  22: EventDelegate.Set(button.onClick, OnClick022); break;
		case  23: EventDelegate.Set(button.onClick, OnClick023); break;
		case  24: EventDelegate.Set(button.onClick, OnClick024); break;
		case  25: EventDelegate.Set(button.onClick, OnClick025); break;
		case  26: EventDelegate.Set(button.onClick, OnClick026); break;
		case  27: EventDelegate.Set(button.onClick, OnClick027); break;
		case  28: EventDelegate.Set(button.onClick, OnClick028); break;
		case  29: EventDelegate.Set(button.onClick, OnClick029); break;
		case  30: EventDelegate.Set(button.onClick, OnClick030); break;
		case  31: EventDelegate.Set(button.onClick, OnClick031); break;
		case  32: EventDelegate.Set(button.onClick, OnClick032); break;
		case  33: EventDelegate.Set(button.onClick, OnClick033); break;
		case  34: EventDelegate.Set(button.onClick, OnClick034); break;
		case  35: EventDelegate.Set(button.onClick, OnClick035); break;
		case  36: EventDelegate.Set(button.onClick, OnClick036); break;
		case  37: EventDelegate.Set(button.onClick, OnClick037); break;
		case  38: EventDelegate.Set(button.onClick, OnClick038); break;
		case  39: EventDelegate.Set(button.onClick, OnClick039); break;
		case  40: EventDelegate.Set(button.onClick, OnClick040); break;
		case  41: EventDelegate.Set(button.onClick, OnClick041); break;
		case  42: EventDelegate.Set(button.onClick, OnClick042); break;
		case  43: EventDelegate.Set(button.onClick, OnClick043); break;
		case  44: EventDelegate.Set(button.onClick, OnClick044); break;
		case  45: EventDelegate.Set(button.onClick, OnClick045); break;
		case  46: EventDelegate.Set(button.onClick, OnClick046); break;
		case  47: EventDelegate.Set(button.onClick, OnClick047); break;
		case  48: EventDelegate.Set(button.onClick, OnClick048); break;
		case  49: EventDelegate.Set(button.onClick, OnClick049); break;
		case  50: EventDelegate.Set(button.onClick, OnClick050); break;
		case  51: EventDelegate.Set(button.onClick, OnClick051); break;
		case  52: EventDelegate.Set(button.onClick, OnClick052); break;
		case  53: EventDelegate.Set(button.onClick, OnClick053); break;
		case  54: EventDelegate.Set(button.onClick, OnClick054); break;
		case  55: EventDelegate.Set(button.onClick, OnClick055); break;
		case  56: EventDelegate.Set(button.onClick, OnClick056); break;
		case  57: EventDelegate.Set(button.onClick, OnClick057); break;
		case  58: EventDelegate.Set(button.onClick, OnClick058); break;
		case  59: EventDelegate.Set(button.onClick, OnClick059); break;
		case  60: EventDelegate.Set(button.onClick, OnClick060); break;
		case  61: EventDelegate.Set(button.onClick, OnClick061); break;
		case  62: EventDelegate.Set(button.onClick, OnClick062); break;
		case  63: EventDelegate.Set(button.onClick, OnClick063); break;
		case  64: EventDelegate.Set(button.onClick, OnClick064); break;
		case  65: EventDelegate.Set(button.onClick, OnClick065); break;
		case  66: EventDelegate.Set(button.onClick, OnClick066); break;
		case  67: EventDelegate.Set(button.onClick, OnClick067); break;
		case  68: EventDelegate.Set(button.onClick, OnClick068); break;
		case  69: EventDelegate.Set(button.onClick, OnClick069); break;
		case  70: EventDelegate.Set(button.onClick, OnClick070); break;
		case  71: EventDelegate.Set(button.onClick, OnClick071); break;
		case  72: EventDelegate.Set(button.onClick, OnClick072); break;
		case  73: EventDelegate.Set(button.onClick, OnClick073); break;
		case  74: EventDelegate.Set(button.onClick, OnClick074); break;
		case  75: EventDelegate.Set(button.onClick, OnClick075); break;
		case  76: EventDelegate.Set(button.onClick, OnClick076); break;
		case  77: EventDelegate.Set(button.onClick, OnClick077); break;
		case  78: EventDelegate.Set(button.onClick, OnClick078); break;
		case  79: EventDelegate.Set(button.onClick, OnClick079); break;
		case  80: EventDelegate.Set(button.onClick, OnClick080); break;
		case  81: EventDelegate.Set(button.onClick, OnClick081); break;
		case  82: EventDelegate.Set(button.onClick, OnClick082); break;
		case  83: EventDelegate.Set(button.onClick, OnClick083); break;
		case  84: EventDelegate.Set(button.onClick, OnClick084); break;
		case  85: EventDelegate.Set(button.onClick, OnClick085); break;
		case  86: EventDelegate.Set(button.onClick, OnClick086); break;
		case  87: EventDelegate.Set(button.onClick, OnClick087); break;
		case  88: EventDelegate.Set(button.onClick, OnClick088); break;
		case  89: EventDelegate.Set(button.onClick, OnClick089); break;
		case  90: EventDelegate.Set(button.onClick, OnClick090); break;
		case  91: EventDelegate.Set(button.onClick, OnClick091); break;
		case  92: EventDelegate.Set(button.onClick, OnClick092); break;
		case  93: EventDelegate.Set(button.onClick, OnClick093); break;
		case  94: EventDelegate.Set(button.onClick, OnClick094); break;
		case  95: EventDelegate.Set(button.onClick, OnClick095); break;
		case  96: EventDelegate.Set(button.onClick, OnClick096); break;
		case  97: EventDelegate.Set(button.onClick, OnClick097); break;
		case  98: EventDelegate.Set(button.onClick, OnClick098); break;
		case  99: EventDelegate.Set(button.onClick, OnClick099); break;
		case 100: EventDelegate.Set(button.onClick, OnClick100); break;
		case 101: EventDelegate.Set(button.onClick, OnClick101); break;
		case 102: EventDelegate.Set(button.onClick, OnClick102); break;
		case 103: EventDelegate.Set(button.onClick, OnClick103); break;
		case 104: EventDelegate.Set(button.onClick, OnClick104); break;
		case 105: EventDelegate.Set(button.onClick, OnClick105); break;
		case 106: EventDelegate.Set(button.onClick, OnClick106); break;
		case 107: EventDelegate.Set(button.onClick, OnClick107); break;
		case 108: EventDelegate.Set(button.onClick, OnClick108); break;
		case 109: EventDelegate.Set(button.onClick, OnClick109); break;
		case 110: EventDelegate.Set(button.onClick, OnClick110); break;
		case 111: EventDelegate.Set(button.onClick, OnClick111); break;
		case 112: EventDelegate.Set(button.onClick, OnClick112); break;
		case 113: EventDelegate.Set(button.onClick, OnClick113); break;
		case 114: EventDelegate.Set(button.onClick, OnClick114); break;
		case 115: EventDelegate.Set(button.onClick, OnClick115); break;
		case 116: EventDelegate.Set(button.onClick, OnClick116); break;
		case 117: EventDelegate.Set(button.onClick, OnClick117); break;
		case 118: EventDelegate.Set(button.onClick, OnClick118); break;
		case 119: EventDelegate.Set(button.onClick, OnClick119); break;
		case 120: EventDelegate.Set(button.onClick, OnClick120); break;
		case 121: EventDelegate.Set(button.onClick, OnClick121); break;
		case 122: EventDelegate.Set(button.onClick, OnClick122); break;
		case 123: EventDelegate.Set(button.onClick, OnClick123); break;
		case 124: EventDelegate.Set(button.onClick, OnClick124); break;
		case 125: EventDelegate.Set(button.onClick, OnClick125); break;
		case 126: EventDelegate.Set(button.onClick, OnClick126); break;
		case 127: EventDelegate.Set(button.onClick, OnClick127); break;
		case 128: EventDelegate.Set(button.onClick, OnClick128); break;
		case 129: EventDelegate.Set(button.onClick, OnClick129); break;
		case 130: EventDelegate.Set(button.onClick, OnClick130); break;
		case 131: EventDelegate.Set(button.onClick, OnClick131); break;
		case 132: EventDelegate.Set(button.onClick, OnClick132); break;
		case 133: EventDelegate.Set(button.onClick, OnClick133); break;
		case 134: EventDelegate.Set(button.onClick, OnClick134); break;
		case 135: EventDelegate.Set(button.onClick, OnClick135); break;
		case 136: EventDelegate.Set(button.onClick, OnClick136); break;
		case 137: EventDelegate.Set(button.onClick, OnClick137); break;
		case 138: EventDelegate.Set(button.onClick, OnClick138); break;
		case 139: EventDelegate.Set(button.onClick, OnClick139); break;
		case 140: EventDelegate.Set(button.onClick, OnClick140); break;
		case 141: EventDelegate.Set(button.onClick, OnClick141); break;
		case 142: EventDelegate.Set(button.onClick, OnClick142); break;
		case 143: EventDelegate.Set(button.onClick, OnClick143); break;
		case 144: EventDelegate.Set(button.onClick, OnClick144); break;
		case 145: EventDelegate.Set(button.onClick, OnClick145); break;
		case 146: EventDelegate.Set(button.onClick, OnClick146); break;
		case 147: EventDelegate.Set(button.onClick, OnClick147); break;
		case 148: EventDelegate.Set(button.onClick, OnClick148); break;
		case 149: EventDelegate.Set(button.onClick, OnClick149); break;
		case 150: EventDelegate.Set(button.onClick, OnClick150); break;
		case 151: EventDelegate.Set(button.onClick, OnClick151); break;
		case 152: EventDelegate.Set(button.onClick, OnClick152); break;
		case 153: EventDelegate.Set(button.onClick, OnClick153); break;
		case 154: EventDelegate.Set(button.onClick, OnClick154); break;
		case 155: EventDelegate.Set(button.onClick, OnClick155); break;
		case 156: EventDelegate.Set(button.onClick, OnClick156); break;
		case 157: EventDelegate.Set(button.onClick, OnClick157); break;
		case 158: EventDelegate.Set(button.onClick, OnClick158); break;
		case 159: EventDelegate.Set(button.onClick, OnClick159); break;
		case 160: EventDelegate.Set(button.onClick, OnClick160); break;
		case 161: EventDelegate.Set(button.onClick, OnClick161); break;
		case 162: EventDelegate.Set(button.onClick, OnClick162); break;
		case 163: EventDelegate.Set(button.onClick, OnClick163); break;
		case 164: EventDelegate.Set(button.onClick, OnClick164); break;
		case 165: EventDelegate.Set(button.onClick, OnClick165); break;
		case 166: EventDelegate.Set(button.onClick, OnClick166); break;
		case 167: EventDelegate.Set(button.onClick, OnClick167); break;
		case 168: EventDelegate.Set(button.onClick, OnClick168); break;
		case 169: EventDelegate.Set(button.onClick, OnClick169); break;
		case 170: EventDelegate.Set(button.onClick, OnClick170); break;
		case 171: EventDelegate.Set(button.onClick, OnClick171); break;
		case 172: EventDelegate.Set(button.onClick, OnClick172); break;
		case 173: EventDelegate.Set(button.onClick, OnClick173); break;
		case 174: EventDelegate.Set(button.onClick, OnClick174); break;
		case 175: EventDelegate.Set(button.onClick, OnClick175); break;
		case 176: EventDelegate.Set(button.onClick, OnClick176); break;
		case 177: EventDelegate.Set(button.onClick, OnClick177); break;
		case 178: EventDelegate.Set(button.onClick, OnClick178); break;
		case 179: EventDelegate.Set(button.onClick, OnClick179); break;
		case 180: EventDelegate.Set(button.onClick, OnClick180); break;
		case 181: EventDelegate.Set(button.onClick, OnClick181); break;
		case 182: EventDelegate.Set(button.onClick, OnClick182); break;
		case 183: EventDelegate.Set(button.onClick, OnClick183); break;
		case 184: EventDelegate.Set(button.onClick, OnClick184); break;
		case 185: EventDelegate.Set(button.onClick, OnClick185); break;
		case 186: EventDelegate.Set(button.onClick, OnClick186); break;
		case 187: EventDelegate.Set(button.onClick, OnClick187); break;
		case 188: EventDelegate.Set(button.onClick, OnClick188); break;
		case 189: EventDelegate.Set(button.onClick, OnClick189); break;
		case 190: EventDelegate.Set(button.onClick, OnClick190); break;
		case 191: EventDelegate.Set(button.onClick, OnClick191); break;
		case 192: EventDelegate.Set(button.onClick, OnClick192); break;
		case 193: EventDelegate.Set(button.onClick, OnClick193); break;
		case 194: EventDelegate.Set(button.onClick, OnClick194); break;
		case 195: EventDelegate.Set(button.onClick, OnClick195); break;
		case 196: EventDelegate.Set(button.onClick, OnClick196); break;
		case 197: EventDelegate.Set(button.onClick, OnClick197); break;
		case 198: EventDelegate.Set(button.onClick, OnClick198); break;
		case 199: EventDelegate.Set(button.onClick, OnClick199); break;
		}
	}

	/// <summary>
	/// Same pattern as SetClick for the hold slots. It binds both onPress and onRelease of the
	/// object's UIEventTrigger, so OnPress starts timing and OnRelease stops it.
	/// </summary>
	protected void SetHold(int index, GameObject obj)
	{
		if (obj == null) {
			RemoveHold(index);
			return;
		}

		// m_aHold must already exist. The index is recorded in the slot before the trigger lookup,
		// so an object without a UIEventTrigger is still stored.
		if (m_aHold.Length <= index) {
			return;
		}
		m_aHold[index].m_Button = obj;

		UIEventTrigger trigger = obj.GetComponent<UIEventTrigger>();
		if (trigger == null) {
			return;
		}

		// Only indexes 0 to 3 have stubs, matching HOLD_MAX; any other index is stored but gets no
		// handlers.
		switch (index)
		{
		case 0:
			EventDelegate.Set(trigger.onPress, OnPress00);
			EventDelegate.Set(trigger.onRelease, OnRelease00);
			break;
		case 1:
			EventDelegate.Set(trigger.onPress, OnPress01);
			EventDelegate.Set(trigger.onRelease, OnRelease01);
			break;
		case 2:
			EventDelegate.Set(trigger.onPress, OnPress02);
			EventDelegate.Set(trigger.onRelease, OnRelease02);
			break;
		case 3:
			EventDelegate.Set(trigger.onPress, OnPress03);
			EventDelegate.Set(trigger.onRelease, OnRelease03);
			break;
		}
	}

	/// <summary>
	/// Detaches the stub for this index from the recorded button's onClick and forgets the button.
	/// If no button was recorded, or the button lacks a UIButton, it returns early and m_Button
	/// keeps its value.
	/// </summary>
	protected void RemoveClick(int index)
	{
		if (m_aClick.Length <= index) {
			return;
		}
		
		GameObject obj = m_aClick[index].m_Button;
		if (obj == null) {
			return;
		}

		UIButton button = obj.GetComponent<UIButton>();
		if (button == null) {
			return;
		}

		// Removal must name the same stub that SetClick bound for this index, because
		// EventDelegate.Remove looks up the handler by its method.
		switch (index)
		{
		case   0: EventDelegate.Remove(button.onClick, OnClick000); break;
		case   1: EventDelegate.Remove(button.onClick, OnClick001); break;
		case   2: EventDelegate.Remove(button.onClick, OnClick002); break;
		case   3: EventDelegate.Remove(button.onClick, OnClick003); break;
		case   4: EventDelegate.Remove(button.onClick, OnClick004); break;
		case   5: EventDelegate.Remove(button.onClick, OnClick005); break;
		case   6: EventDelegate.Remove(button.onClick, OnClick006); break;
		case   7: EventDelegate.Remove(button.onClick, OnClick007); break;
		case   8: EventDelegate.Remove(button.onClick, OnClick008); break;
		case   9: EventDelegate.Remove(button.onClick, OnClick009); break;
		case  10: EventDelegate.Remove(button.onClick, OnClick010); break;
		case  11: EventDelegate.Remove(button.onClick, OnClick011); break;
		case  12: EventDelegate.Remove(button.onClick, OnClick012); break;
		case  13: EventDelegate.Remove(button.onClick, OnClick013); break;
		case  14: EventDelegate.Remove(button.onClick, OnClick014); break;
		case  15: EventDelegate.Remove(button.onClick, OnClick015); break;
		case  16: EventDelegate.Remove(button.onClick, OnClick016); break;
		case  17: EventDelegate.Remove(button.onClick, OnClick017); break;
		case  18: EventDelegate.Remove(button.onClick, OnClick018); break;
		case  19: EventDelegate.Remove(button.onClick, OnClick019); break;
		case  20: EventDelegate.Remove(button.onClick, OnClick020); break;
		case  21: EventDelegate.Remove(button.onClick, OnClick021); break;
		case  22: EventDelegate.Remove(button.onClick, OnClick022); break;
		case  23: EventDelegate.Remove(button.onClick, OnClick023); break;
		case  24: EventDelegate.Remove(button.onClick, OnClick024); break;
		case  25: EventDelegate.Remove(button.onClick, OnClick025); break;
		case  26: EventDelegate.Remove(button.onClick, OnClick026); break;
		case  27: EventDelegate.Remove(button.onClick, OnClick027); break;
		case  28: EventDelegate.Remove(button.onClick, OnClick028); break;
		case  29: EventDelegate.Remove(button.onClick, OnClick029); break;
		case  30: EventDelegate.Remove(button.onClick, OnClick030); break;
		case  31: EventDelegate.Remove(button.onClick, OnClick031); break;
		case  32: EventDelegate.Remove(button.onClick, OnClick032); break;
		case  33: EventDelegate.Remove(button.onClick, OnClick033); break;
		case  34: EventDelegate.Remove(button.onClick, OnClick034); break;
		case  35: EventDelegate.Remove(button.onClick, OnClick035); break;
		case  36: EventDelegate.Remove(button.onClick, OnClick036); break;
		case  37: EventDelegate.Remove(button.onClick, OnClick037); break;
		case  38: EventDelegate.Remove(button.onClick, OnClick038); break;
		case  39: EventDelegate.Remove(button.onClick, OnClick039); break;
		case  40: EventDelegate.Remove(button.onClick, OnClick040); break;
		case  41: EventDelegate.Remove(button.onClick, OnClick041); break;
		case  42: EventDelegate.Remove(button.onClick, OnClick042); break;
		case  43: EventDelegate.Remove(button.onClick, OnClick043); break;
		case  44: EventDelegate.Remove(button.onClick, OnClick044); break;
		case  45: EventDelegate.Remove(button.onClick, OnClick045); break;
		case  46: EventDelegate.Remove(button.onClick, OnClick046); break;
		case  47: EventDelegate.Remove(button.onClick, OnClick047); break;
		case  48: EventDelegate.Remove(button.onClick, OnClick048); break;
		case  49: EventDelegate.Remove(button.onClick, OnClick049); break;
		case  50: EventDelegate.Remove(button.onClick, OnClick050); break;
		case  51: EventDelegate.Remove(button.onClick, OnClick051); break;
		case  52: EventDelegate.Remove(button.onClick, OnClick052); break;
		case  53: EventDelegate.Remove(button.onClick, OnClick053); break;
		case  54: EventDelegate.Remove(button.onClick, OnClick054); break;
		case  55: EventDelegate.Remove(button.onClick, OnClick055); break;
		case  56: EventDelegate.Remove(button.onClick, OnClick056); break;
		case  57: EventDelegate.Remove(button.onClick, OnClick057); break;
		case  58: EventDelegate.Remove(button.onClick, OnClick058); break;
		case  59: EventDelegate.Remove(button.onClick, OnClick059); break;
		case  60: EventDelegate.Remove(button.onClick, OnClick060); break;
		case  61: EventDelegate.Remove(button.onClick, OnClick061); break;
		case  62: EventDelegate.Remove(button.onClick, OnClick062); break;
		case  63: EventDelegate.Remove(button.onClick, OnClick063); break;
		case  64: EventDelegate.Remove(button.onClick, OnClick064); break;
		case  65: EventDelegate.Remove(button.onClick, OnClick065); break;
		case  66: EventDelegate.Remove(button.onClick, OnClick066); break;
		case  67: EventDelegate.Remove(button.onClick, OnClick067); break;
		case  68: EventDelegate.Remove(button.onClick, OnClick068); break;
		case  69: EventDelegate.Remove(button.onClick, OnClick069); break;
		case  70: EventDelegate.Remove(button.onClick, OnClick070); break;
		case  71: EventDelegate.Remove(button.onClick, OnClick071); break;
		case  72: EventDelegate.Remove(button.onClick, OnClick072); break;
		case  73: EventDelegate.Remove(button.onClick, OnClick073); break;
		case  74: EventDelegate.Remove(button.onClick, OnClick074); break;
		case  75: EventDelegate.Remove(button.onClick, OnClick075); break;
		case  76: EventDelegate.Remove(button.onClick, OnClick076); break;
		case  77: EventDelegate.Remove(button.onClick, OnClick077); break;
		case  78: EventDelegate.Remove(button.onClick, OnClick078); break;
		case  79: EventDelegate.Remove(button.onClick, OnClick079); break;
		case  80: EventDelegate.Remove(button.onClick, OnClick080); break;
		case  81: EventDelegate.Remove(button.onClick, OnClick081); break;
		case  82: EventDelegate.Remove(button.onClick, OnClick082); break;
		case  83: EventDelegate.Remove(button.onClick, OnClick083); break;
		case  84: EventDelegate.Remove(button.onClick, OnClick084); break;
		case  85: EventDelegate.Remove(button.onClick, OnClick085); break;
		case  86: EventDelegate.Remove(button.onClick, OnClick086); break;
		case  87: EventDelegate.Remove(button.onClick, OnClick087); break;
		case  88: EventDelegate.Remove(button.onClick, OnClick088); break;
		case  89: EventDelegate.Remove(button.onClick, OnClick089); break;
		case  90: EventDelegate.Remove(button.onClick, OnClick090); break;
		case  91: EventDelegate.Remove(button.onClick, OnClick091); break;
		case  92: EventDelegate.Remove(button.onClick, OnClick092); break;
		case  93: EventDelegate.Remove(button.onClick, OnClick093); break;
		case  94: EventDelegate.Remove(button.onClick, OnClick094); break;
		case  95: EventDelegate.Remove(button.onClick, OnClick095); break;
		case  96: EventDelegate.Remove(button.onClick, OnClick096); break;
		case  97: EventDelegate.Remove(button.onClick, OnClick097); break;
		case  98: EventDelegate.Remove(button.onClick, OnClick098); break;
		case  99: EventDelegate.Remove(button.onClick, OnClick099); break;
		case 100: EventDelegate.Remove(button.onClick, OnClick100); break;
		case 101: EventDelegate.Remove(button.onClick, OnClick101); break;
		case 102: EventDelegate.Remove(button.onClick, OnClick102); break;
		case 103: EventDelegate.Remove(button.onClick, OnClick103); break;
		case 104: EventDelegate.Remove(button.onClick, OnClick104); break;
		case 105: EventDelegate.Remove(button.onClick, OnClick105); break;
		case 106: EventDelegate.Remove(button.onClick, OnClick106); break;
		case 107: EventDelegate.Remove(button.onClick, OnClick107); break;
		case 108: EventDelegate.Remove(button.onClick, OnClick108); break;
		case 109: EventDelegate.Remove(button.onClick, OnClick109); break;
		case 110: EventDelegate.Remove(button.onClick, OnClick110); break;
		case 111: EventDelegate.Remove(button.onClick, OnClick111); break;
		case 112: EventDelegate.Remove(button.onClick, OnClick112); break;
		case 113: EventDelegate.Remove(button.onClick, OnClick113); break;
		case 114: EventDelegate.Remove(button.onClick, OnClick114); break;
		case 115: EventDelegate.Remove(button.onClick, OnClick115); break;
		case 116: EventDelegate.Remove(button.onClick, OnClick116); break;
		case 117: EventDelegate.Remove(button.onClick, OnClick117); break;
		case 118: EventDelegate.Remove(button.onClick, OnClick118); break;
		case 119: EventDelegate.Remove(button.onClick, OnClick119); break;
		case 120: EventDelegate.Remove(button.onClick, OnClick120); break;
		case 121: EventDelegate.Remove(button.onClick, OnClick121); break;
		case 122: EventDelegate.Remove(button.onClick, OnClick122); break;
		case 123: EventDelegate.Remove(button.onClick, OnClick123); break;
		case 124: EventDelegate.Remove(button.onClick, OnClick124); break;
		case 125: EventDelegate.Remove(button.onClick, OnClick125); break;
		case 126: EventDelegate.Remove(button.onClick, OnClick126); break;
		case 127: EventDelegate.Remove(button.onClick, OnClick127); break;
		case 128: EventDelegate.Remove(button.onClick, OnClick128); break;
		case 129: EventDelegate.Remove(button.onClick, OnClick129); break;
		case 130: EventDelegate.Remove(button.onClick, OnClick130); break;
		case 131: EventDelegate.Remove(button.onClick, OnClick131); break;
		case 132: EventDelegate.Remove(button.onClick, OnClick132); break;
		case 133: EventDelegate.Remove(button.onClick, OnClick133); break;
		case 134: EventDelegate.Remove(button.onClick, OnClick134); break;
		case 135: EventDelegate.Remove(button.onClick, OnClick135); break;
		case 136: EventDelegate.Remove(button.onClick, OnClick136); break;
		case 137: EventDelegate.Remove(button.onClick, OnClick137); break;
		case 138: EventDelegate.Remove(button.onClick, OnClick138); break;
		case 139: EventDelegate.Remove(button.onClick, OnClick139); break;
		case 140: EventDelegate.Remove(button.onClick, OnClick140); break;
		case 141: EventDelegate.Remove(button.onClick, OnClick141); break;
		case 142: EventDelegate.Remove(button.onClick, OnClick142); break;
		case 143: EventDelegate.Remove(button.onClick, OnClick143); break;
		case 144: EventDelegate.Remove(button.onClick, OnClick144); break;
		case 145: EventDelegate.Remove(button.onClick, OnClick145); break;
		case 146: EventDelegate.Remove(button.onClick, OnClick146); break;
		case 147: EventDelegate.Remove(button.onClick, OnClick147); break;
		case 148: EventDelegate.Remove(button.onClick, OnClick148); break;
		case 149: EventDelegate.Remove(button.onClick, OnClick149); break;
		case 150: EventDelegate.Remove(button.onClick, OnClick150); break;
		case 151: EventDelegate.Remove(button.onClick, OnClick151); break;
		case 152: EventDelegate.Remove(button.onClick, OnClick152); break;
		case 153: EventDelegate.Remove(button.onClick, OnClick153); break;
		case 154: EventDelegate.Remove(button.onClick, OnClick154); break;
		case 155: EventDelegate.Remove(button.onClick, OnClick155); break;
		case 156: EventDelegate.Remove(button.onClick, OnClick156); break;
		case 157: EventDelegate.Remove(button.onClick, OnClick157); break;
		case 158: EventDelegate.Remove(button.onClick, OnClick158); break;
		case 159: EventDelegate.Remove(button.onClick, OnClick159); break;
		case 160: EventDelegate.Remove(button.onClick, OnClick160); break;
		case 161: EventDelegate.Remove(button.onClick, OnClick161); break;
		case 162: EventDelegate.Remove(button.onClick, OnClick162); break;
		case 163: EventDelegate.Remove(button.onClick, OnClick163); break;
		case 164: EventDelegate.Remove(button.onClick, OnClick164); break;
		case 165: EventDelegate.Remove(button.onClick, OnClick165); break;
		case 166: EventDelegate.Remove(button.onClick, OnClick166); break;
		case 167: EventDelegate.Remove(button.onClick, OnClick167); break;
		case 168: EventDelegate.Remove(button.onClick, OnClick168); break;
		case 169: EventDelegate.Remove(button.onClick, OnClick169); break;
		case 170: EventDelegate.Remove(button.onClick, OnClick170); break;
		case 171: EventDelegate.Remove(button.onClick, OnClick171); break;
		case 172: EventDelegate.Remove(button.onClick, OnClick172); break;
		case 173: EventDelegate.Remove(button.onClick, OnClick173); break;
		case 174: EventDelegate.Remove(button.onClick, OnClick174); break;
		case 175: EventDelegate.Remove(button.onClick, OnClick175); break;
		case 176: EventDelegate.Remove(button.onClick, OnClick176); break;
		case 177: EventDelegate.Remove(button.onClick, OnClick177); break;
		case 178: EventDelegate.Remove(button.onClick, OnClick178); break;
		case 179: EventDelegate.Remove(button.onClick, OnClick179); break;
		case 180: EventDelegate.Remove(button.onClick, OnClick180); break;
		case 181: EventDelegate.Remove(button.onClick, OnClick181); break;
		case 182: EventDelegate.Remove(button.onClick, OnClick182); break;
		case 183: EventDelegate.Remove(button.onClick, OnClick183); break;
		case 184: EventDelegate.Remove(button.onClick, OnClick184); break;
		case 185: EventDelegate.Remove(button.onClick, OnClick185); break;
		case 186: EventDelegate.Remove(button.onClick, OnClick186); break;
		case 187: EventDelegate.Remove(button.onClick, OnClick187); break;
		case 188: EventDelegate.Remove(button.onClick, OnClick188); break;
		case 189: EventDelegate.Remove(button.onClick, OnClick189); break;
		case 190: EventDelegate.Remove(button.onClick, OnClick190); break;
		case 191: EventDelegate.Remove(button.onClick, OnClick191); break;
		case 192: EventDelegate.Remove(button.onClick, OnClick192); break;
		case 193: EventDelegate.Remove(button.onClick, OnClick193); break;
		case 194: EventDelegate.Remove(button.onClick, OnClick194); break;
		case 195: EventDelegate.Remove(button.onClick, OnClick195); break;
		case 196: EventDelegate.Remove(button.onClick, OnClick196); break;
		case 197: EventDelegate.Remove(button.onClick, OnClick197); break;
		case 198: EventDelegate.Remove(button.onClick, OnClick198); break;
		case 199: EventDelegate.Remove(button.onClick, OnClick199); break;
		}
		// Cleared only after the handler is detached, so a later SetClick on this index starts
		// from an empty slot.
		m_aClick[index].m_Button = null;
	}

	/// <summary>
	/// Mirror of RemoveClick for hold slots: both the press and release handlers are detached
	/// before m_Button is cleared. The press flag, timer and hold flag are left as they are.
	/// </summary>
	protected void RemoveHold(int index)
	{
		if (m_aHold.Length <= index) {
			return;
		}

		GameObject obj = m_aHold[index].m_Button;
		if (obj == null) {
			return;
		}

		UIEventTrigger trigger = obj.GetComponent<UIEventTrigger>();
		if (trigger == null) {
			return;
		}

		switch (index)
		{
		case 0:
			EventDelegate.Remove(trigger.onPress, OnPress00);
			EventDelegate.Remove(trigger.onRelease, OnRelease00);
			break;
		case 1:
			EventDelegate.Remove(trigger.onPress, OnPress01);
			EventDelegate.Remove(trigger.onRelease, OnRelease01);
			break;
		case 2:
			EventDelegate.Remove(trigger.onPress, OnPress02);
			EventDelegate.Remove(trigger.onRelease, OnRelease02);
			break;
		case 3:
			EventDelegate.Remove(trigger.onPress, OnPress03);
			EventDelegate.Remove(trigger.onRelease, OnRelease03);
			break;
		}
		m_aHold[index].m_Button = null;
	}

	// Click共通
	protected void OnClick(int index)
	{
        // Common target of every OnClickNNN stub. Out-of-range indexes and null entries are
        // dropped. The subclass's Callback_OnClick decides whether the click counts, and its
        // return value becomes the flag that IsClick reads later.
        if (index < 0 || m_aClick.Length <= index || m_aClick[index] == null) {
			return;
		}

        // While buttons are globally disabled, the click is ignored entirely, and Callback_OnClick
        // is not called.
        if (! m_bEnableButton) {
            return;
        }

		// If Callback_OnClick returns false, a subclass can react to the click at once while
		// IsClick stays false and no sound plays.
		m_aClick[index].m_bIsClick = Callback_OnClick(index);
	}

	/// <summary>
	/// Fixed stubs bound by SetClick. Stub NNN always forwards index NNN, so any renumbering must
	/// keep SetClick, RemoveClick and these stubs in step.
	/// </summary>
	protected void OnClick000() { OnClick(  0); }
	protected void OnClick001() { OnClick(  1); }
	protected void OnClick002() { OnClick(  2); }
	protected void OnClick003() { OnClick(  3); }
	protected void OnClick004() { OnClick(  4); }
	protected void OnClick005() { OnClick(  5); }
	protected void OnClick006() { OnClick(  6); }
	protected void OnClick007() { OnClick(  7); }
	protected void OnClick008() { OnClick(  8); }
	protected void OnClick009() { OnClick(  9); }
	protected void OnClick010() { OnClick( 10); }
	protected void OnClick011() { OnClick( 11); }
	protected void OnClick012() { OnClick( 12); }
	protected void OnClick013() { OnClick( 13); }
	protected void OnClick014() { OnClick( 14); }
	protected void OnClick015() { OnClick( 15); }
	protected void OnClick016() { OnClick( 16); }
	protected void OnClick017() { OnClick( 17); }
	protected void OnClick018() { OnClick( 18); }
	protected void OnClick019() { OnClick( 19); }
	protected void OnClick020() { OnClick( 20); }
	protected void OnClick021() { OnClick( 21); }
	protected void OnClick022() { OnClick( 22); }
	protected void OnClick023() { OnClick( 23); }
	protected void OnClick024() { OnClick( 24); }
	protected void OnClick025() { OnClick( 25); }
	protected void OnClick026() { OnClick( 26); }
	protected void OnClick027() { OnClick( 27); }
	protected void OnClick028() { OnClick( 28); }
	protected void OnClick029() { OnClick( 29); }
	protected void OnClick030() { OnClick( 30); }
	protected void OnClick031() { OnClick( 31); }
	protected void OnClick032() { OnClick( 32); }
	protected void OnClick033() { OnClick( 33); }
	protected void OnClick034() { OnClick( 34); }
	protected void OnClick035() { OnClick( 35); }
	protected void OnClick036() { OnClick( 36); }
	protected void OnClick037() { OnClick( 37); }
	protected void OnClick038() { OnClick( 38); }
	protected void OnClick039() { OnClick( 39); }
	protected void OnClick040() { OnClick( 40); }
	protected void OnClick041() { OnClick( 41); }
	protected void OnClick042() { OnClick( 42); }
	protected void OnClick043() { OnClick( 43); }
	protected void OnClick044() { OnClick( 44); }
	protected void OnClick045() { OnClick( 45); }
	protected void OnClick046() { OnClick( 46); }
	protected void OnClick047() { OnClick( 47); }
	protected void OnClick048() { OnClick( 48); }
	protected void OnClick049() { OnClick( 49); }
	protected void OnClick050() { OnClick( 50); }
	protected void OnClick051() { OnClick( 51); }
	protected void OnClick052() { OnClick( 52); }
	protected void OnClick053() { OnClick( 53); }
	protected void OnClick054() { OnClick( 54); }
	protected void OnClick055() { OnClick( 55); }
	protected void OnClick056() { OnClick( 56); }
	protected void OnClick057() { OnClick( 57); }
	protected void OnClick058() { OnClick( 58); }
	protected void OnClick059() { OnClick( 59); }
	protected void OnClick060() { OnClick( 60); }
	protected void OnClick061() { OnClick( 61); }
	protected void OnClick062() { OnClick( 62); }
	protected void OnClick063() { OnClick( 63); }
	protected void OnClick064() { OnClick( 64); }
	protected void OnClick065() { OnClick( 65); }
	protected void OnClick066() { OnClick( 66); }
	protected void OnClick067() { OnClick( 67); }
	protected void OnClick068() { OnClick( 68); }
	protected void OnClick069() { OnClick( 69); }
	protected void OnClick070() { OnClick( 70); }
	protected void OnClick071() { OnClick( 71); }
	protected void OnClick072() { OnClick( 72); }
	protected void OnClick073() { OnClick( 73); }
	protected void OnClick074() { OnClick( 74); }
	protected void OnClick075() { OnClick( 75); }
	protected void OnClick076() { OnClick( 76); }
	protected void OnClick077() { OnClick( 77); }
	protected void OnClick078() { OnClick( 78); }
	protected void OnClick079() { OnClick( 79); }
	protected void OnClick080() { OnClick( 80); }
	protected void OnClick081() { OnClick( 81); }
	protected void OnClick082() { OnClick( 82); }
	protected void OnClick083() { OnClick( 83); }
	protected void OnClick084() { OnClick( 84); }
	protected void OnClick085() { OnClick( 85); }
	protected void OnClick086() { OnClick( 86); }
	protected void OnClick087() { OnClick( 87); }
	protected void OnClick088() { OnClick( 88); }
	protected void OnClick089() { OnClick( 89); }
	protected void OnClick090() { OnClick( 90); }
	protected void OnClick091() { OnClick( 91); }
	protected void OnClick092() { OnClick( 92); }
	protected void OnClick093() { OnClick( 93); }
	protected void OnClick094() { OnClick( 94); }
	protected void OnClick095() { OnClick( 95); }
	protected void OnClick096() { OnClick( 96); }
	protected void OnClick097() { OnClick( 97); }
	protected void OnClick098() { OnClick( 98); }
	protected void OnClick099() { OnClick( 99); }
	protected void OnClick100() { OnClick(100); }
	protected void OnClick101() { OnClick(101); }
	protected void OnClick102() { OnClick(102); }
	protected void OnClick103() { OnClick(103); }
	protected void OnClick104() { OnClick(104); }
	protected void OnClick105() { OnClick(105); }
	protected void OnClick106() { OnClick(106); }
	protected void OnClick107() { OnClick(107); }
	protected void OnClick108() { OnClick(108); }
	protected void OnClick109() { OnClick(109); }
	protected void OnClick110() { OnClick(110); }
	protected void OnClick111() { OnClick(111); }
	protected void OnClick112() { OnClick(112); }
	protected void OnClick113() { OnClick(113); }
	protected void OnClick114() { OnClick(114); }
	protected void OnClick115() { OnClick(115); }
	protected void OnClick116() { OnClick(116); }
	protected void OnClick117() { OnClick(117); }
	protected void OnClick118() { OnClick(118); }
	protected void OnClick119() { OnClick(119); }
	protected void OnClick120() { OnClick(120); }
	protected void OnClick121() { OnClick(121); }
	protected void OnClick122() { OnClick(122); }
	protected void OnClick123() { OnClick(123); }
	protected void OnClick124() { OnClick(124); }
	protected void OnClick125() { OnClick(125); }
	protected void OnClick126() { OnClick(126); }
	protected void OnClick127() { OnClick(127); }
	protected void OnClick128() { OnClick(128); }
	protected void OnClick129() { OnClick(129); }
	protected void OnClick130() { OnClick(130); }
	protected void OnClick131() { OnClick(131); }
	protected void OnClick132() { OnClick(132); }
	protected void OnClick133() { OnClick(133); }
	protected void OnClick134() { OnClick(134); }
	protected void OnClick135() { OnClick(135); }
	protected void OnClick136() { OnClick(136); }
	protected void OnClick137() { OnClick(137); }
	protected void OnClick138() { OnClick(138); }
	protected void OnClick139() { OnClick(139); }
	protected void OnClick140() { OnClick(140); }
	protected void OnClick141() { OnClick(141); }
	protected void OnClick142() { OnClick(142); }
	protected void OnClick143() { OnClick(143); }
	protected void OnClick144() { OnClick(144); }
	protected void OnClick145() { OnClick(145); }
	protected void OnClick146() { OnClick(146); }
	protected void OnClick147() { OnClick(147); }
	protected void OnClick148() { OnClick(148); }
	protected void OnClick149() { OnClick(149); }
	protected void OnClick150() { OnClick(150); }
	protected void OnClick151() { OnClick(151); }
	protected void OnClick152() { OnClick(152); }
	protected void OnClick153() { OnClick(153); }
	protected void OnClick154() { OnClick(154); }
	protected void OnClick155() { OnClick(155); }
	protected void OnClick156() { OnClick(156); }
	protected void OnClick157() { OnClick(157); }
	protected void OnClick158() { OnClick(158); }
	protected void OnClick159() { OnClick(159); }
	protected void OnClick160() { OnClick(160); }
	protected void OnClick161() { OnClick(161); }
	protected void OnClick162() { OnClick(162); }
	protected void OnClick163() { OnClick(163); }
	protected void OnClick164() { OnClick(164); }
	protected void OnClick165() { OnClick(165); }
	protected void OnClick166() { OnClick(166); }
	protected void OnClick167() { OnClick(167); }
	protected void OnClick168() { OnClick(168); }
	protected void OnClick169() { OnClick(169); }
	protected void OnClick170() { OnClick(170); }
	protected void OnClick171() { OnClick(171); }
	protected void OnClick172() { OnClick(172); }
	protected void OnClick173() { OnClick(173); }
	protected void OnClick174() { OnClick(174); }
	protected void OnClick175() { OnClick(175); }
	protected void OnClick176() { OnClick(176); }
	protected void OnClick177() { OnClick(177); }
	protected void OnClick178() { OnClick(178); }
	protected void OnClick179() { OnClick(179); }
	protected void OnClick180() { OnClick(180); }
	protected void OnClick181() { OnClick(181); }
	protected void OnClick182() { OnClick(182); }
	protected void OnClick183() { OnClick(183); }
	protected void OnClick184() { OnClick(184); }
	protected void OnClick185() { OnClick(185); }
	protected void OnClick186() { OnClick(186); }
	protected void OnClick187() { OnClick(187); }
	protected void OnClick188() { OnClick(188); }
	protected void OnClick189() { OnClick(189); }
	protected void OnClick190() { OnClick(190); }
	protected void OnClick191() { OnClick(191); }
	protected void OnClick192() { OnClick(192); }
	protected void OnClick193() { OnClick(193); }
	protected void OnClick194() { OnClick(194); }
	protected void OnClick195() { OnClick(195); }
	protected void OnClick196() { OnClick(196); }
	protected void OnClick197() { OnClick(197); }
	protected void OnClick198() { OnClick(198); }
	protected void OnClick199() { OnClick(199); }

	// Button共通
	protected void OnPress(int index) {
        // Common target of OnPress00 to OnPress03. It marks the slot pressed, so Run starts
        // accumulating its time, then notifies the subclass. Presses are ignored while buttons are
        // globally disabled.
        if (index < 0 || m_aHold.Length <= index || m_aHold[index] == null) {
			return;
		}

        if (! m_bEnableButton) {
            return;
		}

		m_aHold[index].m_bIsPress = true;
		Callback_OnPress(index);
	}
	/// <summary>
	/// Stubs bound to UIEventTrigger.onPress by SetHold, one per hold index.
	/// </summary>
	protected void OnPress00() { OnPress(0); }
	protected void OnPress01() { OnPress(1); }
	protected void OnPress02() { OnPress(2); }
	protected void OnPress03() { OnPress(3); }

	// Button共通
	protected void OnRelease(int index) {
        // Release clears the timer, hold flag and press flag regardless of m_bEnableButton. This
        // ensures a press that began before buttons were disabled cannot keep timing and firing
        // Callback_OnHold.
        if (index < 0 || m_aHold.Length <= index || m_aHold[index] == null) {
			return;
		}

		m_aHold[index].m_fTime = 0.0f;
		m_aHold[index].m_bIsHold = false;
		m_aHold[index].m_bIsPress = false;
		Callback_OnRelease(index);
	}
	/// <summary>
	/// Stubs bound to UIEventTrigger.onRelease by SetHold, one per hold index.
	/// </summary>
	protected void OnRelease00() { OnRelease(0); }
	protected void OnRelease01() { OnRelease(1); }
	protected void OnRelease02() { OnRelease(2); }
	protected void OnRelease03() { OnRelease(3); }
	

	// Boolチェック
	protected bool IsClick(int index)
	{
		// Reads and consumes the click flag for an index. A true result plays the button sound and
		// then clears every click flag, not only this one. As a result, after one IsClick hit,
		// other buttons polled later in the same frame report false.
		if (m_aClick == null) {
			return false;
		}

        if (index < 0 || m_aClick.Length <= index) {
			return false;
		}

		bool bResult = m_aClick[index].m_bIsClick;
		if (bResult) {
			// SE再生（※Call_OnClickを呼んでるのでResetの前に呼んでください）
			if (m_aClick[index].m_strSE != string.Empty) {
				// m_bForceSE chooses between SoundManager's PlayForceSE and PlaySE for the slot's
				// sound name.
				if (m_bForceSE) {
					SoundManager.Instance.PlayForceSE(m_aClick[index].m_strSE, 1.0f);
				} else {
					SoundManager.Instance.PlaySE(m_aClick[index].m_strSE, false, 1.0f);
				}
			}

			ResetIsClick();
		}

		return bResult;
	}

	protected bool IsHold(int index)
	{
		// Reads the hold flag for an index. When it is true, every hold timer and flag is reset,
		// so continued holding is reported again only after another full hold time. Example: with
		// a threshold of 0.5, polling each frame while held gives true near 0.5, 1.0 and 1.5 s.
		if (m_aHold == null) {
			return false;
		}

        if (index < 0 || m_aHold.Length <= index) {
			return false;
		}

		bool bResult = m_aHold[index].m_bIsHold;
		if (bResult) {
			ResetIsHold();
		}

        return bResult;
	}

	/// <summary>
	/// Clears all click flags. It is called by LateRun, by IsClick after a hit, and by
	/// SetEnableButton(bool).
	/// </summary>
	public void ResetIsClick()
	{
		if (m_aClick == null) {
			return;
		}

		for (int i = 0; i < m_aClick.Length; i++) {
			m_aClick[i].m_bIsClick = false;
		}
	}

	/// <summary>
	/// Zeroes every timer and hold flag but leaves m_bIsPress set, so buttons that are still
	/// pressed start timing again from zero in Run.
	/// </summary>
	public void ResetIsHold()
	{
		if (m_aHold == null) {
			return;
		}

		for (int i = 0; i < m_aHold.Length; i++) {
			m_aHold[i].m_fTime = 0.0f;
			m_aHold[i].m_bIsHold = false;
		}
	}

	//-------------------------------------------------------------------------
	//	UI
	//-------------------------------------------------------------------------
	public void SetIn(bool bSkip = false)
	{
		// Already in: return without replaying the tweens.
		if (m_bIn) {
			return;
		}

		// Objects are activated before Callback_SetIn so that its tweens animate visible objects.
		// m_bIn is set only after the callback returns.
		SetVisible(true);
		Callback_SetIn(bSkip);
		m_bIn = true;
	}

	public void SetOut(bool bSkip = false)
	{
		if (! m_bIn) {
			return;
		}

		// SetOut also activates the objects, so the outgoing tween can be seen. Nothing in SetOut
		// deactivates them afterwards; hiding them requires a separate SetVisible(false).
		SetVisible(true);
		Callback_SetOut(bSkip);
		m_bIn = false;
	}


	//-------------------------------------------------------------------------
	//	Callback
	//-------------------------------------------------------------------------
	protected virtual void Callback_Run()
	{
	}

	protected virtual void Callback_LateRun()
	{
	}

	/// <summary>
	/// The default accepts every click, so IsClick will report it and play its sound.
	/// </summary>
	protected virtual bool Callback_OnClick(int index)
	{
		return true;
	}

	protected virtual void Callback_OnPress(int index)
	{
	}

	protected virtual void Callback_OnRelease(int index)
	{
	}

	/// <summary>
	/// Called from Run on every frame that a pressed button's timer is at or past its threshold.
	/// </summary>
	protected virtual void Callback_OnHold(int index)
	{
	}

	// UIRootのPause / Mtrial Pause後の実装用です
	protected override void Callback_Pause()
	{
		// Passes each registered object to Utility.StopAnimationHierarchy. Callback_Resume below
		// passes the same list to ResumeAnimationHierarchy.
		for (int i = 0; i < m_aPrefabs.Count; i++) {
			Utility.StopAnimationHierarchy(m_aPrefabs[i]);
		}
	}

	protected override void Callback_Resume()
	{
		for (int i = 0; i < m_aPrefabs.Count; i++) {
			Utility.ResumeAnimationHierarchy(m_aPrefabs[i]);
		}
	}

	/// <summary>
	/// Restarts each tween from factor 0 in the forward direction. With bSkip, the factor is set to
	/// 1 right after Play, which places the tween at its end state. A null tween array means there
	/// is nothing to animate.
	/// </summary>
	protected virtual void Callback_SetIn(bool bSkip)
	{
		if (m_aTweener == null) {
			return;
		}

        for (int i = 0; i < m_aTweener.Length; i++) {
            m_aTweener[i].tweenFactor = 0.0f;
            m_aTweener[i].Play(true);

			// Skipの時は即座に確定
			if (bSkip) {
	            m_aTweener[i].tweenFactor = 1.0f;
			}
        }
	}

	/// <summary>
	/// Toggle reverses each tween's current direction, so the out animation relies on SetIn having
	/// last played it forward. With bSkip, the factor jumps to 0, the start state.
	/// </summary>
	protected virtual void Callback_SetOut(bool bSkip)
	{
		if (m_aTweener == null) {
			return;
		}

        for (int i = 0; i < m_aTweener.Length; i++) {
            m_aTweener[i].Toggle();

			// Skipの時は即座に確定
			if (bSkip) {
	            m_aTweener[i].tweenFactor = 0.0f;
			}
        }
	}


	//-------------------------------------------------------------------------
	//	Util
	//-------------------------------------------------------------------------
	public void SetForceEnableButton(int index, bool b)
	{
		// Stores a per-button override in m_bEnable that SetEnableButton honours: while the
		// override is false, that button stays disabled whatever SetEnableButton is asked. An
		// unchanged value returns early. An index past the array is ignored.
		if (index >= m_aClick.Length) {
			return;
		}

		if (m_aClick[index].m_bEnable == b) {
			return;
		}

		m_aClick[index].m_bEnable = b;

		UIButton button = m_aClick[index].m_Button.GetComponent<UIButton>();
		if (button == null) {
			return;
		}

		// Re-applies the UIButton component's enabled state so the new override takes effect at
		// once. For example, switching the override off disables an enabled button and fades it to
		// its disabled colour.
		SetEnableButton(index, button.enabled);
	}

    /// <summary>
    /// Sets the button's isEnabled to b, then fades every UIButtonColor on the same object toward
    /// its default or disabled colour over that component's duration. An index past the array or an
    /// object without a UIButton does nothing.
    /// </summary>
    public void SetEnableButton(int index, bool b)
    {
        if (index >= m_aClick.Length)
        {
            return;
        }

        UIButton button = m_aClick[index].m_Button.GetComponent<UIButton>();
        if (button == null)
        {
            return;
        }

        // The per-button override wins: while m_bEnable is false, a request to enable becomes a
        // request to disable.
        if (! m_aClick[index].m_bEnable) {
          b = false;
        }

        // When the button already has the requested state, the colour components are left alone as
        // well.
        if (button.isEnabled == b)
        {
            return;
        }
        button.isEnabled = b;

        UIButtonColor[] colors = m_aClick[index].m_Button.GetComponents<UIButtonColor>();
        if (colors != null) {
            foreach (UIButtonColor color in colors) {
                // Colour components already in the target state are skipped, so their colour tween
                // is not restarted.
                if (color.enabled == b) {
                    continue;
                }
                color.enabled = b;

                if (b) {
                    if (color.tweenTarget != null) {
                        TweenColor.Begin(color.tweenTarget, color.duration, color.defaultColor);
                    }
                } else {
                    if (color.tweenTarget != null) {
                        TweenColor.Begin(color.tweenTarget, color.duration, color.disabledColor);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reports the UIButton's isEnabled, which already reflects the m_bEnable override. An
    /// out-of-range index or an object without a UIButton gives false.
    /// </summary>
    public bool IsEnableButton(int index)
    {
        if (index >= m_aClick.Length)
        {
            return false;
        }

        UIButton button = m_aClick[index].m_Button.GetComponent<UIButton>();
        if (button == null)
        {
            return false;
        }

        return button.isEnabled;
    }

	/// <summary>
	/// Replaces the sound name that IsClick plays for this button. An index past the array is
	/// ignored.
	/// </summary>
	public void SetButtonSE(int index, string se)
	{
		if (index >= m_aClick.Length) {
			return;
		}

		m_aClick[index].m_strSE = se;
	}

	/// <summary>
	/// Global switch. Pending click flags are cleared first, so a click recorded just before
	/// disabling is not reported afterwards.
	/// </summary>
	public void SetEnableButton(bool b)
	{
        ResetIsClick();
        m_bEnableButton = b;
	}

	/// <summary>
	/// Enables or disables a hold button by switching its UIEventTrigger component and its
	/// UIButton's isEnabled, and by fading its UIButtonColor components as SetEnableButton does.
	/// Unlike click buttons, hold buttons have no per-button override.
	/// </summary>
	public void SetEnableHold(int index, bool b)
	{
        if (index >= m_aHold.Length)
        {
            return;
        }

		UIEventTrigger trigger = m_aHold[index].m_Button.GetComponent<UIEventTrigger>();
		if (trigger != null) {
			trigger.enabled = b;
		}

        UIButton uibutton = m_aHold[index].m_Button.GetComponent<UIButton>();
        if (uibutton != null && uibutton.isEnabled != b) {
            uibutton.isEnabled = b;
        }

        UIButtonColor[] colors = m_aHold[index].m_Button.GetComponents<UIButtonColor>();
        if (colors != null) {
            foreach (UIButtonColor color in colors) {
                if (color.enabled == b) {
                    continue;
                }
                color.enabled = b;

                if (b) {
                    if (color.tweenTarget != null) {
                        TweenColor.Begin(color.tweenTarget, color.duration, color.defaultColor);
                    }
                } else {
                    if (color.tweenTarget != null) {
                        TweenColor.Begin(color.tweenTarget, color.duration, color.disabledColor);
                    }
                }
            }
        }
	}

	/// <summary>
	/// Activates or deactivates every registered object. Initialize, SetIn and SetOut call it, and
	/// subclasses may override it to show or hide more than the registered objects.
	/// </summary>
	public virtual void SetVisible(bool b)
	{
        for (int i = 0; i < m_aPrefabs.Count; i++) {
			m_aPrefabs[i].SetActive(b);
		}
	}

    /// <summary>
    /// Clamps alpha to 0..1, so 1.5 becomes 1 and -0.2 becomes 0. It then sets the alpha on the
    /// UIPanel of each registered object that has one on its own root; objects without one are
    /// skipped.
    /// </summary>
    public virtual void SetAlpha(float alpha)
    {
        alpha = Mathf.Clamp01(alpha);
        for (int i = 0; i < m_aPrefabs.Count; i++) {
            UIPanel panel = m_aPrefabs[i].GetComponent<UIPanel>();
            if (panel == null) {
                continue;
            }
            panel.alpha = alpha;
        }
    }

    /// <summary>
    /// Disables each tween so none plays on its own before SetIn, then keeps the array. A null
    /// argument leaves the previous array in place.
    /// </summary>
    protected void SetTweener(UITweener[] tweener)
    {
        if (tweener == null)
        {
            return;
        }

        foreach (UITweener obj in tweener)
        {
            obj.enabled = false;
        }
        m_aTweener = tweener;
    }

	/// <summary>
	/// Marks every UIWidget under each registered object as changed. GetComponentsInChildren
	/// without arguments skips inactive objects, so widgets under inactive parts are not touched.
	/// </summary>
	public virtual void MarkAsChanged()
	{
		for (int i = 0; i < m_aPrefabs.Count; i++) {
			UIWidget[] widgets = m_aPrefabs[i].GetComponentsInChildren<UIWidget>();
			foreach (UIWidget widget in widgets) {
				widget.MarkAsChanged();
			}
		}
	}

	/// <summary>
	/// True only when every registered object is active; the loop stops at the first inactive one.
	/// For example, active, inactive, active gives false at the second entry. With no registered
	/// objects, the result stays true.
	/// </summary>
	public virtual bool IsVisible()
	{
        bool bActive = true;
		for (int i = 0; i < m_aPrefabs.Count; i++) {
			bActive = NGUITools.GetActive(m_aPrefabs[i]);
            if (! bActive) {
                break;
            }
		}

        return bActive;
	}

	/// <summary>
	/// Unity calls OnDestroy when this component is destroyed. It routes to the overridable
	/// UnInitialize, so overrides should still reach the base version to destroy the registered
	/// objects.
	/// </summary>
	void OnDestroy()
	{
		UnInitialize();
	}

	/// <summary>
	/// Per-button click state: the bound object, the flag that OnClick sets and IsClick consumes,
	/// the override read by SetEnableButton, and the sound name that IsClick plays.
	/// </summary>
	protected class ClickInfo
	{
		public GameObject	m_Button;
		public bool			m_bIsClick;
		/// <summary>
		/// Starts true, so buttons are not force-disabled until SetForceEnableButton turns the
		/// override off.
		/// </summary>
		public bool			m_bEnable = true;
		public string		m_strSE = "se050";
	}

	/// <summary>
	/// Per-button hold state, updated by OnPress, Run and OnRelease, and read by IsHold.
	/// </summary>
	protected class HoldInfo
	{
		public GameObject	m_Button;
		/// <summary>
		/// Seconds accumulated by Run while m_bIsPress is true; compared with m_fHoldTime each
		/// frame.
		/// </summary>
		public float		m_fTime;
		public float		m_fHoldTime;

		/// <summary>
		/// Set by Run when the threshold is reached. It is read by IsHold and cleared by IsHold,
		/// ResetIsHold and OnRelease.
		/// </summary>
		public bool			m_bIsHold;
		/// <summary>
		/// True between OnPress and OnRelease; only while it is true does Run advance m_fTime.
		/// </summary>
		public bool			m_bIsPress;
	}
}
