// Stand-in for NGUI's widgets (UIWidget, UISprite, UILabel, UI2DSprite, UITexture): they hold their values.
using UnityEngine;

/// <summary>
/// Holds values only; NGUI's widgets also draw them.
/// </summary>
public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

[BlankArt]
public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}

[BlankArt]
public class UILabel : UIWidget
{
	public enum Effect { None, Shadow }

	public string text = "";
	public int fontSize = 16;
	public Effect effectStyle;
}

[BlankArt]
public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}
}

[BlankArt]
public class UITexture : UIWidget
{
	public Texture mainTexture;
}
