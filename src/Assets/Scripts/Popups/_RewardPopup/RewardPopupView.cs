using strange.extensions.mediation.impl;

public class RewardPopupView : EventView
{
	public event EventHandler OnSpinButtonClicked;
	public event EventHandler OnHomeButtonClicked;

	public RewardData RewardData { get; set; }

	public void Initialize()
	{
	}

	public void Clear()
	{
	}
}
