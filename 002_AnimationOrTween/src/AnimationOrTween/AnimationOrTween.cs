using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction to animate the animation in
	/// </summary>
	public enum Direction
	{
		/// <summary>
		/// Values are signed so the direction can be used as a sign; Toggle at 0 flips the current
		/// direction.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What will happen after the tween animation plays
	/// </summary>
	public enum DisableCondition
	{
		/// <summary>
		/// Matches Direction signs: disable after the pass in that direction, 0 never.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Should the tween be forced to either finish playing or be reset when disabled.
	/// </summary>
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// What should happen by default when the object is clicked
	/// </summary>
	public enum Trigger
	{
		/// <summary>
		/// Order sets each member's integer value, so append new triggers at the end to keep
		/// serialized settings.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
