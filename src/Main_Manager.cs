/*
 * Starts every manager in order on Start, resets state for a replay or a return to the main menu,
 * and routes game and button events between Game_Manager, GUI_Manager and the ad and purchase
 * managers. Each ad request goes to AD_Manager, and its effect runs only when Evt_AD_Finished is
 * called with the same kind.
 */
using UnityEngine;

public class Main_Manager : MonoBehaviour {

	[Header("Child Class")]
	public Game_Manager m_cGame_Manger;
	public GUI_Manager m_cGUI_Manager;
	public Sound_Manager m_cSoundManager;
	public AD_Manager m_cADManager;
	public InApp_Manager m_cInAppManager;
	public AdmobManager m_cAdmobManager;
	


	public void Start(){
		Initialize();
	}
	
	private void Initialize(){

		// Data_Manager is set up and saved info is loaded before the managers initialize, because
		// GUI controls such as GameOver_GUI_Ctrl and Setup_GUI_Ctrl read Data_Manager values in
		// their Initialize.
		Data_Manager.Initialize();
		File_Manager.Load_Info();

		m_cGame_Manger.Initialize();
		m_cGUI_Manager.Initialize();
		m_cSoundManager.Initialize();

		
		m_cADManager.Initialize();
		m_cInAppManager.Initialize();

		m_cAdmobManager.InitAdmob();
	}

	public void Initialize_Replay(){
		
		Data_Manager.Initialize_Replay();

		m_cGame_Manger.Initialize_Replay();
		m_cGUI_Manager.Initialize_Replay();

		m_cSoundManager.Initialize();
	}

	public void Initialize_MainMenu(){

		Data_Manager.Initialize_MainMenu();

		m_cGUI_Manager.Initialize_MainMenu();
		m_cGame_Manger.Initialize_Replay();
		m_cSoundManager.Initialize();
	}


	
	/************************************************************/
	//											EVENT 											//
	/************************************************************/

	public void Evt_Update_GameGUI(){
		m_cGUI_Manager.Req_Update_GameGUI();
	}
	
	
	public void Evt_GameOver(){
		m_cGUI_Manager.Req_GameOver();
	}

	public void Evt_GamePause(){
		m_cGUI_Manager.Req_PauseGame();
	}

	public void Evt_GameResume(){
		m_cGUI_Manager.Req_ResumeGame();
		m_cGame_Manger.Req_ResumeGame();
	}

	public void Evt_Continue_Btn(){
		m_cADManager.Req_Activate_AD(Data_Manager.AD_REQUEST.CONTINUE_GAME);
	}
	
	public void Evt_Replay_Btn(){

		if( Data_Manager.m_bNoAD ){
			Initialize_Replay();
		}
		else{	
			// Without no-ad, replays are free while the count is below 3. Starting from 0, presses
			// one to three replay at once; the fourth press resets the count and requests an ad,
			// and the replay then runs from Evt_AD_Finished.
			if( Data_Manager.m_nReplayCnt < 3 ){
				Data_Manager.m_nReplayCnt++;
				Initialize_Replay();
			}
			else if( Data_Manager.m_nReplayCnt >= 3 ){
				Data_Manager.m_nReplayCnt = 0;
				m_cADManager.Req_Activate_AD(Data_Manager.AD_REQUEST.REPLAY);
			}
		}
	}

	public void Evt_Get_Item_Btn( Data_Manager.AD_REQUEST Request ){
		m_cADManager.Req_Activate_AD( Request );
	}
	
	public void Evt_NoAD_Btn(){
		m_cInAppManager.Req_NoAdd_Purchase();
	}

	public void Evt_AD_Finished( Data_Manager.AD_REQUEST ReqKind ){

		switch( ReqKind ){

			case Data_Manager.AD_REQUEST.CONTINUE_GAME:
				m_cGame_Manger.Req_Continue_Game();
				m_cGUI_Manager.Req_Continue_Game();
				break;
			
			case Data_Manager.AD_REQUEST.REWARD_TOUCH_ITEM:
			case Data_Manager.AD_REQUEST.REWARD_BOMB_ITEM:
			case Data_Manager.AD_REQUEST.REWARD_TIME_ITEM:
				m_cGame_Manger.Req_Get_Item( ReqKind );
				break;

			case Data_Manager.AD_REQUEST.REPLAY:
				Initialize_Replay();
				break;
		}
	}
}
