/// <summary>
/// Declares a handler that receives a wheel reward's type and value.
/// </summary>
public delegate void WheelActivationEventHandler(RewardType rewardType, int value);
