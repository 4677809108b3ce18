/*
 * Unity component holding references to a Google Mobile Ads banner and interstitial.
 */
using UnityEngine;

using GoogleMobileAds.Api;

public class AdMob : MonoBehaviour {
  private BannerView bannerView;
  private InterstitialAd interstitial;

  private void Start() {
  }

  private void Update() {
  }
}
