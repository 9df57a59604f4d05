/*
 * Fills in and shows the game-over panel. Req_Update_GUI runs before the panel appears: it records
 * a new best score, rewrites the level and score labels, gives each button a new random background
 * color, starts the letter bobbing and saves through File_Manager. The continue button is enabled
 * only while the run has not been continued yet. The replay handler hands off to Main_Manager and
 * counts presses toward an interstitial.
 */
using UnityEngine;

public class GameOver_GUI_Ctrl : MonoBehaviour {
	
	[Header("Parent Class")]
	public Main_Manager m_cMain_Manager;
	public GUI_Manager m_cGUI_Manager;
	public AdmobManager m_cAdmobManager;

	[Header("Sound")]
	public Sound_Manager m_cSoundManager;

	[Header("Letter Effect")]
	public TitleLetter_Effect m_GameOverEffect;
	
	[Header("Texture")]
	public UITexture m_texNoAD_Back;
	public UITexture m_texItem_Back;
	public UITexture m_texContinue_Back;
	public UITexture m_texReplay_Back;
	public UITexture m_texSetup_Back;
	public UITexture m_texHelp_Back;
	public UITexture m_texFace_Back;

	[Header("Buttons")]
	public UIButton m_btnNoAD;
	public UIButton m_btnItem;
	public UIButton m_btnContinue;
	public UIButton m_btnReplay;
	public UIButton m_btnSetup;
	public UIButton m_btnHelp;
	public UIButton m_btnFace;
	
	[Header("Labels")]
	public UILabel m_lbGameOver;
	public UILabel m_lbBestScore;
	public UILabel m_lbScore;
	public UILabel m_lbLevel;
	

	public void Initialize(){

		m_lbGameOver.text = "GAME OVER";
		m_lbLevel.text = "LEVEL " + Data_Manager.m_nLevel.ToString();
		m_lbScore.text = "SCORE " + Data_Manager.m_nScore.ToString();
		m_lbBestScore.text = "BEST SCORE\n" + Data_Manager.m_nBestScore.ToString();
	}
	
	public void Req_Update_GUI(){

		if( Data_Manager.m_bIsContinue ){
			m_btnContinue.isEnabled = false;
		}
		else{
			m_btnContinue.isEnabled = true;
		}

		//게임이 끝났을때 Best Score 를 업데이트해준다
		if( Data_Manager.m_nScore > Data_Manager.m_nBestScore ){
			Data_Manager.m_nBestScore = Data_Manager.m_nScore;
		}

		m_lbLevel.text = "LEVEL " + Data_Manager.m_nLevel.ToString();
		m_lbScore.text = "SCORE " + Data_Manager.m_nScore.ToString();
		m_lbBestScore.text = "BEST SCORE\n" + Data_Manager.m_nBestScore.ToString();
		
		m_texNoAD_Back.color = Data_Manager.Get_RandomColor();
		m_texItem_Back.color = Data_Manager.Get_RandomColor();
		m_texContinue_Back.color = Data_Manager.Get_RandomColor();
		m_texReplay_Back.color = Data_Manager.Get_RandomColor();
		m_texSetup_Back.color = Data_Manager.Get_RandomColor();
		m_texHelp_Back.color = Data_Manager.Get_RandomColor();
		m_texFace_Back.color = Data_Manager.Get_RandomColor();
		
		// Copying each texture color into the button's defaultColor keeps the button's normal tint
		// matching its new background.
		m_btnNoAD.defaultColor = m_texNoAD_Back.color;
		m_btnItem.defaultColor = m_texItem_Back.color;
		m_btnContinue.defaultColor = m_texContinue_Back.color;
		m_btnReplay.defaultColor = m_texReplay_Back.color;
		m_btnSetup.defaultColor = m_texSetup_Back.color;
		m_btnHelp.defaultColor = m_texHelp_Back.color;
		m_btnFace.defaultColor = m_texFace_Back.color;

		m_GameOverEffect.Req_Start_Effect();

		// Saving after the best-score update stores the new best; a score equal to the best leaves
		// the best unchanged.
		File_Manager.Save_Info();
	}

	/************************************************************/
	//											EVENT 											//
	/************************************************************/
	
	public void Evt_Replay_Btn(){

		// Disabled at once so continue cannot be pressed while the replay starts.
		m_btnContinue.isEnabled = false;

		m_cSoundManager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);
		m_cMain_Manager.Evt_Replay_Btn();

		// m_nADBtnCnt is shared with Pause_GUI_Ctrl.Evt_Yes_Btn. Starting from 0, the third press
		// counted across both buttons reaches 3, shows an interstitial and resets the count to 0.
		Data_Manager.m_nADBtnCnt++;
		if( Data_Manager.m_nADBtnCnt >= 3 ){
			m_cAdmobManager.Req_Show_Interstitial();
			Data_Manager.m_nADBtnCnt = 0;
		}	
	}
	
	public void Evt_FaceBook_Btn(){
		m_cSoundManager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);
		Application.OpenURL("https://www.facebook.com/torrira");
	}
	
}
