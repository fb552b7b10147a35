/// <summary>
/// Lists reward kinds; NONE is zero, so it is the default value.
/// </summary>
public enum RewardType
{
	NONE,
	SOFTCREDIT,
	HARDCREDIT,
	LIFE,
	ITEM
}
