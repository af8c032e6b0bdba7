/*
 * Holds the one-shot reward callback for video ads and drives delayed full-screen ads, a pause
 * inactivity timer and taps on the video icon. handleResult parses the result as an integer and
 * runs, then clears, the callback when it is 1. Update runs every frame. It requests a full ad
 * after 5 real seconds paused without a touch. It hides a ready-reward popup on a new tap outside
 * it. A tap inside the icon area starts a video ad and registers the reward handler that matches
 * Evledex4Unity's curIconName. Each reward handler gives a fixed reward through giveRewardCards
 * and hides the icon.
 */
using System;
using UnityEngine;
using System.Collections;

public class AdVedioCallBack : MonoBehaviour
{
	private Action callback;
	//队列间隔时间
	private float normalDelay = 0.2f;
	private float overDelay=0.2f;

	private bool isPause = false;
	private float timeAtPauseStart = 0;

	private static AdVedioCallBack mInstance;
	public bool isNeedMoneyIcon = false;

    public static AdVedioCallBack Instance
    {
        get
        {
            return mInstance;
        }
    }

    private void Awake()
    {
        Debug.Log("+++AdVedioCallBack Awake: ");
        mInstance = this;
        DontDestroyOnLoad (gameObject);
    }

    public void handleResult(string result)
    {
		Debug.Log ("+++AdVedioCallBack handleResult: "+result);
		if (!string.IsNullOrEmpty(result)) {
			int res = int.Parse (result);
			// Any other value leaves the callback stored for a later result.
			if (res == 1) {
				Debug.Log ("+++AdVedioCallBack");
				if (callback != null) {
					callback ();
					callback = null;
				}
			}
		}
    }
	
	public void SetCallback(Action action) {
		callback = action;
		// Update calls ShowVideoAd before SetCallback. In debug mode ShowVideoAd returns without
		// showing anything, so the reward is granted right here. It is granted immediately and the
		// callback is not cleared.
		if (Evledex4Unity.Instance.isDebug) {
			Debug.Log ("+++ [Debug]VideoAd callback");
			callback();
		}
	}
	//用指定时间做延迟调用
	IEnumerator delayNomal(string index){
		Debug.Log ("+++ Ready To Show Nomal Delay");
		// Waits normalDelay (0.2 s by default) before requesting the ad with the given index.
		yield return new WaitForSeconds (normalDelay);
		Evledex4Unity.Instance.AndroidFullAd (index);
	}
	IEnumerator delayOver()
	{
		Debug.Log ("+++ Ready To Show Over Delay");
		yield return new WaitForSeconds (overDelay);
		Evledex4Unity.Instance.AndroidFullAd ("12");
	}
	
	//用默认队列方式调用
	public void showDelayFull(string index){
		// The coroutine is started by its method name string, so renaming delayNomal breaks this
		// call. The index is passed as its single argument.
		StartCoroutine("delayNomal",index);
	}
	
	//退出游戏调用
	public void showDelayOver(){
		StartCoroutine("delayOver");
	}

	public void stratPauseTimer(){
		Debug.Log("+++ PauseAd Timer Started!");
		// Real time ignores Time.timeScale, so the timer keeps running when gameplay is paused.
		timeAtPauseStart = UnityEngine.Time.realtimeSinceStartup;
		isPause = true;
	}
	public void stopPauseTimer(){
		Debug.Log("+++ PauseAd Timer Stoped!");
		isPause = false;
	}



	void Update(){
		// Example: started at 10.0 with no touches, this fires once after 15.0. Clearing isPause
		// stops it from repeating.
		if(isPause && UnityEngine.Time.realtimeSinceStartup-timeAtPauseStart > 5){
			isPause = false;
			Evledex4Unity.Instance.AndroidFullAd ("11");
		}

		// Any touch while paused restarts the wait, so the ad needs 5 untouched seconds. The
		// expiry check above runs first within a frame.
		if(isPause && Input.touchCount > 0){
			Debug.Log("+++ PauseAd Timer Restarted!");
			timeAtPauseStart = UnityEngine.Time.realtimeSinceStartup;
		}

		// Returns true here only for a new touch that misses the icon. The name check limits the
		// hiding to the ready-reward popup.
		if(Evledex4Unity.Instance.CheckNotInPopupIconArea()&& Evledex4Unity.Instance.curIconName == "readyRewardPopup"){
			Evledex4Unity.Instance.HiddenVideoIcon();
		}

		// Each branch compares against a different icon name. The matching handler is registered
		// after the video request.
		if(Evledex4Unity.Instance.CheckInVideoIconArea())
		{
			if (Evledex4Unity.Instance.curIconName == "freeMoneyIcon"){
				Evledex4Unity.Instance.ShowVideoAd ("18");
				SetCallback(freeMoneyCallback);
			}
			if (Evledex4Unity.Instance.curIconName == "victoryIcon"){
				Evledex4Unity.Instance.ShowVideoAd ("18");
				SetCallback(victoryCallback);
			}
			if (Evledex4Unity.Instance.curIconName == "failIcon"){
				Evledex4Unity.Instance.ShowVideoAd ("18");
				SetCallback(failCallback);
			}
			if (Evledex4Unity.Instance.curIconName == "ticketIcon"){
				Evledex4Unity.Instance.ShowVideoAd ("18");
				SetCallback(ticketEventCallback);
			}
			if (Evledex4Unity.Instance.curIconName == "readyRewardPopup"){
				Evledex4Unity.Instance.ShowVideoAd ("18");
				SetCallback(readyRwardCallback);
			}
		}
	}

	// not use now
	public void extraVideoCallback(){
	}
	
	// get a free money popup reward
	void freeMoneyCallback(){
		isNeedMoneyIcon = true;
		Evledex4Unity.Instance.HiddenVideoIcon();
		// Arguments are money, gold, tickets, ticketsEvent, recovery and slow in that order, so
		// this grants 2500 money.
		Evledex4Unity.Instance.giveRewardCards(
			2500,
			0,
			0,
			0,
			0,
			0);
	}
	// get a victory reward
	void victoryCallback(){
		Evledex4Unity.Instance.giveRewardCards(
			0,
			5,
			0,
			0,
			0,
			0);
		Evledex4Unity.Instance.HiddenVideoIcon();
	}

	// get a fail reward
	void failCallback(){
		Evledex4Unity.Instance.giveRewardCards(
			4000,
			0,
			0,
			0,
			0,
			0);
		Evledex4Unity.Instance.HiddenVideoIcon();
	}

	// get a ticket event reward
	void ticketEventCallback(){
		Evledex4Unity.Instance.giveRewardCards(
			0,
			0,
			0,
			1,
			0,
			0);
		Evledex4Unity.Instance.HiddenVideoIcon();
	}

	// get a ready reward
	void readyRwardCallback(){
		// Grants 2 Recovery Health and 2 Slow motion cards, which giveRewardCards looks up by
		// name.
		Evledex4Unity.Instance.giveRewardCards(
			0,
			0,
			0,
			0,
			2,
			2);
		Evledex4Unity.Instance.HiddenVideoIcon();
	}
}
