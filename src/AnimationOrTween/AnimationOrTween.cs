using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Animation direction.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The values -1, 0 and 1 let a direction act as a sign. Unity saves enums as their
		/// numbers, so changing them alters existing serialized components.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Events that can trigger Tween animations.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Play only when the button is clicked.
		/// </summary>

		OnClick,

		/// <summary>
		/// Play only when the mouse hovers over a collider.
		/// </summary>

		OnHover,

		/// <summary>
		/// Play only when the mouse clicks on a collider.
		/// </summary>

		OnPress,

		/// <summary>
		/// Play when the mouse hovers over or stops hovering over a collider.
		/// </summary>

		OnHoverTrue,

		/// <summary>
		/// Play when the mouse stops hovering over a collider.
		/// </summary>

		OnHoverFalse,

		/// <summary>
		/// Play when the mouse clicks or releases on a collider.
		/// </summary>

		OnPressTrue,

		/// <summary>
		/// Play when the mouse releases the click.
		/// </summary>

		OnPressFalse,

		/// <summary>
		/// Play when the object is enabled.
		/// </summary>

		OnActivate,

		/// <summary>
		/// Play when the object is enabled.
		/// </summary>

		OnActivateTrue,

		/// <summary>
		/// Play when the object is disabled.
		/// </summary>

		OnActivateFalse,

		/// <summary>
		/// Play only when the button is double-clicked.
		/// </summary>

		OnDoubleClick,

		/// <summary>
		/// Play when the mouse is clicked while hovering over the collider.
		/// </summary>

		OnSelect,

		/// <summary>
		/// Play only while the mouse remains selected.
		/// </summary>

		OnSelectTrue,

		/// <summary>
		/// Play when the mouse is clicked on an object or anything is clicked on something else.
		/// </summary>

		OnSelectFalse,
	}

	/// <summary>
	/// What to do after the animation finishes playing.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// These reuse the Direction numbers, so a DisableCondition can be compared directly with
		/// the direction that just finished.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// What to do if the UIScriptAnimation gets disabled while it's playing, then gets enabled again.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// These are stored by number in serialized components, so the values must stay fixed.
		/// Reordering them changes saved settings.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
