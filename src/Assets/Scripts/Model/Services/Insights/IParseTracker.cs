/// <summary>
/// Declares analytics tracking: channel and locale, one call for each tracked action such as
/// connection, FTU, gates, item purchase, payment, rating, level reach, shares and stars, and Save.
/// </summary>
public interface IParseTracker
{
	// tracking methods
	void TrackChannel( string utm );
	void Save();
	
	// tracking ECOMM
	void TrackConnection();
	void TrackFacebookConnection( string userID );
	void TrackFTU();
	void TrackGateRequest();
	void TrackGateUnlock();
	void TrackItemPurchase( int itemId );
	void TrackNotification();
	void TrackPayment();
	void TrackRate();
	void TrackReachLevel( int levelId );
	void TrackShareWin();
	void TrackShareReward();
	void TrackStars( int starCount );
	
	void TrackLocale( string locale );
}
