/*
 * Loads ads from AdMob, Audience Network and Heyzap at start and keeps one of each kind ready by
 * requesting a fresh one after every close. Public Show methods try the networks in a fixed order
 * until one reports that it showed something, then fall back to a cross-promotion ad. Rewarded
 * videos store the pending reward in rewardState before showing, and the network callbacks later
 * go through Reward to grant it. A full-screen fade with loading text is raised before
 * interstitials and lowered on close or on scene load. Cross-promotion images come from an Android
 * Java plugin and cycle on a registered button, and an offline start triggers repeated
 * connectivity checks that reload the ads once a request succeeds.
 */
using AudienceNetwork;
using GoogleMobileAds.Api;
using Heyzap;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdvertisementManager : MonoBehaviour
{
	/// <summary>
	/// Set in Start, so it stays null until the first Start has run; other scripts reach the
	/// manager only through this.
	/// </summary>
	public static AdvertisementManager instance;

	[Header("AdMob App ID")]
	public string AdMobAppID;

	[Header("Banner ID")]
	public string AdMobBannerID;

	[Header("Interstitials ID")]
	[Header("AdMob")]
	public string AdMobInterstitialID_1;
	public string AdMobRewardedVideoID_1;

	[Header("Facebook")]
	public string FacebookInterstitialID_1;
	public string FacebookInterstitialID_2;

	GoogleMobileAds.Api.InterstitialAd adMob_Interstitial_1;

	RewardBasedVideoAd adMob_RewardedVideo_1;
	/// <summary>
	/// Set by the AdMob reward callback and consumed by Update, which grants the reward on the next
	/// frame and clears the flag.
	/// </summary>
	bool shouldRewardUser = false;

	BannerView adMob_Banner;

	GoogleMobileAds.Api.NativeAdType nativ;
		
	AudienceNetwork.InterstitialAd facebook_Interstitial_1;
	AudienceNetwork.InterstitialAd facebook_Interstitial_2;
		
	bool isFacebookInterstitial_1_Loaded = false;
	bool isFacebookInterstitial_2_Loaded = false;


	[Header("Heyzap")]
	public string heyzapPublisherID;

	[Header("CrossPromotion")]
	public string dropboxURL;
	public string backupDropboxURL;
	
	Button buttonCrossPromotion;

	/// <summary>
	/// RewardBasedVideoAd.Instance is the same object on every reload, so the callbacks must be
	/// attached only once. Without this guard, each close would add another handler, and one video
	/// could grant several rewards and start several reloads.
	/// </summary>
	bool AdMobRewardBasedEventHandlersSet = false;

	/// <summary>
	/// Set by the Show...RewardedVideo methods before a video plays and read by Reward when a
	/// network reports completion, so it must be set first.
	/// </summary>
	[NonSerialized]
	public AdvertisementManager.RewardState rewardState;

	[HideInInspector]
	public bool isAdsTime = false;

	[Space]
	public Image imageFade;
	public Text textLoading;

	/// <summary>
	/// Count of cross-promotion images reported by the Java plugin. It stays 0 until DelayLoad
	/// finds some, and ShowCrossPromotion does nothing while it is 0.
	/// </summary>
	int numberOfAds = 0;

	AndroidJavaClass crossInterstitialAd;
	AndroidJavaObject currentActivity;

	AndroidJavaClass buttonImageDictionaryClass;

	/// <summary>
	/// Pairs a cross-promotion id from the plugin with the sprite built from its button image; a
	/// button click sends that id back to the plugin.
	/// </summary>
	public class AdClass {
		public long adID;
		public Sprite sprite;

		public AdClass(long _adID, Sprite _sprite){
			adID = _adID;
			sprite = _sprite;
		}
	}
	
	Texture2D texture;
	Sprite sprite;
	/// <summary>
	/// Holds AdClass entries in plugin index order; StartAnimation casts each item back to AdClass.
	/// </summary>
	ArrayList adList;

	/// <summary>
	/// PlayerPrefs keys for each mini-game's pacing counter, so the counts survive restarts.
	/// </summary>
	string prefsMiniGame1AdCounter      = "prefsadcounter1minigame";
	string prefsMiniGame2AdCounter      = "prefsadcounter2minigame";
	string prefsMiniGame3AdCounter      = "prefsadcounter3minigame";
	string prefsMiniGame4AdCounter      = "prefsadcounter4minigame";
	string prefsMiniGame5AdCounter      = "prefsadcounter5minigame";
	

	/// <summary>
	/// Ad currently shown on the cross-promotion button; it stays null until StartAnimation has run
	/// with a button set.
	/// </summary>
	AdClass currentAd;
	
	void Start()
	{
		instance = this;

		// Keeps the manager, its ad objects and the fade overlay alive across scene loads.
		DontDestroyOnLoad(gameObject);

		// A duration of zero hides the overlay and the text immediately.
		imageFade.CrossFadeAlpha(0f, 0f, true);
		textLoading.CrossFadeAlpha(0f, 0f, true);

		RequestAllAdvertisements();

		// Connectivity is checked after the first requests, so an offline start leads to a full
		// reload later.
		CheckInternetConnection();
	}

	void RequestAllAdvertisements(){

		MobileAds.Initialize(AdMobAppID);
		RequestAdmobInterstitial_1();

		RequestAdMobReward_1();

		RequestAdMobBanner();

		RequestFacebookInterstitial_1();
		RequestFacebookInterstitial_2();

		InitializeHeyzap();
		InitializeCrossPromotion();	
	}

	void Update()
	{

			if (shouldRewardUser)
			{
					Reward();      
					shouldRewardUser = false;
			}
	}

	/// <summary>
	/// Grants whatever rewardState names. AdMob reaches this through Update, and the Heyzap
	/// listener calls it directly. coins adds 100 and refreshes the wallet UI; sleepEnergy adds 100
	/// bedroom energy and then runs the sleep action.
	/// </summary>
	public void Reward()
	{
			switch (rewardState)
			{
					case RewardState.coins:
							Wallet.instance.IncreaseCoins(100);
							Wallet.instance.UpdateUI();
							break;
					case RewardState.giftPackage:
							LivingRoom.instance.OnRewardVideoCompleted();
							break;
					case RewardState.sleepEnergy:
							UIButtonHandler.instance.AddEnergy(Constants.BEDROOM_ENERGY,UIButtonHandler.instance.bedRoomButton, 100f);
							BedRoom.instance.OnButton_Sleep();
							break;
					case RewardState.doubleCoins:
							UIButtonHandler.instance.OnRewardVideoCompleted();
							break;
					default:
							break;
			}
	}

	void OnEnable() {

			// Paired with the unsubscribe in OnDisable so the handler is not left attached while
			// the manager is disabled.
			SceneManager.sceneLoaded += OnLevelFinishedLoading;

	}
	
	void OnDisable() {

			SceneManager.sceneLoaded -= OnLevelFinishedLoading;

	}

	/// <summary>
	/// Runs after every scene load: it clears any leftover fade and shows the banner only in the
	/// mini-games scene.
	/// </summary>
	void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
	{
			FadeOut();

			if (scene.name == Constants.MINIGAMES)
					ShowAdMobBanner();
			else
					HideAdMobBanner();
	}

	#region DEDICATED AD CODE

	/*
   * ADMOB
   */

	//INTERSTITIAL BEGIN
	void RequestAdmobInterstitial_1()
	{
			// A new interstitial object is built for each load, and the close handler is attached
			// to each one, so every close destroys the shown ad and loads the next.
			adMob_Interstitial_1 = new GoogleMobileAds.Api.InterstitialAd(AdMobInterstitialID_1);

			AdRequest request = new AdRequest.Builder().Build();
			adMob_Interstitial_1.LoadAd(request);
			
			adMob_Interstitial_1.OnAdClosed += AdMob_Insterstitial_1_OnAdClosed;

	}

	bool ShowAdmobInterstitial_1()
	{
			// Returns false when nothing is loaded, so callers move on to the next network; the
			// fade is raised only when an ad will actually show.
			if (adMob_Interstitial_1.IsLoaded())
			{
					FadeIn();

					adMob_Interstitial_1.Show();
					return true;
			}
			 
			return false;
	}
	

	void DestroyAdmobInterstitial_1()
	{
			if (adMob_Interstitial_1 != null)
					adMob_Interstitial_1.Destroy();
	}

	void AdMob_Insterstitial_1_OnAdClosed(object sender, System.EventArgs e)
	{
			FadeOut(true);

			DestroyAdmobInterstitial_1();
			RequestAdmobInterstitial_1();
	}

	// INTERSTITIAL END

	// BANNER BEGIN
	void RequestAdMobBanner()
	{
			// Created hidden right after the load request; OnLevelFinishedLoading decides when it
			// appears. The load and failure handlers do nothing.
			adMob_Banner = new BannerView(AdMobBannerID, GoogleMobileAds.Api.AdSize.SmartBanner, GoogleMobileAds.Api.AdPosition.Bottom);
			AdRequest request = new AdRequest.Builder().Build();
			adMob_Banner.LoadAd(request);

			adMob_Banner.Hide();

			adMob_Banner.OnAdLoaded += AdMob_Banner_OnAdLoaded;
			adMob_Banner.OnAdFailedToLoad += AdMob_Banner_OnAdFailedToLoad;
	}

	void AdMob_Banner_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
	{

	}

	void AdMob_Banner_OnAdLoaded(object sender, System.EventArgs e)
	{

	}

	public void ShowAdMobBanner()
	{
			if (adMob_Banner != null)
					adMob_Banner.Show();
	}
	public void HideAdMobBanner()
	{
			if (adMob_Banner != null)
					adMob_Banner.Hide();
	}

	//BANNER END

	// REWARD BEGIN
	void RequestAdMobReward_1()
	{
			// The shared instance is stored once here; later reloads call RequestAdmobReward_1
			// directly.
			adMob_RewardedVideo_1 = RewardBasedVideoAd.Instance;
			RequestAdmobReward_1();
	}

	void RequestAdmobReward_1()
	{
			AdRequest request = new AdRequest.Builder().Build();
			adMob_RewardedVideo_1.LoadAd(request, AdMobRewardedVideoID_1);

			if (!AdMobRewardBasedEventHandlersSet)
			{
					adMob_RewardedVideo_1.OnAdRewarded += AdMob_RewardedVideo_1_OnAdRewarded;
					adMob_RewardedVideo_1.OnAdClosed += AdMob_RewardedVideo_1_OnAdClosed;

					AdMobRewardBasedEventHandlersSet = true;

			}
	}

	/// <summary>
	/// Requests the next video after every close, whether or not the reward was earned.
	/// </summary>
	void AdMob_RewardedVideo_1_OnAdClosed(object sender, System.EventArgs e)
	{
			RequestAdmobReward_1();
	}

	void AdMob_RewardedVideo_1_OnAdRewarded(object sender, GoogleMobileAds.Api.Reward e)
	{
			// Only sets a flag; Update runs Reward on the next frame.
			shouldRewardUser = true;
	}

	bool ShowAdmobRewardedVideo_1()
	{
			if (adMob_RewardedVideo_1.IsLoaded())
			{
					adMob_RewardedVideo_1.Show();
					return true;
			}

			return false;
	}
	// REWARD END

	/*
	* FACEBOOK
	*/
	//INTERSTITIAL BEGIN
	void RequestFacebookInterstitial_1()
	{
			facebook_Interstitial_1 = new AudienceNetwork.InterstitialAd(FacebookInterstitialID_1);
			facebook_Interstitial_1.Register(this.gameObject);
			// This flag is the only readiness check that ShowFacebookInterstitial_1 uses.
			facebook_Interstitial_1.interstitialAdDidLoad = (() => {
					isFacebookInterstitial_1_Loaded = true;
			});
			// On close, the overlay is lowered after a short delay, and the used ad is disposed
			// and replaced by a fresh load.
			facebook_Interstitial_1.interstitialAdDidClose = (() => {

					FadeOut(true);

					DestroyFacebookInterstitial_1();
					RequestFacebookInterstitial_1();
			});

			facebook_Interstitial_1.LoadAd();
	}

	bool ShowFacebookInterstitial_1()
	{
			if (isFacebookInterstitial_1_Loaded)
			{
					FadeIn();

					facebook_Interstitial_1.Show();
					// Cleared when the ad is shown, so the same ad cannot be shown twice; it
					// becomes true again only when the replacement loads.
					isFacebookInterstitial_1_Loaded = false;
					return true;
			}

			return false;
	}

	void DestroyFacebookInterstitial_1()
	{
			if (facebook_Interstitial_1 != null)
					facebook_Interstitial_1.Dispose();
	}


	void RequestFacebookInterstitial_2()
	{
			// Same cycle as the first Audience Network interstitial, with its own id and flag;
			// used by the mini-games exit and by mini-games 2 and 4.
			facebook_Interstitial_2 = new AudienceNetwork.InterstitialAd(FacebookInterstitialID_2);
			facebook_Interstitial_2.Register(this.gameObject);
			facebook_Interstitial_2.interstitialAdDidLoad = (() => {
					isFacebookInterstitial_2_Loaded = true;
			});
			facebook_Interstitial_2.interstitialAdDidClose = (() => {

					FadeOut(true);

					DestroyFacebookInterstitial_2();
					RequestFacebookInterstitial_2();
			});

			facebook_Interstitial_2.LoadAd();
	}
	bool ShowFacebookInterstitial_2()
	{
			if (isFacebookInterstitial_2_Loaded)
			{
					FadeIn();

					facebook_Interstitial_2.Show();
					isFacebookInterstitial_2_Loaded = false;
					return true;
			}

			return false;
	}
	void DestroyFacebookInterstitial_2()
	{
			if (facebook_Interstitial_2 != null)
					facebook_Interstitial_2.Dispose();
	}

	/*
	* HEYZAP
	*/
	void InitializeHeyzap()
	{

			// Starts the SDK and registers both display listeners; only incentivized ads are
			// fetched explicitly here.
			HeyzapAds.Start(heyzapPublisherID, HeyzapAds.FLAG_NO_OPTIONS);

			HZIncentivizedAd.AdDisplayListener incentivizedListener = (String adState, String adTag) =>
			{

					// A completed video grants whatever rewardState holds; an incomplete one is
					// only logged.
					if (adState.Equals("incentivized_result_complete"))
					{
							Debug.Log("Heyzap - Bob gave you a reward, be grateful");
							Reward();
					}
					if (adState.Equals("incentivized_result_incomplete"))
					{
							Debug.Log("Heyzap - Bob DID NOT gave you a reward, shut up");
					}
			};

			HZIncentivizedAd.SetDisplayListener(incentivizedListener);

			HZIncentivizedAd.Fetch();

			HZInterstitialAd.AdDisplayListener interstitialListener = (String adState, String adTag) =>
			{
					// Lowers the fade once the interstitial is hidden.
					if (adState.Equals("hide"))
					{
							FadeOut(true);
					}
			};

			HZInterstitialAd.SetDisplayListener(interstitialListener);

	}

	bool ShowHeyzapInterstitial()
	{
			if (HZInterstitialAd.IsAvailable())
			{
					FadeIn();
					HZInterstitialAd.Show();
					return true;
			}
			return false;
	}

	bool ShowHeyzapRewardedVideo()
	{

			// Rewarded videos raise no fade, unlike interstitials.
			if (HZIncentivizedAd.IsAvailable())
			{
					HZIncentivizedAd.Show();
					return true;
			}
			return false;
	}

	/*
	* CROSS PROMOTION
	*/
	void InitializeCrossPromotion()
	{

			adList = new ArrayList();

			// The running Android activity is passed with both URLs to the plugin's init and
			// reused for every showCrossAd call.
			AndroidJavaClass  unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			currentActivity  = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

			crossInterstitialAd = new AndroidJavaClass("com.CrossPromotionUnity.ads.initialisation.CrossInterstitialAd");
			crossInterstitialAd.CallStatic("init", new object[] {currentActivity, dropboxURL, backupDropboxURL});

			// The button images are fetched later by DelayLoad.
			StartCoroutine(DelayLoad());	
	}
	
	/// <summary>
	/// Waits 5 s, then polls the plugin once a second until getSize reports ads. For each index, it
	/// reads the image bytes and id, waits a frame, decodes the bytes (LoadImage resizes the
	/// texture to the image's own size) and builds a sprite from the whole texture with a
	/// bottom-left pivot. After the first non-empty poll, it starts StartAnimation and stops
	/// polling.
	/// </summary>
	IEnumerator DelayLoad(){

			yield return new WaitForSeconds(5f);

			while (true)
			{
					
					buttonImageDictionaryClass = new AndroidJavaClass("com.CrossPromotionUnity.ads.button_dictionary.ButtonImageDictionary");
					buttonImageDictionaryClass.CallStatic("init");
					numberOfAds = buttonImageDictionaryClass.CallStatic<int>("getSize");

					if (numberOfAds > 0)
					{
							for (int i = 0; i < numberOfAds; i++)
							{
									byte[] bytes = buttonImageDictionaryClass.CallStatic<byte[]>("getAdsButtonImage", i);

									long adId = buttonImageDictionaryClass.CallStatic<long>("getAdsID", i);

									yield return new WaitForEndOfFrame();

									texture = new Texture2D(128, 128, TextureFormat.BGRA32, false);
									texture.LoadImage(bytes);
									sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);

									adList.Add(new AdClass(adId, sprite));
							}
							StartCoroutine(StartAnimation());
							break;
					}
					yield return new WaitForSeconds(1f);
			}
	}
	
	/// <summary>
	/// Every 3 s, if a button has been registered, shakes it, makes it visible and shows the next
	/// sprite, wrapping back to the first. With 3 ads, the button shows indices 0, 1, 2, 0, and so
	/// on, and currentAd always matches the sprite on screen.
	/// </summary>
	IEnumerator StartAnimation(){
			int counter = 0;

			while (true)
			{
					if (buttonCrossPromotion != null)
					{
							iTween.ShakeScale(buttonCrossPromotion.gameObject, new Vector3(0.1f, 0.1f, 0), 0.5f);
							if (counter > numberOfAds - 1)
							{
									counter = 0;
							}
							buttonCrossPromotion.gameObject.SetActive(true);
							currentAd = (AdClass)adList[counter++];
							buttonCrossPromotion.image.sprite = currentAd.sprite;
					}
					yield return new WaitForSeconds(3f);
			}
	}
	/// <summary>
	/// Clearing the listeners first keeps one click from firing the ad more than once when the same
	/// button is registered again. The button stays hidden until StartAnimation's next tick.
	/// </summary>
	public void SetCrossPromoButton(Button _buttonCrossPromo){

			buttonCrossPromotion = _buttonCrossPromo;
			buttonCrossPromotion.onClick.RemoveAllListeners();
			buttonCrossPromotion.onClick.AddListener(()=>{

					OnButton_ShowCrossPromotionAd();	
			});
			buttonCrossPromotion.gameObject.SetActive(false);

	}

	public void OnButton_ShowCrossPromotionAd(){

			FadeIn();

			// Sends the id of the ad currently on the button.
			crossInterstitialAd.CallStatic("showCrossAd", currentActivity, currentAd.adID);

			FadeOut(true);
	}

	public void ShowCrossPromotion(){

			// Does nothing until DelayLoad has found ads; unlike the button, it passes -1L instead
			// of a specific ad id.
			if (numberOfAds > 0)
			{
					FadeIn();

					crossInterstitialAd.CallStatic("showCrossAd", currentActivity, -1L);

					FadeOut(true);
			}
	}

	/// <summary>
	/// Cleared by the first check, so only that check skips the 7.5 s wait.
	/// </summary>
	bool isThisFirstTimeCheckingForInternet = true;
	/// <summary>
	/// Runs one check at start; if it fails, WaitForInternetConnection keeps checking until one
	/// succeeds. A start with a working connection never triggers a reload.
	/// </summary>
	void CheckInternetConnection(){

			StartCoroutine(checkInternetConnection((isConnected)=>{

					if (!isConnected)
					{
							WaitForInternetConnection();
					}
			}));
	}

	void WaitForInternetConnection(){

			// Each failed check starts another one after 7.5 s, until a request succeeds and every
			// ad is reloaded once.
			StartCoroutine(checkInternetConnection((isConnected) => {

					if (isConnected)
					{
							ReloadAdvertisements();
					}
					else
					{
							WaitForInternetConnection();
					}
			}));
	}

	/// <summary>
	/// Re-requests every AdMob and Audience Network ad; Heyzap and cross promotion are not
	/// restarted.
	/// </summary>
	void ReloadAdvertisements(){

			DestroyAdmobInterstitial_1();
			RequestAdmobInterstitial_1();

			// The old banner is destroyed, and the new one shows at once in the mini-games scene.
			adMob_Banner.Destroy();
			RequestAdMobBanner();
			if (SceneManager.GetActiveScene().name == Constants.MINIGAMES)
				ShowAdMobBanner();
			RequestAdmobReward_1();

			DestroyFacebookInterstitial_1();
			DestroyFacebookInterstitial_2();
			RequestFacebookInterstitial_1();
			RequestFacebookInterstitial_2();

	}
	
	IEnumerator checkInternetConnection(Action<bool> action){
			

			if (!isThisFirstTimeCheckingForInternet)
			{
					yield return new WaitForSeconds(7.5f);
			}

			isThisFirstTimeCheckingForInternet = false;

			WWW www = new WWW("http://google.com");

			yield return www;

			// Any request error counts as offline.
			if (www.error != null)
			{
					action(false);
			}
			else
			{
					action(true);
			}
	}

	public bool IsRewardedVideoReady()
	{

			// True if either network has a rewarded video ready, matching the order the Show
			// methods try them in.
			if (adMob_RewardedVideo_1.IsLoaded() || HZIncentivizedAd.IsAvailable())
					return true;

			return false;

	}

	/// <summary>
	/// Raises the overlay to 0.9 alpha and the text to full at once, and makes the overlay catch
	/// clicks.
	/// </summary>
	void FadeIn(){
			imageFade.CrossFadeAlpha(0.9f, 0f, true);
			textLoading.CrossFadeAlpha(1.0f, 0f, true);
			imageFade.raycastTarget = true;
	}
	/// <summary>
	/// Fades out over about 1.5 s but releases input immediately.
	/// </summary>
	public void FadeOut(){
			imageFade.CrossFadeAlpha(0f, 1.55f, true);
			textLoading.CrossFadeAlpha(0f, 1f, true);
			imageFade.raycastTarget = false;
	}

	/// <summary>
	/// Starts FadeOutCoroutine, which waits 0.3 s before running the same fade.
	/// </summary>
	public void FadeOut(bool delay)
	{

			StartCoroutine(FadeOutCoroutine());
	}

	IEnumerator FadeOutCoroutine()
	{
			yield return new WaitForSeconds(0.3f);

			imageFade.CrossFadeAlpha(0f, 1.55f, true);
			textLoading.CrossFadeAlpha(0f, 1f, true);
			imageFade.raycastTarget = false;
	}


	/// <summary>
	/// Tries AdMob, then Audience Network 1, then Heyzap; each returns true only when it showed an
	/// ad. If none did, it falls back to cross promotion.
	/// </summary>
	public void ShowEntranceInterstitial(){

			if (ShowAdmobInterstitial_1())
			{

			}
			else if (ShowFacebookInterstitial_1())
			{

			}else if(ShowHeyzapInterstitial()){

			}
			else
			{
					ShowCrossPromotion();
			}
	}

	/// <summary>
	/// Same order as the entrance ad, but uses the second Audience Network interstitial.
	/// </summary>
	public void ShowMiniGamesExitInterstitial(){

			if (ShowAdmobInterstitial_1())
			{

			}
			else if (ShowFacebookInterstitial_2())
			{

			}
			else if(ShowHeyzapInterstitial()){

			}
			else
			{
					ShowCrossPromotion();
			}
			
	}

	/// <summary>
	/// The saved counter rises on every call and is never reset. Every third call (3, 6, 9, ...)
	/// runs the full waterfall; the other calls try only Heyzap and then cross promotion.
	/// </summary>
	public void ShowMiniGame1Interstitial(){
		int adCounter = PlayerPrefs.GetInt(prefsMiniGame1AdCounter, 0);
		adCounter++;
		PlayerPrefs.SetInt(prefsMiniGame1AdCounter, adCounter);

		if(adCounter%3==0){
			if(ShowAdmobInterstitial_1()){
			}else if(ShowFacebookInterstitial_1()){
			}else if(ShowHeyzapInterstitial()){
			}else{
				ShowCrossPromotion();
			}
		}else{
			if(ShowHeyzapInterstitial()){
			}else{
				ShowCrossPromotion();
			}
		}	
	}

	/// <summary>
	/// Six-call cycle: calls 2 and 4 try Heyzap or cross promotion, call 6 resets the saved counter
	/// to 0 and runs the full waterfall with Audience Network 2, and calls 1, 3 and 5 show nothing.
	/// </summary>
	public void ShowMiniGame2Interstitial(){

		int adCounter = PlayerPrefs.GetInt(prefsMiniGame2AdCounter, 0);
		adCounter++;
		PlayerPrefs.SetInt(prefsMiniGame2AdCounter, adCounter);
    if (adCounter == 2 || adCounter == 4)
    {
      if (ShowHeyzapInterstitial())
      {

      }
      else
      {
        ShowCrossPromotion();
      }
    }
    else if (adCounter == 6)
    {

      adCounter = 0;
      PlayerPrefs.SetInt(prefsMiniGame2AdCounter, 0);

      if (ShowAdmobInterstitial_1())
      {

      }
      else if (ShowFacebookInterstitial_2())
      {

      }
      else if (ShowHeyzapInterstitial())
      {

      }
      else
      {
        ShowCrossPromotion();
      }


    }


	}

	/// <summary>
	/// Same six-call cycle as mini-game 2, but the waterfall uses Audience Network 1.
	/// </summary>
	public void ShowMiniGame3Interstitial(){
		int adCounter = PlayerPrefs.GetInt(prefsMiniGame3AdCounter, 0);
		adCounter++;
		PlayerPrefs.SetInt(prefsMiniGame3AdCounter, adCounter);
    if (adCounter == 2 || adCounter == 4)
    {
      if (ShowHeyzapInterstitial())
      {

      }
      else
      {
        ShowCrossPromotion();
      }
    }
    else if (adCounter == 6)
    {

      adCounter = 0;
      PlayerPrefs.SetInt(prefsMiniGame3AdCounter, 0);

      if (ShowAdmobInterstitial_1())
      {

      }
      else if (ShowFacebookInterstitial_1())
      {

      }
      else if (ShowHeyzapInterstitial())
      {

      }
      else
      {
        ShowCrossPromotion();
      }


    }
	}

	/// <summary>
	/// Six-call cycle: call 3 tries Heyzap or cross promotion, call 6 resets the counter and runs
	/// the waterfall with Audience Network 2, and the other calls show nothing.
	/// </summary>
	public void ShowMiniGame4Interstitial(){
		int adCounter = PlayerPrefs.GetInt(prefsMiniGame4AdCounter, 0);
		adCounter++;
		PlayerPrefs.SetInt(prefsMiniGame4AdCounter, adCounter);
    if (adCounter == 3)
    {
      if (ShowHeyzapInterstitial())
      {

      }
      else
      {
        ShowCrossPromotion();
      }
    }
    else if (adCounter == 6)
    {

      adCounter = 0;
      PlayerPrefs.SetInt(prefsMiniGame4AdCounter, 0);

      if (ShowAdmobInterstitial_1())
      {

      }
      else if (ShowFacebookInterstitial_2())
      {

      }
      else if (ShowHeyzapInterstitial())
      {

      }
      else
      {
        ShowCrossPromotion();
      }


    }
	}

	/// <summary>
	/// Eight-call cycle: call 3 tries Heyzap or cross promotion, call 8 resets the counter and runs
	/// the waterfall with Audience Network 1, and the other calls show nothing.
	/// </summary>
	public void ShowMiniGame5Interstitial(){

		int adCounter = PlayerPrefs.GetInt(prefsMiniGame5AdCounter, 0);
		adCounter++;
		PlayerPrefs.SetInt(prefsMiniGame5AdCounter, adCounter);
    if (adCounter == 3)
    {
      if (ShowHeyzapInterstitial())
      {

      }
      else
      {
        ShowCrossPromotion();
      }
    }
    else if (adCounter == 8)
    {

      adCounter = 0;
      PlayerPrefs.SetInt(prefsMiniGame5AdCounter, 0);

      if (ShowAdmobInterstitial_1())
      {

      }
      else if (ShowFacebookInterstitial_1())
      {

      }
      else if (ShowHeyzapInterstitial())
      {

      }
      else
      {
        ShowCrossPromotion();
      }


    }
	}

	/// <summary>
	/// rewardState is set before trying Heyzap and then AdMob, because the completion callback
	/// reads it. If neither network has a video, the purchase panel shows a no-ads message.
	/// </summary>
	public void ShowFreeCoinsRewardVideo() {

			rewardState = RewardState.coins;

			if (ShowHeyzapRewardedVideo())
			{

			}
			else if (ShowAdmobRewardedVideo_1())
			{

			}
			else
			{

					UIButtonHandler.instance.ShowItemPurchasePanel (string.Empty, false, "There are no ads currently, please try again later");
			}
	}

	/// <summary>
	/// Same flow as free coins; completion calls the living room's reward handler.
	/// </summary>
	public void ShowGiftPackageRewardedVideo(){

			rewardState = RewardState.giftPackage;

			if (ShowHeyzapRewardedVideo())
			{

			}
			else if (ShowAdmobRewardedVideo_1())
			{

			}
			else
			{
					UIButtonHandler.instance.ShowItemPurchasePanel (string.Empty, false, "There are no ads currently, please try again later");
			}
	}

	/// <summary>
	/// Same flow; completion adds bedroom energy and starts sleep.
	/// </summary>
	public void ShowSleepEnergyRewardedVideo(){

			rewardState = RewardState.sleepEnergy;		

			if (ShowHeyzapRewardedVideo())
			{

			}
			else if (ShowAdmobRewardedVideo_1())
			{

			}
			else
			{
					
					UIButtonHandler.instance.ShowItemPurchasePanel (string.Empty, false, "There are no ads currently, please try again later");
			}
	}

	/// <summary>
	/// Same flow; completion is handed to UIButtonHandler's reward handler.
	/// </summary>
	public void ShowDoubleCoinsRewardedVideo(){

			rewardState = RewardState.doubleCoins;

			if (ShowHeyzapRewardedVideo())
			{

			}
			else if (ShowAdmobRewardedVideo_1())
			{

			}
			else
			{

					UIButtonHandler.instance.ShowItemPurchasePanel (string.Empty, false, "There are no ads currently, please try again later");
			}
	}

	/// <summary>
	/// Selects which branch Reward runs.
	/// </summary>
	public enum RewardState{
			coins,
			giftPackage,
			sleepEnergy,
			doubleCoins,
	};
	#endregion
}
