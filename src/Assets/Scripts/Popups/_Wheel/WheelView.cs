using strange.extensions.mediation.impl;

public class WheelView : EventView
{
	public event WheelActivationEventHandler OnActivation;

	private float angleTraveled;

	public void Initialize()
	{
	}

	public void Clear()
	{
	}

	public float GetAngleTraveled()
	{
		return angleTraveled;
	}
}
