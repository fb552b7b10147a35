/*
 * Shows the like-or-rate popup only when neither popup is disabled and the counter has reached the
 * like or the rating interval; showing it resets the counter.
 */
using UnityEngine;

public class DisplayLikeOrRatePopupCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IPlayerData PlayerData { get; set; }

	[Inject]
	public IMediaModel Media { get; set; }

	public override void Execute()
	{
		if (PlayerData.DisableLikePafPopup || PlayerData.DisableRateItPafPopup)
		{
			return;
		}

		// Example: count 5, like interval 5, rating interval 8, so canLike is true, the popup
		// shows and the count becomes 0.
		bool canLike = Media.CanDisplayLike() && PlayerData.LikeOrRatePopupCount >= Media.LikeGameInterval;
		bool canRate = Media.CanDisplayRating() && PlayerData.LikeOrRatePopupCount >= Media.RatingGameInterval;

		if (canLike || canRate)
		{
			PlayerData.LikeOrRatePopupCount = 0;
			dispatcher.Dispatch(PopupEvents.DisplayLikeOrRatePopup);
		}
	}
}
