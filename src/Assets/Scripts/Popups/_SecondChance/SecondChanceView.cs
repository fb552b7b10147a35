using strange.extensions.mediation.impl;

public class SecondChanceView : EventView
{
	public void Initialize()
	{
	}

	public void Clear()
	{
	}

	public void Close()
	{
	}
}
