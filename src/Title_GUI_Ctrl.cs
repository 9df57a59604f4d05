/*
 * Runs the title screen. On first load it colors the start, setup and help buttons, hides the
 * no-ad, item and m_btnFace buttons, and drops the letters into place. On a return from a game it
 * hides the banner, shows all six buttons with new colors and restarts the letters. Start hands
 * off to GUI_Manager.Evt_Start.
 */
using UnityEngine;

public class Title_GUI_Ctrl : MonoBehaviour {
	
	[Header("Parent Class")]
	public Main_Manager m_cMain_Manager;
	public GUI_Manager m_cGUI_Manager;

	[Header("Refernce Class")]
	public Sound_Manager m_cSound_Manager;

	[Header("Texture")]
	public UITexture m_texStart_Back;
	public UITexture m_texSetup_Back;
	public UITexture m_texHelp_Back;
	public UITexture m_texNoAD_Back;
	public UITexture m_texItem_Back;
	public UITexture m_texFace_Back;

	[Header("Buttons")]
	public UIButton m_btnStart;
	public UIButton m_btnSetup;
	public UIButton m_btnHelp;
	public UIButton m_btnNoAD;
	public UIButton m_btnItem;
	public UIButton m_btnFace;

	[Header("Title Letter")]
	public TitleLetter_Effect m_effect_B;
	public TitleLetter_Effect m_effect_A;
	public TitleLetter_Effect m_effect_L;
	public TitleLetter_Effect m_effect_L2;
	public TitleLetter_Effect m_effect_O;
	public TitleLetter_Effect m_effect_O2;
	public TitleLetter_Effect m_effect_N;
	public TitleLetter_Effect m_effect_P;
	public TitleLetter_Effect m_effect_O3;
	public TitleLetter_Effect m_effect_P2;
	public TitleLetter_Effect m_effect_Mark;

	public void Initialize(){

		m_texStart_Back.color = Data_Manager.Get_RandomColor();
		m_texSetup_Back.color = Data_Manager.Get_RandomColor();
		m_texHelp_Back.color = Data_Manager.Get_RandomColor();
		
		m_btnStart.defaultColor = m_texStart_Back.color;
		m_btnSetup.defaultColor = m_texSetup_Back.color;
		m_btnHelp.defaultColor = m_texHelp_Back.color;

		// These three buttons stay hidden on the first title screen and appear only after
		// Req_Activate_Ctrl runs on a return to the main menu.
		m_btnNoAD.gameObject.SetActive(false);
		m_btnItem.gameObject.SetActive(false);
		m_btnFace.gameObject.SetActive(false);



		// Delays go up in steps of 0.1 seconds from 0 to 1.0, so the eleven letters start their
		// drops one after another in field order, with the mark last at one second.
		m_effect_B.Req_Start_Effect( 0.0f );
		m_effect_A.Req_Start_Effect( 0.1f );
		m_effect_L.Req_Start_Effect( 0.2f );
		m_effect_L2.Req_Start_Effect( 0.3f );
		m_effect_O.Req_Start_Effect( 0.4f );
		m_effect_O2.Req_Start_Effect( 0.5f );
		m_effect_N.Req_Start_Effect( 0.6f );
		m_effect_P.Req_Start_Effect( 0.7f );
		m_effect_O3.Req_Start_Effect( 0.8f );
		m_effect_P2.Req_Start_Effect( 0.9f );
		m_effect_Mark.Req_Start_Effect( 1.0f );
	}
	
	public void Req_Activate_Ctrl(){

		// The banner is hidden each time the title screen comes back.
		m_cMain_Manager.m_cAdmobManager.Req_Hide_Banner();

		m_btnNoAD.gameObject.SetActive(true);
		m_btnItem.gameObject.SetActive(true);
		m_btnFace.gameObject.SetActive(true);

		
		m_texStart_Back.color = Data_Manager.Get_RandomColor();
		m_texSetup_Back.color = Data_Manager.Get_RandomColor();
		m_texHelp_Back.color = Data_Manager.Get_RandomColor();
		m_texNoAD_Back.color = Data_Manager.Get_RandomColor();
		m_texItem_Back.color = Data_Manager.Get_RandomColor();
		m_texFace_Back.color = Data_Manager.Get_RandomColor();
		
		m_btnStart.defaultColor = m_texStart_Back.color;
		m_btnSetup.defaultColor = m_texSetup_Back.color;
		m_btnHelp.defaultColor = m_texHelp_Back.color;
		m_btnNoAD.defaultColor = m_texNoAD_Back.color;
		m_btnItem.defaultColor = m_texItem_Back.color;
		m_btnFace.defaultColor = m_texFace_Back.color;
		


		// Restart skips the drop, so letters already in place start bobbing again with the same
		// 0.1-second stagger.
		m_effect_B.Req_Restart_Effect( 0.0f );
		m_effect_A.Req_Restart_Effect( 0.1f );
		m_effect_L.Req_Restart_Effect( 0.2f );
		m_effect_L2.Req_Restart_Effect( 0.3f );
		m_effect_O.Req_Restart_Effect( 0.4f );
		m_effect_O2.Req_Restart_Effect( 0.5f );
		m_effect_N.Req_Restart_Effect( 0.6f );
		m_effect_P.Req_Restart_Effect( 0.7f );
		m_effect_O3.Req_Restart_Effect( 0.8f );
		m_effect_P2.Req_Restart_Effect( 0.9f );
		m_effect_Mark.Req_Restart_Effect( 1.0f );

		gameObject.SetActive(true);
	}
	
	
	
	
	/************************************************************/
	//											EVENT 											//
	/************************************************************/
	public void Evt_Start_Btn(){
		m_cSound_Manager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);
		m_cGUI_Manager.Evt_Start();
	}
}
