/*
 * Previews a tint by writing a given color straight onto this object's sprite renderer.
 */
using UnityEngine;

public class TintController : MonoBehaviour
{

	const string file = "Tints.csv";
	public static TintList tintList;
	TimeTint tint;
	public int index;



	public void Preview (Color color)
	{
		(this.renderer as SpriteRenderer).color = color;
	}
}
