/*
 * Builds the MainContext in Awake and keeps its object across scene loads.
 */
using UnityEngine;
using strange.extensions.context.impl;

public class MainRoot : ContextView
{
	void Awake ()
	{
		DontDestroyOnLoad (gameObject);
		context = new MainContext (this);
	}
}
