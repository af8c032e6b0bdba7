using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// the jobs of the facade and its callbacks, through Evledex4Unity.Instance and the frame loop as the start drives them
public class JobTests
{
	Evledex4Unity game = Evledex4Unity.Instance;

	/// <summary>
	/// The finally block restores the console even when the action throws, so later output is not
	/// captured.
	/// </summary>
	static string Output (Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	static string[] RewardCards ()
	{
		// Find returns the most recently created reward canvas; its own Transform comes first and
		// Skip(1) drops it, and deactivated cards are left out.
		return GameObject.Find ("CanvasUIRecompensa(Clone)").GetComponentsInChildren<Transform> ().Skip (1).Select (t => t.name).ToArray ();
	}

	[Fact]
	public void StartRegistersBothCallbacksWithTheSdks ()
	{
		Assert.Equal ("AdVedioCallBack", com.sdkUnity.UnityApiAddition.handleName);
		Assert.Equal ("PayCallback", pay.unity.UnityPayAddition.handleName);
		Assert.Same (AdVedioCallBack.Instance, GameObject.Find ("AdVedioCallBack").GetComponent<AdVedioCallBack> ());
		Assert.Same (AdPayCallback.Instance, GameObject.Find ("PayCallback").GetComponent<AdPayCallback> ());
	}

	/// <summary>
	/// ShowFullScreenAd("3") shows nothing within 0.15 s but has shown by 0.25 s; the prefs reset
	/// in finally keeps later tests out of ad-free mode.
	/// </summary>
	[Fact]
	public void FullScreenAdsWaitTheirDelayAndStopWhenAdFree ()
	{
		Assert.Contains ("[ad SDK] full ad, type 2", Output (() => game.AndroidFullAd ("2")));
		Assert.DoesNotContain ("full ad", Output (() => { game.ShowFullScreenAd ("3"); Engine.Wait (0.15f); }));
		Assert.Contains ("[ad SDK] full ad, type 3", Output (() => Engine.Wait (0.1f)));
		Assert.Contains ("[ad SDK] full ad, type 12", Output (() => { AdVedioCallBack.Instance.showDelayOver (); Engine.Wait (0.25f); }));
		game.SetAdFree ();
		try {
			Assert.DoesNotContain ("[ad SDK]", Output (() => { game.AndroidFullAd ("2"); game.ShowFullScreenAd ("3"); Engine.Wait (0.25f); }));
		} finally {
			PlayerPrefs.SetInt ("IS_ADS_FREE", 0);
		}
	}

	/// <summary>
	/// The touch at 4 s restarts the timer: no ad by 8.5 s (4.5 s after the touch), but one by 9.5
	/// s, just past 5 s idle. After stopPauseTimer, 6 idle seconds bring none.
	/// </summary>
	[Fact]
	public void PauseAdAfterFiveSecondsWithoutATouch ()
	{
		AdVedioCallBack.Instance.stratPauseTimer ();
		Engine.Wait (4);
		Engine.Touch (500, 500);
		Assert.DoesNotContain ("full ad", Output (() => Engine.Wait (4.5f)));
		Assert.Contains ("[ad SDK] full ad, type 11", Output (() => Engine.Wait (1)));
		AdVedioCallBack.Instance.stratPauseTimer ();
		AdVedioCallBack.Instance.stopPauseTimer ();
		Assert.DoesNotContain ("full ad", Output (() => Engine.Wait (6)));
	}

	/// <summary>
	/// The stub's "1" answer to ShowVideoAd is only delivered on the next frame, so a callback set
	/// after the call still runs. The second "1" finds no callback to run, and "0" leaves the new
	/// one unrun, so calls stays 1.
	/// </summary>
	[Fact]
	public void RewardedVideoRunsTheActionOnceOnAnswerOne ()
	{
		int calls = 0;
		game.ShowVideoAd ("7");
		AdVedioCallBack.Instance.SetCallback (() => calls++);
		Engine.Frame ();
		Assert.Equal (1, calls);
		com.unity3d.player.UnityPlayer.UnitySendMessage ("AdVedioCallBack", "handleResult", "1");
		Engine.Frame ();
		AdVedioCallBack.Instance.SetCallback (() => calls++);
		com.unity3d.player.UnityPlayer.UnitySendMessage ("AdVedioCallBack", "handleResult", "0");
		Engine.Frame ();
		Assert.Equal (1, calls);
	}

	/// <summary>
	/// A touch at (300, 80) lies outside the icon and changes nothing; one at (100, 80) starts
	/// video 18, whose "1" answer gives the 2500 money card and clears the icon.
	/// </summary>
	[Fact]
	public void FreeMoneyIconTouchedInsideGivesItsReward ()
	{
		game.showFreeMoneyIcon ();
		Engine.Touch (300, 80);
		Engine.Frame ();
		Assert.Equal ("freeMoneyIcon", game.curIconName);
		Engine.Touch (100, 80);
		Assert.Contains ("[ad SDK] video, type 18", Output (() => Engine.Wait (0.1f)));
		Assert.Equal (new[] { "money 2500" }, RewardCards ());
		Assert.Equal ("", game.curIconName);
	}

	/// <summary>
	/// Time is shared across tests, so the wait is computed from the current clock to reach 181 s.
	/// The touch at (10, 10) hides the popup without a video, and an immediate second call shows
	/// nothing.
	/// </summary>
	[Fact]
	public void ReadyPopupWaitsItsTimeAndHidesOnATouchOutside ()
	{
		game.show3MinRewardPopup ();
		Assert.Equal ("", game.curIconName);
		Engine.Wait (181 - Time.realtimeSinceStartup);
		game.show3MinRewardPopup ();
		Assert.Equal ("readyRewardPopup", game.curIconName);
		Engine.Touch (10, 10);
		Assert.DoesNotContain ("video", Output (() => Engine.Wait (0.1f)));
		Assert.Equal ("", game.curIconName);
		game.show3MinRewardPopup ();
		Assert.Equal ("", game.curIconName);
	}

	/// <summary>
	/// With ADS_COUNT_gift at 1 the icon shown is gift1. The last HiddenVideoIcon clears the stub's
	/// static icon so no later test's touch lands on it.
	/// </summary>
	[Fact]
	public void GiftIconFollowsItsCountAndStoreRestoresTheIcon ()
	{
		PlayerPrefs.SetInt ("ADS_COUNT_gift", 1);
		Assert.Contains ("[ad SDK] icon gift1 ", Output (() => game.showGiftVideoIcon ("gift", new[] { "gift0", "gift1" }, false, 0, 0, 10, 10, true)));
		Assert.Equal ("gift", game.curIconName);
		game.showGiftVideoIcon ("gift", new[] { "gift0", "gift1" }, true, 0, 0, 10, 10, true);
		Assert.Equal ("", game.curIconName);
		game.showFailRewardIcon ();
		game.setBeforeOpenIcon ();
		game.HiddenVideoIcon ();
		game.showIconAfterCloseStore ();
		Assert.Equal ("failIcon", game.curIconName);
		game.HiddenVideoIcon ();
	}

	/// <summary>
	/// Zero amounts leave no card, and cards follow the amounts; an unknown card name gives null.
	/// </summary>
	[Fact]
	public void RewardCanvasHoldsTheAmountsThenTheCards ()
	{
		game.giveRewardCards (0, 5, 0, 1, 2, 2);
		Assert.Equal (new[] { "gold 5", "ticketsEvent 1", "Recovery Health 2", "Slow motion 2" }, RewardCards ());
		Assert.Null (game.getCardRewardByName ("No such card"));
	}

	/// <summary>
	/// The billing stub answers unpaid unless answerPaid is set, and the finally block resets it
	/// for later tests.
	/// </summary>
	[Fact]
	public void PurchaseGivesPayStrOnlyWhenPaid ()
	{
		string given = null;
		game.Pay (3, "coins");
		AdPayCallback.Instance.SetCallback (s => given = s);
		Engine.Frame ();
		Assert.Null (given);
		pay.unity.UnityPayAddition.answerPaid = true;
		try {
			game.Pay (4, "gems");
			Engine.Frame ();
		} finally {
			pay.unity.UnityPayAddition.answerPaid = false;
		}
		Assert.Equal ("gems", given);
	}

	[Fact]
	public void VideoRewardDialogShowsTheGold ()
	{
		Assert.Contains ("[ad SDK] alert: Congratulations! Get a double rewards, Gold: 300", Output (() => game.ShowVideoRewardDlg (300)));
	}

	/// <summary>
	/// The second OnNoButton finds both actions already cleared.
	/// </summary>
	[Fact]
	public void NoButtonRunsOnlyNoActOnce ()
	{
		int yes = 0, no = 0;
		game.showYesNoDialog ("Quit", "Sure?", "Yes", "No", () => yes++, () => no++);
		AppExitManager.Instance.ModalDialog.OnNoButton ();
		AppExitManager.Instance.ModalDialog.OnNoButton ();
		Assert.Equal (0, yes);
		Assert.Equal (1, no);
	}

	/// <summary>
	/// The deactivated "gold 5" card drops out because GetComponentsInChildren skips inactive
	/// objects.
	/// </summary>
	[Fact]
	public void HideChildeByNameDeactivatesOnlyTheNamedCard ()
	{
		game.giveRewardCards (4000, 5, 0, 0, 0, 0);
		game.HideChildeByName (GameObject.Find ("CanvasUIRecompensa(Clone)"), new[] { "gold 5" });
		Assert.Equal (new[] { "money 4000" }, RewardCards ());
	}
}
