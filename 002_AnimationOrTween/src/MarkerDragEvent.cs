/*
 * Routes NGUI drag and press events from one of a marker's two buttons to its MarkerCtrl, and acts
 * only in the editor's Edit mode. A press with a held key changes the marker's state and sets
 * isChangeState, so the following drag and release are ignored. A plain press saves the position
 * and dragging moves the marker or its repeat end. Release then hands the drop to MarkerCtrl,
 * which snaps it or restores the saved position.
 */
using UnityEngine;

public class MarkerDragEvent : MonoBehaviour
{
	private	MarkerCtrl					markerCtrl	=	new MarkerCtrl();
	private	NGUIUtilScalableUIRoot		uiRootScalable;
	private	Phrase.CheckButtonType		type;
	private	bool						isChangeState;

	public void Setup( MarkerCtrl markerCtrl, Phrase.CheckButtonType type )
	{
		this.markerCtrl	=	markerCtrl;
		this.type		=	type;
	}

	public void OnDrag( Vector2 delta )
	{
		if( EditerManager.Instance.editType != EditerManager.EditType.Edit ) {
			return;
		}
		if( isChangeState == true ) {
			return;
		}

		if( uiRootScalable == null ) {
			uiRootScalable	=	GameObject.Find( "UI Root" ).GetComponent<NGUIUtilScalableUIRoot>();
		}
		// Converts screen pixels to UI units: a manualWidth of 1280 on a 640-pixel-wide screen
		// gives 2, so a 10-pixel drag moves 20 units.
		float		rate		=	(float)uiRootScalable.manualWidth / Screen.width;

		if( type == Phrase.CheckButtonType.Tap ) {
			Transform	self	=	markerCtrl.transform;
			float		fitPosX	=	self.localPosition.x + (delta.x*rate);

			self.localPosition	=	new Vector3( fitPosX, self.localPosition.y, self.localPosition.z );
		}
		else if( type == Phrase.CheckButtonType.RepeatRelease ) {
			float		thumbPosX	=	markerCtrl.thumbTrans.localPosition.x + markerCtrl.transform.localPosition.x;
			float		fitPosX		=	thumbPosX + (delta.x*rate);
			markerCtrl.UpdateRepeat( fitPosX );
		}
	}

	public void OnPress( bool press )
	{
		if( EditerManager.Instance.editType != EditerManager.EditType.Edit ) {
			return;
		}

		if( press == true ) {
			// Left Alt on the tap button deletes the whole marker; on the release handle it turns
			// the repeat back into a single button.
			if( Input.GetKey( KeyCode.LeftAlt ) ) {
				if( type == Phrase.CheckButtonType.Tap ) {
					EditerManager.Instance.DeleteMarkerCtrl( markerCtrl );
				}
				else if( type == Phrase.CheckButtonType.RepeatRelease ) {
					markerCtrl.RemoveRepeat();
				}
			}
			else if( Input.GetKey( KeyCode.LeftControl ) ) {
				if( markerCtrl.isRepeat == false ) {
					markerCtrl.SetRepeat( true );
				}
				// Set whether or not the marker was already a repeat, so the press is consumed
				// either way.
				isChangeState	=	true;
			}
			else if( Input.GetKey( KeyCode.Keypad7 ) ) {
				markerCtrl.ChangeButtonType( Phrase.ButtonType.Button1 );
				isChangeState	=	true;
			}
			else if( Input.GetKey( KeyCode.Keypad4 ) ) {
				markerCtrl.ChangeButtonType( Phrase.ButtonType.Button2 );
				isChangeState	=	true;
			}
			else if( Input.GetKey( KeyCode.Keypad5 ) ) {
				markerCtrl.ChangeButtonType( Phrase.ButtonType.Button3 );
				isChangeState	=	true;
			}
			else if( Input.GetKey( KeyCode.Keypad6 ) ) {
				markerCtrl.ChangeButtonType( Phrase.ButtonType.Button4 );
				isChangeState	=	true;
			}
			else if( Input.GetKey( KeyCode.Keypad9 ) ) {
				markerCtrl.ChangeButtonType( Phrase.ButtonType.Button5 );
				isChangeState	=	true;
			}
			else {
				if( type == Phrase.CheckButtonType.Tap ) {
					markerCtrl.localPosBack	=	markerCtrl.transform.localPosition;
				}
				else if( type == Phrase.CheckButtonType.RepeatRelease ) {
					markerCtrl.localPosBack	=	markerCtrl.thumbTrans.localPosition;
				}
			}
		}
		else if( press == false ) {
			// A release after a state change only clears the flag. Otherwise the button kind and
			// isRepeat choose which MarkerCtrl update runs.
			if( isChangeState == false ) {
				if( (type == Phrase.CheckButtonType.Tap) && (markerCtrl.isRepeat == false) ) {
					markerCtrl.UpdateStepNum();
				}
				else if( (type == Phrase.CheckButtonType.Tap) && (markerCtrl.isRepeat == true) ) {
					markerCtrl.UpdateStepNumRepeat( true );
				}
				else if( type == Phrase.CheckButtonType.RepeatRelease ) {
					markerCtrl.UpdateStepNumRepeat( false );
				}
			}
			else {
				isChangeState	=	false;
			}
		}
	}
}
