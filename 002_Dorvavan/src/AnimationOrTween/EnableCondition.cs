/*
 * Lists three enable choices: do nothing, enable then play, or ignore disabled state.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState,
	}
}
