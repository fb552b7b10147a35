/// <summary>
/// Nightmare info popup that behaves exactly like the challenge info popup it inherits.
/// </summary>
public class NewNightmareInfoPopupView : NewChallengeInfoPopupView
{
}
