// Stand-in for NGUI's NGUITools.
using UnityEngine;

public static class NGUITools
{
	public static void BringForward(GameObject go) { }
}
