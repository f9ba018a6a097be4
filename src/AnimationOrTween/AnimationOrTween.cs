using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Play the tween forward or reverse.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The signs match the play direction, so a value can be multiplied into the tween step.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Condition for enabling or disabling an object when playing a tween.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Compared against the play direction, so -1 disables after a reverse play and 1 after a
		/// forward play.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// When disabled, should the tween be enabled?
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// What to do when the tween is triggered.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Values are assigned explicitly so that triggers already saved in scenes keep their
		/// meaning.
		/// </summary>
		OnClick = 0,
		OnHover = 1,
		OnPress = 2,
		OnHoverTrue = 3,
		OnHoverFalse = 4,
		OnPressTrue = 5,
		OnPressFalse = 6,
		OnActivate = 7,
		OnActivateTrue = 8,
		OnActivateFalse = 9,
		OnDoubleClick = 10,
		OnSelect = 11,
		OnSelectTrue = 12,
		OnSelectFalse = 13,
	}
}
