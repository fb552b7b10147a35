// Stand-in for NGUI's containers and controls (UIPanel, UIScrollView, UIGrid, UISlider, UIButton).
using UnityEngine;

[BlankArt]
public class UIPanel : MonoBehaviour
{
	public Vector2 clipOffset;
}

[BlankArt]
public class UIScrollView : MonoBehaviour
{
	public void UpdatePosition() { }

	public void UpdateScrollbars() { }
}

[BlankArt]
public class UIGrid : MonoBehaviour
{
	public void AddChild(Transform trans)
	{
		trans.parent = transform;
	}

	/// <summary>
	/// Only compares parents here; NGUI's UIGrid also removes and repositions the child.
	/// </summary>
	public bool RemoveChild(Transform trans)
	{
		return trans.parent == transform;
	}
}

[BlankArt]
public class UISlider : MonoBehaviour
{
	public float value;
}

[BlankArt]
public class UIButton : MonoBehaviour
{
}
