using UnityEngine;

public class InApp_Manager : MonoBehaviour {

	private const string PRODUCT_NO_AD = "balloonpop_noad";


	// NoAD is not saved: the store says whether it was bought.
	public void Initialize(){
		Data_Manager.m_bNoAD = Store.IsOwned( PRODUCT_NO_AD );
	}

	public void Req_NoAdd_Purchase(){

		if( Store.Purchase( PRODUCT_NO_AD ) ){
			Data_Manager.m_bNoAD = true;
		}
	}
}
