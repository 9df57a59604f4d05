using UnityEngine;

public class AdmobManager : MonoBehaviour {

	public void InitAdmob(){
		AdNetwork.Initialize();
	}

	// No banner and no interstitial once NoAD is bought.
	public void Req_Show_Banner(){

		if( !Data_Manager.m_bNoAD ){
			AdNetwork.ShowBanner();
		}
	}

	public void Req_Hide_Banner(){
		AdNetwork.HideBanner();
	}

	public void Req_Show_Interstitial(){

		if( !Data_Manager.m_bNoAD ){
			AdNetwork.ShowInterstitial();
		}
	}
}
