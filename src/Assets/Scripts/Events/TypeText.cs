/// <summary>
/// Lists text kinds; NormalText is zero, so it is the default value.
/// </summary>
public enum TypeText
{
	NormalText,
	AlertText,
	RewardText,
	NoneText,
	IndicatorText
}
