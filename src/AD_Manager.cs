/*
 * Wraps the ad network for the rest of the game. Initialize publishes this object through the
 * static instance, and a rewarded ad reports back to Main_Manager only when it was watched
 * through. Banner and interstitial calls pass straight to AdNetwork.
 */
using UnityEngine;

public class AD_Manager : MonoBehaviour {

	public static AD_Manager instance;

	[Header("Parent Class")]
	public Main_Manager m_cMain_Manager;


	public void Initialize(){
		instance = this;
	}

	// A rewarded ad: watched to the end, the request is carried out.
	public void Req_Activate_AD( Data_Manager.AD_REQUEST Request ){

		AdNetwork.ShowRewardedAd( bFinished => {
			if( bFinished ){
				m_cMain_Manager.Evt_AD_Finished( Request );
			}
		});
	}

	public bool isInterstitialReady( string strPlacement ){
		return AdNetwork.IsInterstitialLoaded;
	}

	public void LoadIntersTitial(){
		AdNetwork.LoadInterstitial();
	}

	public void Req_Activate_Banner(){
		AdNetwork.ShowBanner();
	}

	public void Req_Deactivate_Banner(){
		AdNetwork.HideBanner();
	}
}
