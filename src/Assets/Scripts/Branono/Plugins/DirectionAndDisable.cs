using System;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction hints towards a direction to play, or determines the final state.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Action to take when the animation is finished.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
