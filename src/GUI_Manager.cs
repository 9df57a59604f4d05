/*
 * Switches which GUI panels are shown and keeps Data_Manager.m_nGameState and m_bIsContinue in
 * step with them. Main_Manager calls the Initialize and Req_ methods. The Evt_ button handlers
 * play the click sound, then show or hide panels or pass the request up to Main_Manager. The game
 * panel comes up on start, replay or continue, and game over hides it and shows the game-over
 * panel one second later.
 */
using UnityEngine;

public class GUI_Manager : MonoBehaviour {
	
	[Header("Parent Class")]
	public Main_Manager m_cMain_Manager;

	[Header("Refernce Class")]
	public Sound_Manager m_cSound_Manager;
	
	[Header("Child Class")]
	public Title_GUI_Ctrl m_cTitle_GUI_Ctrl;
	public Game_GUI_Ctrl m_cGame_GUI_Ctrl;
	public GameOver_GUI_Ctrl m_cGameOver_GUI_Ctrl;
	public Setup_GUI_Ctrl m_cSetup_GUI_Ctrl;
	public ItemAD_GUI_Ctrl m_cItemAD_GUI_Ctrl;
	public Pause_GUI_Ctrl m_cPause_GUI_Ctrl;
	public Help_GUI_Ctrl m_cHelp_GUI_Ctrl;
	
	
	/************************************************************/
	//                                INITIALIZE                                  //
	/************************************************************/
	

	public void Initialize(){

		// Only the title, game, game-over and setup panels get their own Initialize here; the
		// item, pause and help panels are only hidden, and they set themselves up when they are
		// activated.
		m_cTitle_GUI_Ctrl.Initialize();
		m_cTitle_GUI_Ctrl.gameObject.SetActive(true);

		m_cGame_GUI_Ctrl.Initialize();
		m_cGame_GUI_Ctrl.gameObject.SetActive(false);

		m_cGameOver_GUI_Ctrl.Initialize();
		m_cGameOver_GUI_Ctrl.gameObject.SetActive(false);

		m_cSetup_GUI_Ctrl.Initialize();
		m_cSetup_GUI_Ctrl.gameObject.SetActive(false);

		m_cItemAD_GUI_Ctrl.gameObject.SetActive(false);
		m_cPause_GUI_Ctrl.gameObject.SetActive(false);
		m_cHelp_GUI_Ctrl.gameObject.SetActive(false);
	}

	public void Initialize_Replay(){

		// Clearing the flag re-enables the continue button at the next game over, because
		// GameOver_GUI_Ctrl.Req_Update_GUI disables that button while the flag is true.
		Data_Manager.m_bIsContinue = false;

		m_cGame_GUI_Ctrl.Initialize_Replay();

		m_cSetup_GUI_Ctrl.gameObject.SetActive(false);
		m_cGameOver_GUI_Ctrl.gameObject.SetActive(false);
		m_cItemAD_GUI_Ctrl.gameObject.SetActive(false);
		m_cPause_GUI_Ctrl.gameObject.SetActive(false);

		m_cGame_GUI_Ctrl.Req_Activate_Ctrl();

		Data_Manager.m_nGameState = Data_Manager.GAME_STATE.PLAYING;
	}

	public void Initialize_MainMenu(){

		Data_Manager.m_bIsContinue = false;

		m_cGame_GUI_Ctrl.Initialize_Replay();
		m_cGame_GUI_Ctrl.Req_Deactivate_Ctrl();

		m_cPause_GUI_Ctrl.gameObject.SetActive(false);
		m_cTitle_GUI_Ctrl.Req_Activate_Ctrl();
	}


	public void Req_Update_GameGUI(){
		m_cGame_GUI_Ctrl.Req_Update_GameGUI();
	}

	public void Req_GameOver(){

		// Loads an interstitial through AD_Manager only when isInterstitialReady reports none
		// ready, so a ready one is not loaded again.
		if( !AD_Manager.instance.isInterstitialReady(string.Empty) )
		{
			AD_Manager.instance.LoadIntersTitial();
		}

		Data_Manager.m_nGameState = Data_Manager.GAME_STATE.GAMEOVER;

		m_cGame_GUI_Ctrl.Req_Deactivate_Ctrl();

		// Invoke finds the method by its name, so renaming Activate_GameOver_GUI breaks the
		// delayed display; the state is already GAMEOVER during the one-second gap.
		Invoke("Activate_GameOver_GUI", 1.0f);
	}
	
