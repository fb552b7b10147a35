/*
 * Exposes touch, swipe and tap state, a short tap taken once through ConsumeShortTap, current and
 * previous cursor world positions, and Clear and ClearSwipe to reset state.
 */
using UnityEngine;

public interface IInputController
{
	bool IsTouching { get; }
	bool IsSwiping { get; }
	
	bool IsDisabled { get; set; }
	
	bool LongTap { get; }
	bool ShortTap { get; }
	
	Vector2 DeltaSwipe { get; }
	Vector2 FullSwipe { get; }
	
	bool DisableShortTap { get; set; }
	
	Vector2 GetDeltaSwipe(float scaling);
	
	Vector2 GetCurrentCursorWorldPosition();
	Vector2 GetOldCursorWorldPosition();
	
	// trigger
	bool ConsumeShortTap();
	
	// reset params
	void Clear();
	void ClearSwipe();
}
