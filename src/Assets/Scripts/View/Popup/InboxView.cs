/*
 * Initialize and Clear are empty, so the view adds nothing beyond its base event view.
 */
using Branono;
using UnityEngine;
using strange.extensions.mediation.impl;

public class InboxView : EventView
{
	public void Initialize()
	{		
	}
		
	public void Clear()
	{
	}
}