	public void Req_Continue_Game(){

		// Marks the run as continued so the continue button is disabled at the next game over.
		// This allows one continue per run until a replay or a main-menu reset clears the flag.
		Data_Manager.m_bIsContinue = true;

		m_cSetup_GUI_Ctrl.gameObject.SetActive(false);
		m_cGameOver_GUI_Ctrl.gameObject.SetActive(false);
		m_cItemAD_GUI_Ctrl.gameObject.SetActive(false);
		m_cPause_GUI_Ctrl.gameObject.SetActive(false);

		m_cGame_GUI_Ctrl.Req_Activate_Ctrl();

		Data_Manager.m_nGameState = Data_Manager.GAME_STATE.PLAYING;
	}

	public void Req_PauseGame(){
		m_cPause_GUI_Ctrl.Req_Activate_Ctrl();
		m_cGame_GUI_Ctrl.Req_PauseGame();
	}

	/// <summary>
	/// Only the game panel is told here; the pause panel hides itself in Pause_GUI_Ctrl.Evt_No_Btn
	/// before resume is requested.
	/// </summary>
	public void Req_ResumeGame(){
		m_cGame_GUI_Ctrl.Req_ResumeGame();
	}
	
	/************************************************************/
	//											EVENT 											//
	/************************************************************/

	public void Evt_Start(){

		m_cSetup_GUI_Ctrl.gameObject.SetActive(false);
		m_cTitle_GUI_Ctrl.gameObject.SetActive(false);

		m_cGame_GUI_Ctrl.Req_Activate_Ctrl();

		Data_Manager.m_nGameState = Data_Manager.GAME_STATE.PLAYING;
	}
	
	public void Evt_SetupBtn(){

		m_cSound_Manager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);

		m_cItemAD_GUI_Ctrl.gameObject.SetActive(false);
		m_cPause_GUI_Ctrl.gameObject.SetActive(false);
		m_cSetup_GUI_Ctrl.Req_Activate_Ctrl();
	}
	
	public void Evt_Get_Item_Btn(){

		m_cSound_Manager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);

		m_cSetup_GUI_Ctrl.gameObject.SetActive(false);
		m_cItemAD_GUI_Ctrl.Req_Activate_Ctrl();
	}
	
	public void Evt_Continue_Btn(){
		m_cSound_Manager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);
		m_cMain_Manager.Evt_Continue_Btn();
	}
	
	public void Evt_NoAD_Btn(){
		
		m_cSound_Manager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);

		m_cSetup_GUI_Ctrl.gameObject.SetActive(false);
		m_cMain_Manager.Evt_NoAD_Btn();
	}
	
	public void Evt_Help_Btn(){

		m_cSound_Manager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);

		m_cSetup_GUI_Ctrl.gameObject.SetActive(false);
		m_cItemAD_GUI_Ctrl.gameObject.SetActive(false);
		m_cPause_GUI_Ctrl.gameObject.SetActive(false);

		
		// Help opened during play pauses the game and passes true, so closing help restores
		// PLAYING; opened from any other state, help leaves the state unchanged.
		if( Data_Manager.m_nGameState == Data_Manager.GAME_STATE.PLAYING ){
			Data_Manager.m_nGameState = Data_Manager.GAME_STATE.PAUSE;
			m_cHelp_GUI_Ctrl.Req_Activate_Ctrl(true);
		}
		else{
			m_cHelp_GUI_Ctrl.Req_Activate_Ctrl(false);
		}
	}
	
	/************************************************************/
	//												TIMER 										//
	/************************************************************/
	
	public void Activate_GameOver_GUI(){
		m_cMain_Manager.m_cAdmobManager.Req_Hide_Banner();

		m_cGameOver_GUI_Ctrl.Req_Update_GUI();
		m_cGameOver_GUI_Ctrl.gameObject.SetActive(true);
	}
}
