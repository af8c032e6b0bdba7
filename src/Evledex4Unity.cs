/*
 * Lazily created singleton that bridges the game to Java classes through AndroidJavaClass static
 * calls for ads, payments, dialogs and a video icon. The first Instance access runs Init. Init
 * loads the classes, takes the current activity and initializes both Java sides. It then creates
 * two GameObjects carrying AdVedioCallBack and AdPayCallback and registers their names through
 * setHandleName. ShowVideoIcon sets the video-icon state (isShowVideoIcon, curIconName) and
 * HiddenVideoIcon clears it; AdVedioCallBack reads it every frame to route taps. Ad-free state
 * lives in the PlayerPrefs key IS_ADS_FREE, and rewards come from instantiating a reward canvas
 * prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Evledex4Unity
{

	private static Evledex4Unity mInstance;
	//for android
	private readonly string AndroidAdClassName = "com.sdkUnity.UnityApiAddition";
	private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
	private readonly string AndroidPayClassName = "pay.unity.UnityPayAddition";
	private AndroidJavaClass mAndroidAdClass;
	private AndroidJavaClass mAndroidPayClass;
	private AndroidJavaObject mActivity;
	private AndroidJavaObject mWindow;
	
	/// <summary>
	/// When true, video ads are skipped and the callback classes fire their handlers immediately.
	/// </summary>
	internal bool isDebug = false;
	internal string debugPayStr = "";

	private bool isShowVideoIcon = false;

	/// <summary>
	/// Set by ShowVideoIcon and showGiftVideoIcon, and emptied by HiddenVideoIcon.
	/// </summary>
	public string curIconName = "";
	private string[] iconNamesSpecial = new string[]{
		"freeDeadShotIcon10",
		"freeDeadShotIcon9",
		"freeDeadShotIcon8",
		"freeDeadShotIcon7",
		"freeDeadShotIcon6",
		"freeDeadShotIcon5",
		"freeDeadShotIcon4",
		"freeDeadShotIcon3",
		"freeDeadShotIcon2",
		"freeDeadShotIcon1"
	};

	public string BeforeOpenStoreIcon = "";

	/// <summary>
	/// Starting at -120 means the 120-second gap in show3MinRewardPopup is already met at launch,
	/// so only the 180-second rule governs the first show.
	/// </summary>
	private float lastTimeReadyIconShow = -120f;

	public static Evledex4Unity Instance {
		get {
			if (mInstance == null) {
				// mInstance is assigned before Init, so any Instance access made during Init
				// reuses this object.
				mInstance = new Evledex4Unity ();
				mInstance.Init ();
			}
			return mInstance;		
		}
	}
	
	private void Init ()
	{
		//for android
		if (null == mAndroidAdClass) {
			mAndroidAdClass = new AndroidJavaClass (AndroidAdClassName);
		}
		if (null == mAndroidPayClass) {
			mAndroidPayClass = new AndroidJavaClass (AndroidPayClassName);
		}
		if (null == mActivity) {
			// The helper class is disposed after reading the static currentActivity field.
			using (AndroidJavaClass jc = new AndroidJavaClass (UnityPlayerName)) {
				mActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			}
		}
		if (mAndroidAdClass != null && mActivity != null) {	
			mAndroidAdClass.CallStatic ("init", mActivity);
		}
		
		if (mAndroidPayClass != null && mActivity != null) {
			mAndroidPayClass.CallStatic ("onCreate", mActivity);
		}
		
		if (mWindow == null && mActivity != null) {
			mWindow = mActivity.Call<AndroidJavaObject> ("getWindow");
		}
		GameObject mAdGO = new GameObject ();
		mAdGO.name="AdVedioCallBack";
		// The names are registered before the components are added. Adding a component runs its
		// Awake, which sets the static instance and calls DontDestroyOnLoad.
		SetHandleName (mAdGO.name);
		mAdGO.AddComponent<AdVedioCallBack>();
		GameObject mPayGO = new GameObject ();
		mPayGO.name="PayCallback";
		if (mAndroidPayClass != null) {
			mAndroidPayClass.CallStatic ("setHandleName",mPayGO.name);
		}
		mPayGO.AddComponent<AdPayCallback>();
	}
	
	private void SetHandleName(string name) {
		mAndroidAdClass.CallStatic ("setHandleName", mActivity, name);
	}
	
	public void ShowBanner (string position)
	{
	}
	
	public void CloseBanner ()
	{
		Debug.Log ("+++ Close banner For init");
	}
	
	//should only open on android platform
	public void FbShare ()
	{	
		Debug.Log ("+++ Share To Fb");
			mAndroidAdClass.CallStatic ("shareFb", mActivity);	
	}
	
	public void SetAdFree()
	{
		Debug.Log ("+++ Ads is free now");
		PlayerPrefs.SetInt ("IS_ADS_FREE",1);	
	}

	public void AndroidFullAd(string type){
		// The flag is read on every call, so once SetAdFree writes 1, all later full ads are
		// skipped. Video ads do not check it.
		if(PlayerPrefs.GetInt("IS_ADS_FREE",0)==1)
			{
			Debug.Log ("+++ FullAd: "+type+" is Free");
		}else{
			Debug.Log ("+++ ShowFullScreenAd: "+type);
			mAndroidAdClass.CallStatic ("showFullAd", mActivity, type);	
		}
		
	}
	
	public void ShowFullScreenAd (string type)
	{
		// Routed through the AdVedioCallBack coroutine so the ad is requested after its delay.
		// This depends on the component created in Init.
		AdVedioCallBack.Instance.showDelayFull (type);
	}
		
	
	public void ShowVideoAd (string type)
	{
		if (isDebug) {
			Debug.Log ("+++ [Debug]ShowVideoAd");
			return;
		}
		Debug.Log ("+++ ShowVideoAd: "+type);
		mAndroidAdClass.CallStatic ("showVideo", mActivity, type);
	}
	public void ExitGame ()
	{
		if (mAndroidAdClass != null) {
			Debug.Log ("+++ ExitGame: ");
			mAndroidAdClass.CallStatic ("showExitDialog", mActivity,"Are you sure exit game?");
		}
	}
	
	
	public void Pay (int payid)
	{
		if (mAndroidPayClass != null) {
			Debug.Log ("+++ pay id: "+payid);
			mAndroidPayClass.CallStatic ("doCharge", payid);
		}
	}

	public void Pay (int payid,string payStr)
	{
		if (mAndroidPayClass != null) {
			Debug.Log ("+++ pay id: "+payid);
			// Stored so that AdPayCallback.SetCallback can echo it in debug mode.
			debugPayStr = payStr;
			mAndroidPayClass.CallStatic ("doCharge", payid,payStr);
		}
	}
	
	public void ShowToast(string s)
	{
		Debug.Log("+++Show Tosat："+s);
		mAndroidAdClass.CallStatic ("toast", s);
	}
	
	public long getFakeServerTime()
	{
		// Counts whole seconds from the local clock, so the time-zone offset is included. Integer
		// division truncates, so 25,000,000 ticks gives 2.
		DateTime beginTime = new DateTime(1970, 1, 1); //用于计算得时间起点
        TimeSpan timeSpan = DateTime.Now - beginTime; //DateTime.Now得到执行这段代码时的当前时间，与起点比较
        long curTimeSecond = timeSpan.Ticks/TimeSpan.TicksPerSecond;  //Ticks时间的最小单位，一个10000000代表一秒（s）
		return curTimeSecond	;
	}
	
	public void Toast(string msg)
	{
		Debug.Log ("+++ Show Toast:" + msg);
		mAndroidAdClass.CallStatic ("showAlertDialog", msg);
	}
	
	public void ShowVideoRewardDlg(int gold)
	{
		// For example, gold 100 shows "...Gold: 100" through Toast, which opens an alert dialog.
		string toastString = string.Format ("Congratulations! Get a double rewards, Gold: {0}", gold);		
		Toast(toastString);
	}

	public void ShowVideoIcon (string imgName, string position, int x, int y, int w, int h, bool animation)
	{
		// State is set before the Java call, so the tap checks see the icon at once.
		isShowVideoIcon = true;
		curIconName=imgName;
		mAndroidAdClass.CallStatic ("showVideoIcon", imgName,position,x,y,w,h,animation);
	}

	public void HiddenVideoIcon()
	{
		isShowVideoIcon = false;
		curIconName = "";
		mAndroidAdClass.CallStatic ("hiddenVideoIcon");
	}

	//默认显示出现视频icon的方法，使用此方法时，进入适配成功方法显示的icon即可。
	public void ShowVideoIcon ()
	{
		ShowVideoIcon("doublereward_icon","14",70,30,226,165,true);
	}

	//检查点击是否在图标范围内
	public bool CheckInVideoIconArea()
	{
		// Returns true only on the frame a first touch begins and only when the Java side reports
		// that the point hits the icon.
		if(!isShowVideoIcon)
			return false;
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) 
		{
			float touchX = Input.GetTouch(0).position.x;
			float touchY = Input.GetTouch(0).position.y;
			bool flag = mAndroidAdClass.CallStatic<bool> ("checkVideoIconClick",touchX,touchY);
			Debug.Log("+++ CheckInVideoIconArea : x: "+touchX+" y: "+touchY+"flag: "+flag);
			return flag;
		}
		else
			return false;
	}

	public bool CheckNotInPopupIconArea()
	{
		// With no icon name this returns true. With an icon, no new touch returns false, so a
		// popup is only dismissed by a tap that misses.
		if(curIconName=="")
			return true;
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) 
		{
			float touchX = Input.GetTouch(0).position.x;
			float touchY = Input.GetTouch(0).position.y;
			bool flag = mAndroidAdClass.CallStatic<bool> ("checkVideoIconClick",touchX,touchY);
			Debug.Log("+++ CheckInVideoIconArea : x: "+touchX+" y: "+touchY+"flag: "+flag);
			return !flag;
		}
		else
			return false;
	}

	public string dealText(string stringIn){
		// The text is returned unchanged; only the logging happens.
		string stringOut = stringIn; 
		Debug.Log("+++ StringIn== "+stringIn+" ---StringOut== "+stringOut);
		return stringOut;
	}

	public void LogGOsChildsName(GameObject go){
		Transform[] trans = go.GetComponentsInChildren<Transform>();
		string allChilds = "+++ GameObject "+go.name+" has childs as follow: ";
		foreach(Transform t in trans){
			allChilds = allChilds+"\n"+t.name;
		}
		Debug.Log(allChilds);
	}

	public void HideChildeByName(GameObject go, string[] names){
		// The array includes go's own transform and is collected first, so deactivating a parent
		// does not stop the loop. Every child with a matching name is deactivated.
		Transform[] trans = go.GetComponentsInChildren<Transform>();
		string allChilds = "+++ GameObject "+go.name+" has childs as follow: ";
		foreach(Transform t in trans){
			for(int i=0; i<names.Length; i++)
			{
				if (names[i]==t.name)
				{
					t.gameObject.SetActive(false);
					Debug.Log("+++ child ["+t.name+"] has been deactivated");
				}
			}
			allChilds = allChilds+"\n"+t.name;
		}
		Debug.Log(allChilds);
	}

	public void LogComponetsName(GameObject go){
		Component[] comps = go.GetComponents<Component>();
		string allChilds = "+++ GameObject " + go.name + " has components as follow: ";
		foreach(Component c in comps){
			allChilds = allChilds + "\n" + c.GetType();
		}
		Debug.Log (allChilds);
	}

	public void plusLog(System.Object obj){
		Debug.Log ("+++ "+obj);
	}

	public void showGiftVideoIcon(string baseName, string[] iconNames, bool isGiftOwned, int x, int y, int w, int h, bool isAni){
		string typeString = "19";
		if(isGiftOwned){
			// Owning the gift stores the full count, which then hides the icon below.
			PlayerPrefs.SetInt("ADS_COUNT_"+baseName, iconNames.Length);
		}
		int iconCountLeft = PlayerPrefs.GetInt("ADS_COUNT_"+baseName,0);
		// Example with three names: a stored count of 1 shows iconNames[1], and a missing count
		// shows iconNames[0]. curIconName is then overwritten with baseName. A count above the
		// length shows nothing and does not hide.
		for(int i=0; i<iconNames.Length; i++){
			if(iconCountLeft == i){
				ShowVideoIcon (iconNames[i],typeString,x,y,w,h,isAni);
				curIconName = baseName;
			}
		}
		if(iconCountLeft == iconNames.Length){
			HiddenVideoIcon();
		}
	}
	
	void OnGUI () {
		if(GUI.Button(new Rect(100,100,200,100), "Switch isDebug"))
		{
			Instance.isDebug = !Instance.isDebug;
		}
	}

	public void setBeforeOpenIcon(){
		// Paired with showIconAfterCloseStore, which restores only the free-money or fail icon.
		// Other names do nothing.
		BeforeOpenStoreIcon = curIconName;
	}

	public void showIconAfterCloseStore(){
		if(BeforeOpenStoreIcon == "freeMoneyIcon"){
			showFreeMoneyIcon();
		}else if(BeforeOpenStoreIcon== "failIcon"){
			showFailRewardIcon();
		}
	}

	public void showFreeMoneyIcon(){
		ShowVideoIcon ("freeMoneyIcon","18",1,17,214,135,true);
	}

	public void showVictoryRewardIcon(){
		ShowVideoIcon ("victoryIcon","18",96,70,284,149,true);
	}

	public void showFailRewardIcon(){
		ShowVideoIcon ("failIcon","18",96,70,284,149,true);
	}

	public void showTicketEventIcon(){
		ShowVideoIcon ("ticketIcon","18",50,90,276,108,true);
	}

	// if conditions are met, show ready reward after playing store
	public void show3MinRewardPopup(){
		// Example: at 200 s with the last show at 60, 140 > 120, so it shows. Before 180 s it
		// never shows.
		if (UnityEngine.Time.realtimeSinceStartup > 180 && 
		    UnityEngine.Time.realtimeSinceStartup-lastTimeReadyIconShow > 120){ //完成进入游戏3分钟后，再玩主菜单2分钟
			ShowVideoIcon ("readyRewardPopup","18",50,50,568,374,false);
			lastTimeReadyIconShow = UnityEngine.Time.realtimeSinceStartup;
		}
	}

	 // get a specifc card in DataCard format from a card name in string format
	public DataCard getCardRewardByName(string name){
		DataCard cardRewarded = null;
		List<DataCard> cardListInScene = LoadCartas.allcards.cards;
		if(cardListInScene.Count>0){
			// A linear scan returns the first exact name match. It returns null when nothing
			// matches or the list is empty.
			for(int i=0; i<(cardListInScene.Count); i++)
			{
				if(cardListInScene[i].name==name)
				{
					cardRewarded = cardListInScene[i];
					return cardRewarded;
				}
			}
		}else{
			Instance.plusLog("CanvasUIRecompensa.CreateSortedCardsFromClosedList=null");
		}
		return cardRewarded;
	}

	// create rewards
	public void giveRewardCards(int money, int gold, int tickets, int ticketsEvent, int recovery, int slow)
	{
		// The object is loaded from a Resources folder path. If the cast yields null, no reward is
		// created.
		GameObject canvasUIRecompensa = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("MercenariosPrefabs/CanvasUIRecompensa")) as GameObject;
		if(canvasUIRecompensa)
		{
			CanvasUIRecompensa cp = canvasUIRecompensa.GetComponent<CanvasUIRecompensa>();
			List<DataCard> cards = new List<DataCard>();
			List<int> cantidad = new List<int>();
			// cards and cantidad stay parallel: cantidad[i] is the count for cards[i]. An
			// unmatched name adds null.
			if(recovery>0){
				cards.Add(getCardRewardByName("Recovery Health"));
				cantidad.Add(recovery);
			}
			if(slow>0){
				cards.Add(getCardRewardByName("Slow motion"));
				cantidad.Add(slow);
			}

			// The zero arguments are fixed, and the rest are passed by position.
			cp.CreateSortedCardsFromClosedList (money,gold,0,0,0,0,tickets,ticketsEvent,0,cards,cantidad);
		}
	}

	//show YesNoDialog
	public void showYesNoDialog(string title, string description, string yesText, string noText, Action yesAct, Action noAct)
	{
		// Delegates to the modal dialog held by AppExitManager.
		AppExitManager.Instance.ModalDialog.Show (title, description, yesText, noText, yesAct,noAct);
	}
}
