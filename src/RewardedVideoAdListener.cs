using AppodealAds.Unity.Common;

/// <summary>
/// Rewarded-video listener of the ad plugin; the finish handler, if any, is called when a video has
/// been watched to its end.
/// </summary>
public class RewardedVideoAdListener : IRewardedVideoAdListener
{
	public delegate void FinishHandler();

	private readonly FinishHandler _finishHandler;

	public RewardedVideoAdListener()
	{
	}

	public RewardedVideoAdListener(FinishHandler finishHandler)
	{
		_finishHandler = finishHandler;
	}

	public void onRewardedVideoLoaded(bool precache)
	{
	}

	public void onRewardedVideoFailedToLoad()
	{
	}

	public void onRewardedVideoShown()
	{
	}

	public void onRewardedVideoFinished(double amount, string name)
	{
		if (_finishHandler != null)
		{
			_finishHandler();
		}
	}

	public void onRewardedVideoClosed(bool finished)
	{
	}

	public void onRewardedVideoExpired()
	{
	}
}
