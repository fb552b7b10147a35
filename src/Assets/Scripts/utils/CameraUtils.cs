/*
 * Gives the world-space rectangle a camera sees by converting the screen's bottom-left and
 * top-right corners to world points.
 */
using UnityEngine;

public static class CameraUtils
{
	public static Rect GetCameraRect(Camera camera)
	{
		Vector3 min = camera.ScreenToWorldPoint(Vector3.zero);
		Vector3 max = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
	}
}
