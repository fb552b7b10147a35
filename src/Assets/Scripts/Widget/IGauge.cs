/*
 * Contract for a regenerating gauge that can be refilled, drained by percentages, tested against a
 * threshold and disabled for a time.
 */
using UnityEngine;

public interface IGauge
{
	float TicksPerSecond { get; set; }
	bool IsRegenerating { get; set; }
	Vector3 Thumb { get; set; }
	bool IsEnabled { get; }
	float Percentage { get; }

	void Refill();
	void Refill(int value);
	bool IsLowerToXPercent(float percent);
	void Delta(float percentage);
	bool TryConsume(float percentage);
	float ScaledConsume(float minScale, float maxScale);
	void Disable(float duration);
}
