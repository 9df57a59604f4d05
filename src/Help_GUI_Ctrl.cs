/*
 * Shows a two-page help panel with randomly colored buttons. The page button swaps the visible
 * page and mirrors the arrow. Closing hides both pages and, if help was opened during play, sets
 * the game state back to PLAYING.
 */
using UnityEngine;

public class Help_GUI_Ctrl : MonoBehaviour {

	[Header("Sound")]
	public Sound_Manager m_cSoundManager;

	[Header("Textures")]
	public UITexture m_texClose_Back;
	public UITexture m_texPage;
	public UITexture m_texPage_Arrow;

	[Header("Buttons")]
	public UIButton m_btnClose;
	public UIButton m_btnPage;

	[Header("Page")]
	public GameObject m_objPage_1;
	public GameObject m_objPage_2;

	/// <summary>
	/// True when GUI_Manager opened help during play and set the state to PAUSE, so closing must
	/// undo that.
	/// </summary>
	private bool m_bPlaying; 
	private bool m_bPage_1;

	public void Req_Activate_Ctrl(bool bPlaying = false){
		m_bPlaying = bPlaying;
		m_bPage_1 = true;

		m_objPage_1.SetActive( true );
		m_objPage_2.SetActive( false );

		m_texClose_Back.color = Data_Manager.Get_RandomColor();
		m_texPage.color = Data_Manager.Get_RandomColor();

		m_btnClose.defaultColor = m_texClose_Back.color;
		m_btnPage.defaultColor = m_texPage.color;

		gameObject.SetActive(true);
	}

	public void Evt_Page_Btn(){

		// m_bPage_1 records which page is shown, so each press toggles between the two pages.
		if( m_bPage_1 ){
			m_bPage_1 = false;

			m_objPage_1.SetActive( false );
			m_objPage_2.SetActive( true );

			m_texPage_Arrow.flip = UIBasicSprite.Flip.Horizontally;
		}
		else{
			m_bPage_1 = true;

			m_objPage_1.SetActive( true );
			m_objPage_2.SetActive( false );

			m_texPage_Arrow.flip = UIBasicSprite.Flip.Nothing;
		}
	}

	public void Evt_Close_Btn(){
		m_cSoundManager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);

		if( m_bPlaying ){
			Data_Manager.m_nGameState = Data_Manager.GAME_STATE.PLAYING;
		}

		m_objPage_1.SetActive( false );
		m_objPage_2.SetActive( false );

		gameObject.SetActive(false);
	}

}
