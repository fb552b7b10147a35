using Boomlagoon.JSON;

public interface IMediaModel
{
	int InterstitialDisplayLevel { get; }
	int BannerDisplayLevel { get; }
	int VideoDisplayLevel { get; }
	int NPULevel { get; }
	
	int GamesCountForInterstitialDisplay { get; }
	int GamesCountForInterstitialDisplayNPU { get; }
	
	// max videos watched per day
	int MaxVideosWatchedPerDay { get; }
	int MaxVideosWatchedPerDayNPU { get; }
	
	// rating params
	int RatingGameLevel { get; }
	int RatingGameInterval { get; }
	
	// push fb params
	int PushFbLevel { get; }
	int PushFbInterval { get; }
	
	// like params
	int LikeGameLevel { get; }
	int LikeGameInterval { get; }
	
	// fb max videos per day
	int FacebookMaxVideosPerDay { get; }
	
	// video rewards
	int SoftCreditPerVideo { get; }
	int HardCreditPerVideo { get; }
	
	// 1ere connexion FB
	int RewardFirstConnexionFB { get; }


	void Fill( JSONArray json );
	void SaveDatas( JSONArray json );

	// methods
	bool CanDisplayInterstitial( bool isPayingUser, bool isFtuDone );
	bool CanDisplayBanner(  bool isPayingUser, bool isFtuDone );
	bool CanDisplayVideo( bool isPayingUser );
	bool CanDisplayRating();
	bool CanDisplayLike();
	bool CanDisplayPushFb();
	void DidPlayLevel( int level );
	void InterstitialDidDisplay();
	void VideoDidDisplay();
}
