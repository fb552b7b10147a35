using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

/// class DrawLine
/// 
/// <summary>
///   When user touches a finger on screen, this script traces
///   a simple line on touches.
///   <para>
///   </para>
/// </summary>
//=============================================================================
public class DrawLine : EngineBehaviour
{
	[Inject]
	public IInputController InputController{get;set;}

	#region SUB_CLASSES
	//--------------------------------------------------------------------------
	/// struct myLine
	/// 
	/// <summary>
	///   Line structure.
	///   </summary>
	//--------------------------------------------------------------------------
	private struct myLine
	{
		public Vector3 StartPoint;
		public Vector3 EndPoint;
	}
	///------------------------------------------------------------------------
	#endregion
	
	#region PUBLIC_ATTRIBUTES
	public Color32 startColor;
	public Color32 endColor;
	#endregion
	
	#region PRIVATE_ATTRIBUTES
	LineRenderer line;
	
	private bool isMousePressed;
	
	private List<Vector3> pointsList;
	
	Vector3 mousePos;
	#endregion
	
	#region METHODS
	//--------------------------------------------------------------------------
	// UNITY EVENTS
	//--------------------------------------------------------------------------
	/// void Start()
	/// 
	/// <summary>
	///   Start is called just before any of the Update methods is called 
	///   the first time.
	/// </summary>
	///
	/// @since 		0.1
	//--------------------------------------------------------------------------
	protected override void Start()
	{
		base.Start();
		
		line = gameObject.AddComponent<LineRenderer>();
		line.material = new Material(Shader.Find("Particles/Additive"));
		line.SetVertexCount(0);
		line.SetWidth(0.25f, 0.25f);
		line.SetColors(endColor, startColor);
		line.useWorldSpace = true;
		line.sortingLayerName = "Blurred";
		
		isMousePressed = false;
		pointsList = new List<Vector3>();
	}
	
	/// void Update()
	/// 
	/// <summary>
	///   Update is called every frame, if the MonoBehaviour is enabled.
	///   </summary>
	///
	/// @since 		0.1
	//--------------------------------------------------------------------------
	void Update()
	{
		if( InputController.IsTouching && !isMousePressed)
		{
			isMousePressed = true;
			line.SetVertexCount(0);
			pointsList.RemoveRange(0, pointsList.Count);
		}
		
		if(!InputController.IsTouching && isMousePressed)
		{
			isMousePressed = false;
			line.SetVertexCount(0);
		}
		
		if(isMousePressed && InputController.DeltaSwipe != Vector2.zero)
		{
			mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			mousePos.z = 0;

			if(!pointsList.Contains(mousePos))
			{
				if (pointsList.Count >= 20)
				{
					pointsList.RemoveAt(0);
				}

				pointsList.Add(mousePos);
				line.SetVertexCount(pointsList.Count);

				for (int i = 0; i < pointsList.Count; i++)
				{
					line.SetPosition(i, pointsList[i]);
				}
			}
			else
			{
				pointsList.RemoveAt(0);
			}
		}
	}
	//--------------------------------------------------------------------------
	#endregion
}
