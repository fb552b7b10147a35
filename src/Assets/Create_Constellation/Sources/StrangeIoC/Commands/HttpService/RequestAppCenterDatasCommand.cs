/*
 * Base for commands that fetch one app-center data set. A service component named after the
 * concrete class GETs Path. A success passes the reply text to Refresh; errors are only logged.
 */
using UnityEngine;

public abstract class RequestAppCenterDatasCommand : strange.extensions.command.impl.EventCommand
{
	protected abstract string Path { get; }

	protected abstract void Refresh (string datas);

	public override void Execute ()
	{
		Branono.HttpServiceComponent http = Branono.HttpServiceComponent.Create (GetType ().Name, OnSuccessH, OnErrorH);
		Branono.ServiceLocator.Instance.AppCenter.Get (http, Path);
	}

	private void OnSuccessH (object result)
	{
		Refresh (result as string);
	}

	private void OnErrorH (string error)
	{
		Debug.Log (GetType ().Name + ": " + error);
	}
}
