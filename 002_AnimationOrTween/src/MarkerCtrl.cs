/*
 * Drives one editor timeline marker that stands for a button on the edited phrase. The button is
 * either a single press at step stepNum or a repeat from stepNum to stepNumEnd, shown through the
 * Marker02 slider. Setup sets the sprites and hooks a MarkerDragEvent to each button child. On
 * release those handlers call the Update methods here, which map the dropped x position to a step
 * and check the phrase and anchor rows through EditerManager. If the checks pass, the marker snaps
 * and its phrase entry moves; if not, it returns to the position saved on press. Each change to
 * the marker is mirrored as a remove-then-add on EditerManager.Instance.editPhrase, so the phrase
 * data and the marker stay in step.
 */
using UnityEngine;

public class MarkerCtrl : MonoBehaviour
{
	public Phrase.ButtonType	buttonType;
	public int					stepNum;
	public int					anchorIndex;
	public bool					isRepeat = false;
	public int					stepNumEnd;
	private UISprite			foreground;
	public 	Transform			thumbTrans;
	/// <summary>
	/// Set by MarkerDragEvent when a plain press starts: to the marker's own position for the tap
	/// button, or to the thumb's position for the repeat handle. A refused drop restores it.
	/// </summary>
	[HideInInspector]
	public Vector3				localPosBack;

	/// <summary>
	/// Indexed by the button type cast to int, so the enum's values used here must fall within
	/// these five entries.
	/// </summary>
	private static string[]		buttonSpriteName = new string[]{ "button_action_30", "button_action_31", "button_action_32", "button_action_33", "button_action_34" };

	public void Setup( Phrase.ButtonType buttonType, int stepNum, int anchorIndex )
	{
		this.buttonType		=	buttonType;
		this.stepNum		=	stepNum;
		this.anchorIndex	=	anchorIndex;

		UISprite			spriteButton=	transform.FindChild( "Marker01/scale/Button01" ).GetComponent<UISprite>();
		spriteButton.spriteName		=	buttonSpriteName[(int)buttonType];

		UISprite			spriteButtonR=	transform.FindChild( "Marker02/Slider/Thumb/scale/Button02" ).GetComponent<UISprite>();
		spriteButtonR.spriteName	=	buttonSpriteName[(int)buttonType];

		GameObject			objTap		=	transform.FindChild( "Marker01/scale/Button01" ).gameObject;
		// The tap button moves the whole marker, while the release handle on the slider thumb
		// moves only the repeat's end.
		MarkerDragEvent		dragTap		=	objTap.AddComponent<MarkerDragEvent>();
		dragTap.Setup( this, Phrase.CheckButtonType.Tap );
		GameObject			objRelease	=	transform.FindChild( "Marker02/Slider/Thumb/scale/Button02" ).gameObject;
		MarkerDragEvent		dragRelease	=	objRelease.AddComponent<MarkerDragEvent>();
		dragRelease.Setup( this, Phrase.CheckButtonType.RepeatRelease );
	}

