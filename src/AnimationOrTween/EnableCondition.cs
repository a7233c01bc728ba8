/*
 * Two choices, DoNothing as 0 and EnableThenPlay as 1.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay
	}
}
