/*
 * Advances the shared DragonBones world clock once per frame.
 */
using DragonBones.Animation;
using UnityEngine;

public class DBClock : MonoBehaviour 
{
	private void Update () 
	{
        // A 0.3 s frame advances the clock only 0.16 s, limiting jumps after stalls.
        WorldClock.Clock.AdvanceTime(Time.deltaTime >= 0.16f ? 0.16f : Time.deltaTime);
	}
}
