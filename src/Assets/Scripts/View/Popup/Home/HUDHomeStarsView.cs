/*
 * Writes the star count as text into the child label "Level". Initialize must run before
 * OnStarsChanged. Clear does nothing.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class HUDHomeStarsView : EventView
{
	private const string LABEL_STAR = "Level";
	
	private UILabel starLabel;

	public void Initialize()
	{	
		starLabel = transform.FindChild(LABEL_STAR).GetComponent<UILabel>();
	}
	
	public void OnStarsChanged(int value)
	{
		starLabel.text = value.ToString();
	}
	
	public void Clear()
	{	
	}
}
