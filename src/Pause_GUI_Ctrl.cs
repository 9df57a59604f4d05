/*
 * Shows the pause confirmation with random button colors. No hides the panel and resumes through
 * Main_Manager. Yes returns to the main menu, hides the banner and counts toward an interstitial.
 */
using UnityEngine;

public class Pause_GUI_Ctrl : MonoBehaviour {

	[Header("Sound")]
	public Sound_Manager m_cSoundManager;

	[Header("Reference Class")]
	public Main_Manager m_cMainManager;
	public AdmobManager m_cAdmobManager;

	[Header("Textures")]
	public UITexture m_texYes_Back;
	public UITexture m_texNo_Back;
	
	[Header("Buttons")]
	public UIButton m_btnYes;
	public UIButton m_btnNo;
	
	
	public void Req_Activate_Ctrl(){
		m_texYes_Back.color = Data_Manager.Get_RandomColor();
		m_texNo_Back.color = Data_Manager.Get_RandomColor();
		
		m_btnYes.defaultColor = m_texYes_Back.color;
		m_btnNo.defaultColor = m_texNo_Back.color;
		
		gameObject.SetActive(true);
	}
	
	
	public void Evt_No_Btn(){
		m_cSoundManager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);

		gameObject.SetActive(false);
		
		m_cMainManager.Evt_GameResume();
	}
	
	public void Evt_Yes_Btn(){
		m_cSoundManager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);

		m_cMainManager.Initialize_MainMenu();


		// Shares m_nADBtnCnt with the game-over replay button, so presses on either button add up;
		// at 3 an interstitial is shown and the count restarts at 0.
		Data_Manager.m_nADBtnCnt++;
		m_cAdmobManager.Req_Hide_Banner();
		if( Data_Manager.m_nADBtnCnt >= 3 ){
			m_cAdmobManager.Req_Show_Interstitial();
			Data_Manager.m_nADBtnCnt = 0;
		}
	}

}
