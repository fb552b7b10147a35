using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

public static class Play
{
	public static void Start (bool keepData = false)
	{
		Engine.Reset ();
		Branono.ServiceLocator.Reset ();
		typeof (Branono.Services.CloudFactory).GetField ("service", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue (null, null);
		strange.extensions.context.impl.Context.firstContext = null;
		((System.Collections.IDictionary)typeof (Global).GetField ("data", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue (null)).Clear ();
		FB.PlayerId = null;
		FB.CancelLogin = false;
		if (!keepData)
			Engine.DataPath = Path.Combine (Path.GetTempPath (), "spacedog-tests", Guid.NewGuid ().ToString ("N"));
		Scenes.Register ();
		Engine.LoadFirstScene (Scenes.First);
	}

	public static string Run (string line)
	{
		return Program.Run (line);
	}
}
