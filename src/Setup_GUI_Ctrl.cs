/*
 * Settings panel for music and sound effects: each button flips a Data_Manager flag, redraws the
 * off markers and saves through File_Manager. Initialize only matches the markers to the loaded
 * flags, and the colors are randomized each time the panel opens.
 */
using UnityEngine;

public class Setup_GUI_Ctrl : MonoBehaviour {

	[Header("Sound")]
	public Sound_Manager m_cSoundManager;

	[Header("Gameobject")]
	public GameObject m_objSoundOff;
	public GameObject m_objEffectOff;
	
	[Header("Textures")]
	public UITexture m_texSound_Back;
	public UITexture m_texEffect_Back;
	public UITexture m_texCancel_Back;
	
	[Header("Buttons")]
	public UIButton m_btnSound;
	public UIButton m_btnEffect;
	public UIButton m_btnCancel;


	public void Initialize(){
		Update_GUI();
	}

	public void Req_Activate_Ctrl(){

		m_texSound_Back.color = Data_Manager.Get_RandomColor();
		m_texEffect_Back.color = Data_Manager.Get_RandomColor();
		m_texCancel_Back.color = Data_Manager.Get_RandomColor();

		m_btnSound.defaultColor = m_texSound_Back.color;
		m_btnEffect.defaultColor = m_texEffect_Back.color;
		m_btnCancel.defaultColor = m_texCancel_Back.color;

		gameObject.SetActive(true);
	}

	/// <summary>
	/// An off marker is shown exactly when its flag is false; m_objSoundOff follows m_bMusicOn and
	/// m_objEffectOff follows m_bSoundOn.
	/// </summary>
	private void Update_GUI(){

		if( Data_Manager.m_bMusicOn ){
			m_objSoundOff.SetActive(false);
		}
		else{
			m_objSoundOff.SetActive(true);
		}

		if( Data_Manager.m_bSoundOn ){
			m_objEffectOff.SetActive(false);
		}
		else{
			m_objEffectOff.SetActive(true);
		}
	}
	
	public void Evt_Sound_Btn(){
		m_cSoundManager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);

		Data_Manager.m_bMusicOn = !Data_Manager.m_bMusicOn;

		// Turning music on while the state is GAMEOVER still stops the background music instead of
		// starting it.
		if( Data_Manager.m_bMusicOn && Data_Manager.m_nGameState != Data_Manager.GAME_STATE.GAMEOVER ){
			m_cSoundManager.Req_Play_Music(Data_Manager.SOUND_KIND.BGM);
		}
		else{
			m_cSoundManager.Req_Stop_Music(Data_Manager.SOUND_KIND.BGM);
		}

		
		Update_GUI();
		// Saved right after each toggle so the choice is kept.
		File_Manager.Save_Info();
	}
	
	public void Evt_Effect_Btn(){
		m_cSoundManager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);

		Data_Manager.m_bSoundOn = !Data_Manager.m_bSoundOn;

		Update_GUI();
		File_Manager.Save_Info();
	}
	
	public void Evt_Cancel_Btn(){
		m_cSoundManager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);
		gameObject.SetActive(false);
	}
}
