/*
 * Describes nightmare settings filled from JSON: whether they are filled and enabled, player
 * lives, duration and reset hour. It also gives the time until the next reset after a given last
 * reset.
 */
using System;

public interface INightmareData
{
	bool IsFilled { get; }
	bool IsEnabled { get; }

	int PlayerLives { get; }
	int Duration { get; }
	int ResetHour { get; }

	void Fill( Boomlagoon.JSON.JSONArray json );

	void SaveDatas( Boomlagoon.JSON.JSONArray json );

	int GetTimeUntilNextReset( DateTime lastReset );
}