	/// <summary>
	/// Turns the marker into a repeat. With isDragEvent false it only shows the slider and sets
	/// isRepeat, leaving the phrase data as it is. With true it also turns the phrase entry into a
	/// repeat that ends at the next step.
	/// </summary>
	public void SetRepeat( bool isDragEvent=false )
	{
		// foreground and thumbTrans are cached here and are then used by SetRepeatFinish and
		// UpdateRepeat, so this must run before either of them.
		if( foreground == null ) {
			foreground	=	transform.FindChild( "Marker02/Slider/Foreground" ).GetComponent<UISprite>();
		}
		if( thumbTrans == null ) {
			thumbTrans	=	transform.FindChild( "Marker02/Slider/Thumb" );
		}
		// Collapse the slider to zero length at the marker's own position before any new end is
		// applied.
		foreground.width			=	0;
		thumbTrans.localPosition	=	Vector3.zero;

		if( isDragEvent == true ) {
			// The one-step repeat needs a next step inside the phrase, a free anchor row there and
			// no button of the same type on it. If any of these fails, the method returns with the
			// slider hidden and isRepeat still false.
			if( (stepNum+1 >= EditerManager.Instance.editPhrase.stepCount)
					|| (EditerManager.Instance.IsVacancyAnchorIndex( stepNum+1, anchorIndex, null ) == false)
					|| (EditerManager.Instance.editPhrase.GetRegisteredStepCount( stepNum+1, buttonType ) > 0) ) {
				return;
			}
			stepNumEnd	=	stepNum + 1;
			// The single entry is removed before the repeat is added, so the step never holds
			// both.
			EditerManager.Instance.editPhrase.RemoveButton( buttonType, stepNum );
			EditerManager.Instance.editPhrase.AddButtonRepeat( buttonType, stepNum, stepNumEnd );
			SetRepeatFinish( stepNumEnd );
		}
		GameObject	obj	=	transform.FindChild( "Marker02" ).gameObject;
		obj.SetActive( true );
		isRepeat	=	true;
	}

	public void RemoveRepeat()
	{
		EditerManager.Instance.editPhrase.RemoveButtonRepeat( buttonType, stepNum );
		EditerManager.Instance.editPhrase.AddButton( buttonType, stepNum );

		GameObject	obj	=	transform.FindChild( "Marker02" ).gameObject;
		obj.SetActive( false );
		isRepeat	=	false;
	}

	public void ChangeButtonType( Phrase.ButtonType buttonTypeNew )
	{
		// Retyping is refused if the new type already sits on any step this marker covers, which
		// keeps one button per type per step.
		if( (EditerManager.Instance.editPhrase.GetRegisteredStepCount( stepNum, buttonTypeNew ) > 0)
				|| ((isRepeat == true) && (EditerManager.Instance.editPhrase.ButtonContains( buttonTypeNew, stepNum, stepNumEnd ) == true)) ) {
			return;
		}
		UISprite		spriteButton=	transform.FindChild( "Marker01/scale/Button01" ).GetComponent<UISprite>();
		spriteButton.spriteName		=	buttonSpriteName[(int)buttonTypeNew];

		UISprite		spriteButtonR=	transform.FindChild( "Marker02/Slider/Thumb/scale/Button02" ).GetComponent<UISprite>();
		spriteButtonR.spriteName	=	buttonSpriteName[(int)buttonTypeNew];

		if( isRepeat == true ) {
			EditerManager.Instance.editPhrase.RemoveButtonRepeat( buttonType, stepNum );
			EditerManager.Instance.editPhrase.AddButtonRepeat( buttonTypeNew, stepNum, stepNumEnd );
		}
		else {
			EditerManager.Instance.editPhrase.RemoveButton( buttonType, stepNum );
			EditerManager.Instance.editPhrase.AddButton( buttonTypeNew, stepNum );
		}
		this.buttonType	=	buttonTypeNew;
	}

	/// <summary>
	/// Sets the end step and stretches the slider to that step's centre. Step width is
	/// endPhraseLine / stepCount, and a centre is width*(n+1) - width/2. With 800 and 8 steps, end
	/// step 4 is at 450, so a marker at 250 gets a width of 200.
	/// </summary>
	public void SetRepeatFinish( int stepNum )
	{
		stepNumEnd						=	stepNum;
		float		endPhraseLine		=	EditerManager.Instance.endPhraseLine;
		int			stepCount			=	EditerManager.Instance.editPhrase.stepCount;
		float		fitPosX				=	(endPhraseLine / stepCount) * (stepNum+1) - (endPhraseLine / stepCount) / 2.0f;
		float		width				=	fitPosX - transform.localPosition.x;

		// Width is measured from the marker's own x because the slider moves with the marker; the
		// int cast drops the fraction.
		foreground.width			=	(int)width;
		thumbTrans.localPosition	=	new Vector3( width, thumbTrans.localPosition.y, thumbTrans.localPosition.z );
	}

