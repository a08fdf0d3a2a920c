/*
 * Static helpers that keep one bottom smart banner, one medium-rectangle banner and one
 * interstitial ad in fields shared by the whole game. Each ad is created with a fresh request the
 * first time it is needed, and is later only shown or hidden. Interstitials are throttled by
 * playCount. When the user closes an ad, HandleAdClosed resets the count and loads the next ad.
 * showInterstitial shows nothing when no ad is loaded yet and only starts a load, so callers
 * should call InitInterstitial early.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

[Serializable]
public class AdmobUtils {

	public static BannerView bannerView = null;
	public static BannerView hugeBannerView = null;
	public static InterstitialAd interstitial = null;
	/// <summary>
	/// Starts at 3 so the first throttled call tries to show an ad. After an ad closes the count is
	/// 0: three calls then only count up, and the fourth tries to show.
	/// </summary>
	public static int playCount = 3;
	public AdmobUtils() {}


	public static void showAdmobBanner(){
		if(bannerView == null){
			_showAdmobBanner();
		}else{
			bannerView.Show();
		}
	}

	public static void showHugeAdmobBanner(){
		if(hugeBannerView == null){
			loadHugeBanner();
			// loadHugeBanner hides the view right after loading, so it has to be shown explicitly
			// here.
			hugeBannerView.Show();
		}else{
			hugeBannerView.Show();
		}
	}

	/// <summary>
	/// Only hides the view. The object stays in bannerView, so a later showAdmobBanner reuses it
	/// without a new request.
	/// </summary>
	public static void destroyBanner(){
		if(bannerView != null){
			bannerView.Hide();
		}
	}

	public static void destroyHugeBanner(){
		if(hugeBannerView != null){
			hugeBannerView.Hide();	
		}
	}

	static void _showAdmobBanner(){
		bannerView = new BannerView ("YOUR_BANNER_AD_UNIT_ID", AdSize.SmartBanner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd (request);
	}

	public static void loadHugeBanner(){
		hugeBannerView = new BannerView ("YOUR_BANNER_AD_UNIT_ID", AdSize.MediumRectangle, AdPosition.BottomLeft);
		AdRequest request = new AdRequest.Builder ().Build ();
		hugeBannerView.LoadAd (request);
		hugeBannerView.Hide ();
	}

	public static void showInterstitialByPlayCount(){
		if (playCount >= 3) {
			// Exceptions from showing are swallowed so the caller's flow, such as leaving the
			// game, still continues.
			try {
				showInterstitial ();
			} catch {
			}
		} else {
			playCount++;
		}
	}

	public static void showInterstitial(){
		if(interstitial == null){
			loadInterstitial();
		}else{
			if(interstitial.IsLoaded()){
				interstitial.Show ();
			}else{
				loadInterstitial();
			}
		}
	}

	public static bool isInterstitialLoaded(){
		if (interstitial != null) {
			return interstitial.IsLoaded ();
		} else {
			return false;
		}
	}

	public static void loadInterstitial(){
		if(interstitial != null){
			interstitial.Destroy();
		}
		interstitial = new InterstitialAd ("YOUR_INTERSTITIAL_AD_UNIT_ID");
		AdRequest request = new AdRequest.Builder ().Build ();
		interstitial.LoadAd(request);
	
		// The handler is attached to each new InterstitialAd, so every replacement keeps the
		// reset-and-reload cycle going.
		interstitial.OnAdClosed += HandleAdClosed;
	}

	public static void HandleAdClosed(object sender, System.EventArgs args){
		playCount = 0;
		loadInterstitial ();
	}

	public static void InitInterstitial(){
		if(interstitial == null){
			loadInterstitial();
		}else{
			if(!interstitial.IsLoaded()){
				loadInterstitial();
			}
		}
	}

}
