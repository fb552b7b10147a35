using strange.extensions.mediation.impl;

public class VideoRevivalMiniPopupView : EventView
{
	public const string WatchMovie = "WatchMovie";
	public const string Close = "Close";

	public void Init()
	{
	}

	public void OnWatchMovieClick()
	{
		dispatcher.Dispatch(WatchMovie);
	}

	public void OnCloseClick()
	{
		dispatcher.Dispatch(Close);
	}
}
