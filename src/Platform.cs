/*
 * Connects the game to an Android activity through AndroidJavaObject calls for ads, billing,
 * notifications, vibration, analytics events and server time. Static methods forward to
 * currentActivity and do nothing, or return -1 or false, while no activity is held. init must run
 * first: it fetches the activity, drops it in debug builds or when the native connection check
 * fails, then cancels notifications, shows the banner and picks testVer. The singleton instance
 * gets the GameObject name "Platform" and survives scene loads; its public instance methods
 * receive native events and pass them to whichever screen logics are active.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Platform : MonoBehaviour
{
	/// <summary>
	/// -1 means unset; initTestVer replaces it once, after which it stays fixed.
	/// </summary>
	private static int testVer = -1;
	
	public const int GOODS_COUNT = 13;
	
	private static int bonusDay = 0;
	
	private static bool isBannerShow = false;
	
	/// <summary>
	/// Filled once, in the first Platform's Awake; Dictionary.Add throws on a repeated key, so a
	/// second fill would fail.
	/// </summary>
	public static Dictionary<string, int> GOODS_DIC = new Dictionary<string, int>();
	
	/// <summary>
	/// Kept so onAndroidCreate can read currentActivity again later.
	/// </summary>
	public static AndroidJavaClass jc;
	
	public static AndroidJavaObject currentActivity;
	
	private static bool isInit = false;
	
	private static Platform instance;
	
	/// <summary>
	/// The isInit guard makes repeat calls no-ops. The calls after InitAndroid depend on
	/// currentActivity, so they run only after the activity has been fetched and checked.
	/// </summary>
	public static void init(){
		if(isInit){
			return ;
		}
		isInit = true;
		InitAndroid();
		if(Debug.isDebugBuild){
			currentActivity = null;
		}
		// An activity that reports no connection is dropped, which turns every later forwarding
		// call into its fallback.
		if(currentActivity != null && ! currentActivity.Call<bool>("IsUnityAndroidConnectSuccess"))
		{
			currentActivity = null;
		}
		internalCancelNotification();
		showBanner(true);
		initTestVer();
	}
	/// <summary>
	/// Creates jc and fetches the activity only when none is held; in debug builds none is ever
	/// fetched.
	/// </summary>
	private static void InitAndroid(){
			if(Debug.isDebugBuild){
			currentActivity = null;
			return ;
		}
		if(currentActivity == null)
		{
			jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}
	public static void rating(){
		if(currentActivity != null)
		{
			currentActivity.Call("rate");
		}
	}
	//bonusDay for get % -1 as invalid value if no currentActivity
	public static int getBonusDayCount(){
		if(currentActivity != null)
		{
			return currentActivity.Call<int>("getBonusDayCount");
		}
		return -1;
	}
	//bonusDay already get % -1 as invalid value if no currentActivity
	public static int getBonusAlreadyGet(){
		if(currentActivity != null)
		{
			return currentActivity.Call<int>("getBonusAlreadyGet");
		}
		return -1;
	}
	public static void setBonusDay(){
		if(currentActivity != null)
		{
			currentActivity.Call("setBonusDay");
		}
	}
	public static void showBanner(bool v){
		if(currentActivity != null)
		{
			currentActivity.Call("showBanner",v);
		}
	}
	public static void showInterstitial(){
		Debug.Log("showInterstitial");
		if(currentActivity != null)
		{
			currentActivity.Call("showInterstitial");
		}
		// Logged even without an activity call, but flurryLogEventMap itself does nothing when
		// currentActivity is null.
		flurryLogEventMap(603);
	}
	//tell UnityActivity Finish Interstitial
	public void onInterstitialAdClosed(){
		if(FinishRootLogic.IsActive){
			FinishRootLogic.Instance.onInterstitialAdClosed();
		}
		
		flurryLogEventMap(604);
	}
	
	/// <summary>
	/// Returns false early when GameManager refuses. Otherwise FlashAdCount runs before the
	/// readiness query, so it runs even if no activity is held or no ad is ready.
	/// </summary>
	public static bool hasInterstitialAdsReady()  
	{
		if(!GameManager.Instance.CanShowInterstitialAds()){
			return false;
		}
		GameManager.Instance.FlashAdCount();
		return currentActivity != null && currentActivity.Call<bool>("hasInterstitialAdsReady");
	}
	
	public static void showVideoAds(){
		if(currentActivity != null)
		{
			currentActivity.Call("showVideoAds");
		}
		flurryLogEventMap(601);
	}
	
	public static bool isVideoAdsReady(){
		return currentActivity != null && currentActivity.Call<bool>("isVideoAdsReady");
	}
	//called UnityActivity On Video Can be Play
	public void onVideoAdsReady(string adsType){
		if(LotteryRootLogic.IsActive){
			LotteryRootLogic.Instance.OnVideoAdsReady();
		}
		if(GetRewardLogic.IsActive){
			GetRewardLogic.Instance.OnVideoAdsReady();
		}
		if(ContinueRootLogic.IsActive){
			ContinueRootLogic.Instance.OnVideoAdsReady();
		}
		if(DailyRootLogic.IsActive){
			DailyRootLogic.Instance.OnVideoAdsReady();
		}
		if(RankRootLogic.IsActive){
			RankRootLogic.Instance.OnVideoAdsReady();
		}
		if(QuestRootLogic.IsActive){
			QuestRootLogic.Instance.OnVideoAdsReady();
		}
	}
	//called UnityActivity On Video End 
	public  void onVideoClosed(string adsType){
		if(LotteryRootLogic.IsActive){
			LotteryRootLogic.Instance.OnVideoClosed();
		}
		if(GetRewardLogic.IsActive){
			GetRewardLogic.Instance.OnVideoAdsClosed();
		}
		if(ContinueRootLogic.IsActive){
			ContinueRootLogic.Instance.OnVideoAdsClosed();
		}
		if(DailyRootLogic.IsActive){
			DailyRootLogic.Instance.OnVideoAdsClosed();
		}
		if(RankRootLogic.IsActive){
			RankRootLogic.Instance.OnVideoAdsClosed();
		}
		if(QuestRootLogic.IsActive){
			QuestRootLogic.Instance.OnVideoAdsClosed();
		}
		
		flurryLogEventMap(602);
	}
	//called UnityActivity On Video End Skip 
	public void onVideoSkipped(string adsType){
		if(LotteryRootLogic.IsActive){
			LotteryRootLogic.Instance.OnVideoSkipped();
		}
		if(GetRewardLogic.IsActive){
			GetRewardLogic.Instance.OnVideoAdsSkipped();
		}
		if(ContinueRootLogic.IsActive){
			ContinueRootLogic.Instance.OnVideoAdsSkipped();
		}
		if(DailyRootLogic.IsActive){
			DailyRootLogic.Instance.OnVideoAdsSkipped();
		}
		if(RankRootLogic.IsActive){
			RankRootLogic.Instance.OnVideoAdsSkiped();
		}
		if(QuestRootLogic.IsActive){
			QuestRootLogic.Instance.OnVideoAdsSkipped();
		}
	}
	
	
	public static void internalSetNotification(int id, long delay, string title, string message){
		if(currentActivity != null)
		{
			currentActivity.Call("internalSetNotification", id,delay,title,message);
		}
	}
	/// <summary>
	/// Cancels ids 1 to 6, the same ids SetNotification schedules.
	/// </summary>
	public static void internalCancelNotification(){
		if(currentActivity != null)
		{
			currentActivity.Call("internalCancelNotification", 1);
			currentActivity.Call("internalCancelNotification", 2);
			currentActivity.Call("internalCancelNotification", 3);
			currentActivity.Call("internalCancelNotification", 4);
			currentActivity.Call("internalCancelNotification", 5);
			currentActivity.Call("internalCancelNotification", 6);
		}
	}
	  
	/// <summary>
	/// A second Platform destroys its own GameObject, so GOODS_DIC is filled only once.
	/// </summary>
	void Awake(){
		if(instance != null)
		{
			Destroy(gameObject);
		}else{
			instance = this;
			gameObject.name = this.GetType().ToString();
			DontDestroyOnLoad(this);
			
			{		
				GOODS_DIC.Add("coin_1", 14);
				GOODS_DIC.Add("coin_2", 15);
				GOODS_DIC.Add("coin_3", 16);
				GOODS_DIC.Add("coin_4", 17);
				GOODS_DIC.Add("coin_5", 18);
				GOODS_DIC.Add("coin_6", 19);
	
				GOODS_DIC.Add("gold_1", 8);
				GOODS_DIC.Add("gold_2", 9);
				GOODS_DIC.Add("gold_3", 10);
				GOODS_DIC.Add("gold_4", 11);
				GOODS_DIC.Add("gold_5", 12);
				// GOODS_COUNT is 13, continuing gold_1 to gold_5 at 8 to 12.
				GOODS_DIC.Add("gold_6", GOODS_COUNT);
				
				GOODS_DIC.Add("sale_1", 20);
			}
		}
	}
	void OnDestroy(){
		if(this == instance)
		{
			instance = null;
		}
	} 
	
	
	/// <summary>
	/// Re-reads the activity through jc, so InitAndroid must have created jc first; billing is then
	/// set up on that activity.
	/// </summary>
	public void onAndroidCreate(string message)
	{
		currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		createBilling();
	}
	
	public static void createBilling()
	{
		if(currentActivity != null)
		{
			currentActivity.Call("creatBilling");
		}
	}
	
	/// <summary>
	/// Accepts ids from 0 to GOODS_DIC.Count - 1; with all 13 entries, purchase(13) returns false.
	/// If Awake has not run, Count is 0 and every id is rejected. The raw id is sent, not a
	/// dictionary value.
	/// </summary>
	public static bool purchase(int id)
	{
		if(id < 0 || id >= GOODS_DIC.Count)
		{
			return false;
		}
		if(currentActivity != null)
		{
			currentActivity.Call("purchase", id);
			return true;
		}
		return false;
	}
	
	public  void onPurcaseSuccess(string purchaseSku){
	}
	
	
	/// <summary>
	/// -1L marks that no activity was available.
	/// </summary>
	public static long getServerTimeLong(){
		if(currentActivity != null)
		{
			return currentActivity.Call<long>("getServerTimeLong");
		}
		return -1L;
	}
	
	public static long featchServerTime(){
		if(currentActivity != null)
		{
			return currentActivity.Call<long>("featchServerTime");
		}
		return -1L;
	}
	
	//Not From UnityActivity But From JavaObject Static
	public void Handle(string message)
	{
		if(message.Equals("onResume"))
		{
			internalCancelNotification();
		}
	}
	
	/// <summary>
	/// Random.Range with ints excludes its upper bound, so slots 1 to 4 get tip ids 1 to 4 and
	/// slots 5 and 6 get tip ids 5 to 8. Nothing is scheduled when notifications are disabled.
	/// </summary>
	public static void SetNotification(){
		if(GameSettingManager.IsNotificationEnable){
			{
				TipData tip = DataManager.GetTipDataById(UnityEngine.Random.Range(1,5));
				internalSetNotification(1, 0, tip.Title, tip.Tips);
			}
			{
				TipData tip = DataManager.GetTipDataById(UnityEngine.Random.Range(1,5));
				internalSetNotification(2, 0, tip.Title, tip.Tips);
			}
			{
				TipData tip = DataManager.GetTipDataById(UnityEngine.Random.Range(1,5));
				internalSetNotification(3, 0, tip.Title, tip.Tips);
			}
			{
				TipData tip = DataManager.GetTipDataById(UnityEngine.Random.Range(1,5));
				internalSetNotification(4, 0, tip.Title, tip.Tips);
			}
			{
				TipData tip = DataManager.GetTipDataById(UnityEngine.Random.Range(5,9));
				internalSetNotification(5, 0, tip.Title, tip.Tips);
			}
			{
				TipData tip = DataManager.GetTipDataById(UnityEngine.Random.Range(5,9));
				internalSetNotification(6, 0, tip.Title, tip.Tips);
			}
		}
	}
	public static void internalShowUnityAds(){
		if(currentActivity != null)
		{
			currentActivity.Call("internalShowUnityAds");
		}
	}
	
	/// <summary>
	/// The vibration setting is checked before the activity, so a disabled setting always wins.
	/// </summary>
	public static void vibrate(int level)
	{
		if(!GameSettingManager.IsVibrationEnable){
			return ;
		}
		if(currentActivity != null)
		{
		 	currentActivity.Call("vibrate",level);
		}
	}
	
	/// <summary>
	/// Looks up the event's key, parameter name and value by id; the lookup happens only when an
	/// activity is held.
	/// </summary>
	public static void flurryLogEventMap(int flurryId)
	{
		if(currentActivity != null)
		{
			FlurryData data = DataManager.GetFlurryDataById(flurryId);
			currentActivity.Call("flurryLogEventMap", data.KEY, data.PARAM, data.VALUE);
		}
	}
	
	public static void flurryLogEventMap(int flurryId, string param)
	{
		if(currentActivity != null)
		{
			FlurryData data = DataManager.GetFlurryDataById(flurryId);
			// VALUE serves as a format string with param at {0}; a VALUE of "lv_{0}" with param
			// "3" sends "lv_3".
			currentActivity.Call("flurryLogEventMap", data.KEY, data.PARAM, string.Format(data.VALUE, param));
		}
	}
	
	
	/// <summary>
	/// Set on the first focus loss and never cleared, so focus regained before any loss cancels
	/// nothing.
	/// </summary>
	private bool islostfocus = false;
	
	/// <summary>
	/// Losing focus schedules notifications and saves PlayerPrefs; regaining it after a loss
	/// cancels them again.
	/// </summary>
	void OnApplicationFocus(bool isfocus)
	{
		if(isfocus){
			if(islostfocus){
				internalCancelNotification();
			}
		}else{
			SetNotification();
			islostfocus = true;
			PlayerPrefs.Save();
		}
	}
	
	void OnApplicationQuit(){
		SetNotification();
	}
	public static void EnableInput(){
		if(currentActivity != null)
		{
			currentActivity.Call("EnableInput",true);
		}
	}
	
	/// <summary>
	/// Works only while testVer is -1. If the activity is missing or itself returns -1,
	/// Random.Range(0,2) picks 0 or 1.
	/// </summary>
	public static void initTestVer(){
		if(testVer == -1){
			//from Android
			if(currentActivity != null)
			{
				testVer = currentActivity.Call<int>("getTestVer");
			}
			
			if(testVer == -1){
				testVer = UnityEngine.Random.Range(0,2);
			}
		}else{
			return ;
		}
	}
	
	public static int getTestVer(){
		return testVer;
	}
	
	/// <summary>
	/// Always false.
	/// </summary>
	public static bool IsOpenRank(){
		return false;
	}
}
