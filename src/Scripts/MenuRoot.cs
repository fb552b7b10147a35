/*
 * Unity view that creates a MenuContext for itself in Awake.
 */
using UnityEngine;
using strange.extensions.context.impl;

public class MenuRoot : ContextView
{
	void Awake ()
	{
		context = new MenuContext (this);
	}
}
