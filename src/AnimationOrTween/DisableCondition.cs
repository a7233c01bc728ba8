/*
 * Values follow Direction's signs: -1 reverse, 0 never disable, 1 forward.
 */
namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable,
		DisableAfterForward
	}
}
