/*
 * Starts or stops rain, and sets the sky and background colors.
 */
using UnityEngine;

public interface ISkyController
{
	void RainStart();
	void RainStop();
	void SetColors( Color32 sky, Color32 bckgrnd );
}
