/*
 * Holds the game's state in static fields that the whole program shares. Initialize resets
 * everything through Initialize_MainMenu, which runs Initialize_Replay and then sets READY.
 * Initialize_Replay clears only one round's values, so items, settings, best score, the continue
 * flag and ad counters outlive a replay. hexToColor turns a hex string into a Color, and
 * Get_RandomColor passes it a random table entry.
 */
using UnityEngine;

public static class Data_Manager {

	public enum GAME_STATE { READY, PLAYING, PAUSE, GAMEOVER }
	public enum SOUND_KIND { BGM, BTN, ALARM }
	public enum BALLOON_KIND { NONE, BALLOON, BONUS_BOMB, TOUCH_BOMB, TIME_BOMB, STONE, ADD_TIME }
	public enum AD_REQUEST { CONTINUE_GAME, REWARD_TOUCH_ITEM, REWARD_BOMB_ITEM, REWARD_TIME_ITEM, REPLAY }

	// Game
	public static GAME_STATE m_nGameState;
	public static int m_nScore;
	public static int m_nBestScore;
	public static int m_nLevel;
	public static int m_nPop_Cnt;
	public static int m_nLimitTime;
	public static int m_nBalloon_Cnt;
	public static int m_nTrapRemoveCnt;
	public static bool m_bIsContinue;

	// Fever Time
	public static bool m_bFeverTime;
	public static float m_fFeverTime;

	// Items
	public static int m_nRemoveTouchTrap_Cnt;
	public static int m_nRemoveTimeTrap_Cnt;
	public static int m_nAddTime_Cnt;

	// Setup
	public static bool m_bSoundOn;
	public static bool m_bMusicOn;
	public static bool m_bNoAD;

	// AD Counter
	public static int m_nReplayCnt;
	public static int m_nADBtnCnt;

	/// <summary>
	/// There are ten entries of six digits each, so every balloon colour comes out with alpha 1.
	/// </summary>
	private static readonly string[] m_arrBalloonColors = { "EF6678", "D9A9FF", "93E842", "66D7FF", "FFD54D",
	                                                         "FF7E3E", "5A5AFF", "FF4DCD", "05AA00", "BF0025" };


	/************************************************************/
	//                                INITIALIZE                                  //
	/************************************************************/

	public static void Initialize(){

		Initialize_MainMenu();

		m_nRemoveTouchTrap_Cnt = 0;
		m_nRemoveTimeTrap_Cnt = 0;
		m_nAddTime_Cnt = 0;

		m_bSoundOn = true;
		m_bMusicOn = true;
		m_bNoAD = false;
		m_bIsContinue = false;
		m_nBestScore = 0;

		m_nReplayCnt = 0;
		m_nADBtnCnt = 0;
	}

	public static void Initialize_Replay(){

		m_nScore = 0;
		m_nLevel = 1;
		m_nPop_Cnt = 0;
		m_nLimitTime = 40;
		m_nBalloon_Cnt = 0;
		m_nTrapRemoveCnt = 0;

		m_bFeverTime = false;
		m_fFeverTime = 0.0f;
	}

	public static void Initialize_MainMenu(){

		Initialize_Replay();

		m_nGameState = GAME_STATE.READY;
	}

	public static void Clear_Memory(){
		// Forces a full collection at once, which can stall the frame it runs in.
		System.GC.Collect();
	}

	/// <summary>
	/// Reads two hex digits per channel and divides by 255, so "80" gives 128 / 255, about 0.502.
	/// Alpha is read only from eight or more characters and is 1 otherwise. Fewer than six
	/// characters make Substring throw, and a non-hex digit makes Convert.ToByte throw.
	/// </summary>
	public static Color hexToColor( string hex ){

		float r = System.Convert.ToByte( hex.Substring(0, 2), 16 ) / 255.0f;
		float g = System.Convert.ToByte( hex.Substring(2, 2), 16 ) / 255.0f;
		float b = System.Convert.ToByte( hex.Substring(4, 2), 16 ) / 255.0f;
		float a = 1.0f;

		if( hex.Length >= 8 ){
			a = System.Convert.ToByte( hex.Substring(6, 2), 16 ) / 255.0f;
		}

		return new Color(r, g, b, a);
	}

	public static Color Get_RandomColor(){
		// Random.Range with int arguments excludes its upper bound, so the index runs from 0 to 9.
		return hexToColor( m_arrBalloonColors[ Random.Range(0, m_arrBalloonColors.Length) ] );
	}
}