	/// <summary>
	/// Follows the drag without snapping or touching the phrase data. UpdateStepNumRepeat(false)
	/// snaps the end and records it on release.
	/// </summary>
	public void UpdateRepeat( float fitPosX )
	{
		float	width						=	fitPosX - transform.localPosition.x;
		foreground.width			=	(int)width;
		thumbTrans.localPosition	=	new Vector3( width, thumbTrans.localPosition.y, thumbTrans.localPosition.z );
	}

	/// <summary>
	/// The range is inclusive at both ends, and the result is false for a single marker.
	/// </summary>
	public bool ButtonRepeatContains( int num )
	{
		if( (isRepeat == true)
				&& (stepNum <= num) && (stepNumEnd >= num) ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the step whose band [i*w, (i+1)*w) holds the x position, where w is endPhraseLine /
	/// stepCount. With 800 and 8 steps, x = 260 gives 2, while a negative x or one at or past
	/// endPhraseLine gives -1.
	/// </summary>
	private int GetStepNumFromPosition( float targetPos, float endPhraseLine, int stepCount )
	{
		float	posX	=	targetPos;

		for( int i = 0; i < stepCount; i++ ) {
			float	posA	=	(endPhraseLine / stepCount) * (i);
			float	posB	=	(endPhraseLine / stepCount) * (i+1);
			if( (posX >= posA) && (posX < posB) ) {
				return	i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Called when a single marker is dropped. The move is accepted only if the target step exists
	/// and differs from the current one, and both the count for ButtonType.Max and the free anchor
	/// index are below buttonSynchroMax. The step must also hold no button or repeat of this type;
	/// otherwise the marker returns to localPosBack.
	/// </summary>
	public void UpdateStepNum()
	{
		Phrase	phezeData		=	EditerManager.Instance.editPhrase;

		float	endPhraseLine	=	EditerManager.Instance.endPhraseLine;
		int		stepCount		=	phezeData.stepCount;

		int		num				=	GetStepNumFromPosition( transform.localPosition.x, endPhraseLine, stepCount );
		int		syncMax			=	EditerManager.Instance.buttonSynchroMax;
		int		syncNum			=	phezeData.GetRegisteredStepCount( num, Phrase.ButtonType.Max );
		int		vacancyNum		=	EditerManager.Instance.GetVacancyAnchorIndex( num, null );
		bool	check			=	false;
		if( (num != -1) && (syncNum < syncMax) && (vacancyNum < syncMax) && (num != stepNum) && (phezeData.ButtonContains( buttonType, num ) == false) && (phezeData.ButtonRepeatContains( buttonType, num ) == null) ) {
			check	=	true;
		}

		if( check == true ) {
			Vector3	self		=	transform.localPosition;
			// Centre of the target step, computed as in SetRepeatFinish.
			float	fitPosX		=	(endPhraseLine / stepCount) * (num+1) - (endPhraseLine / stepCount) / 2.0f;

			transform.localPosition	=	new Vector3( fitPosX, self.y, self.z );
			// The marker is bound to the free anchor row found by the vacancy lookup, and
			// anchorIndex records which row that is.
			Transform	anchor		=	EditerManager.Instance.markerAnchor[vacancyNum];
			Utility.BindTransform( anchor, transform );

			anchorIndex				=	vacancyNum;

			// The phrase entry moves only after every check passes: it is removed at the old step
			// before being added at the new one.
			phezeData.RemoveButton( buttonType, stepNum );
			phezeData.AddButton( buttonType, num );
			stepNum					=	num;
		}
		else {
			transform.localPosition	=	localPosBack;
		}
	}

	/// <summary>
	/// Called when a repeat is released. isPress true means the tap button moved the whole repeat;
	/// false means the thumb moved only its end.
	/// </summary>
	public void UpdateStepNumRepeat( bool isPress )
	{
		Phrase	phezeData		=	EditerManager.Instance.editPhrase;

		float	endPhraseLine	=	EditerManager.Instance.endPhraseLine;
		int		stepCount		=	phezeData.stepCount;

		int		num				=	-1;
		if( isPress == true ) {
			num				=	GetStepNumFromPosition( transform.localPosition.x, endPhraseLine, stepCount );
			// The repeat keeps its length: a repeat from 2 to 4 dropped on step 5 becomes 5 to 7,
			// and that end must still be below stepCount.
			int		stepEnd		=	stepNumEnd + (num - stepNum);
			int		syncMax		=	EditerManager.Instance.buttonSynchroMax;
			// Both ends are looked up with this marker passed in, and the higher of the two free
			// anchor indexes is used so that one row serves both the start and the end.
			int		vacancyNumA	=	EditerManager.Instance.GetVacancyAnchorIndex( num, this );
			int		vacancyNumB	=	EditerManager.Instance.GetVacancyAnchorIndex( stepEnd, this );
			bool	check		=	false;
			if( (num != -1) && (stepEnd < stepCount) && (Mathf.Max( vacancyNumA, vacancyNumB ) < syncMax) && (num != stepNum) && (phezeData.ButtonContains( buttonType, num, stepEnd ) == false) ) {
				check	=	true;
			}

			if( check == true ) {
				Vector3	self		=	transform.localPosition;
				float	fitPosX		=	(endPhraseLine / stepCount) * (num+1) - (endPhraseLine / stepCount) / 2.0f;

				transform.localPosition	=	new Vector3( fitPosX, self.y, self.z );
				Transform	anchor		=	EditerManager.Instance.markerAnchor[Mathf.Max( vacancyNumA, vacancyNumB )];
				Utility.BindTransform( anchor, transform );

				anchorIndex				=	Mathf.Max( vacancyNumA, vacancyNumB );

				phezeData.RemoveButtonRepeat( buttonType, stepNum );
				phezeData.AddButtonRepeat( buttonType, num, stepEnd );
				stepNumEnd	=	stepEnd;
				stepNum		=	num;
			}
			else {
				transform.localPosition	=	localPosBack;
			}
		}
		else {
			// The thumb's x is relative to the marker, so the marker's x is added to get the
			// position on the timeline.
			num				=	GetStepNumFromPosition( thumbTrans.localPosition.x + transform.localPosition.x, endPhraseLine, stepCount );
			bool	check	=	false;
			// A new end must be a different step after the start. There must be no button of this
			// type in the new range, and the marker's anchor row must be free at that step.
			if( (num != -1) && (num != stepNumEnd) && (num > stepNum) && (phezeData.ButtonContains( buttonType, stepNum, num ) == false) && EditerManager.Instance.IsVacancyAnchorIndex( num, anchorIndex, this ) ) {
				check	=	true;
			}

			if( check == true ) {
				Vector3	local		=	thumbTrans.localPosition;
				float	fitPosX		=	(endPhraseLine / stepCount) * (num+1) - (endPhraseLine / stepCount) / 2.0f;
				thumbTrans.localPosition	=	new Vector3( fitPosX - transform.localPosition.x, local.y, local.z );
				foreground.width			=	(int)thumbTrans.localPosition.x;

				phezeData.RemoveButtonRepeat( buttonType, stepNum );
				phezeData.AddButtonRepeat( buttonType, stepNum, num );
				stepNumEnd	=	num;
			}
			else {
				// If the new end is refused, the thumb goes back to where it was pressed.
				thumbTrans.localPosition	=	localPosBack;
				foreground.width			=	(int)thumbTrans.localPosition.x;
			}
			// Runs in both branches and snaps the slider to the stored end, so a refused drag
			// leaves no partial width.
			SetRepeatFinish( stepNumEnd );
		}
	}
}
