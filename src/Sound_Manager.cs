/*
 * Plays the looping background music and two one-shot effects, each gated by a switch in
 * Data_Manager. Main_Scene sets the AudioSources and clips before use.
 */
using UnityEngine;

public class Sound_Manager : MonoBehaviour {

	[Header("Audio Source")]
	public AudioSource m_asBGM;
	public AudioSource m_asEffect;

	[Header("Audio Clip")]
	public AudioClip m_clipBTN;
	public AudioClip m_clipALARM;


	public void Initialize(){

		if( Data_Manager.m_bMusicOn ){
			m_asBGM.Play();
		}
		else{
			m_asBGM.Stop();
		}
	}

	public void Req_Play_Music( Data_Manager.SOUND_KIND nKind ){

		// The isPlaying check keeps a repeated request from restarting the music from the
		// beginning.
		if( Data_Manager.m_bMusicOn && !m_asBGM.isPlaying ){
			m_asBGM.Play();
		}
	}

	public void Req_Stop_Music( Data_Manager.SOUND_KIND nKind ){
		m_asBGM.Stop();
	}

	public void Req_Play_Sound( Data_Manager.SOUND_KIND nKind ){

		if( !Data_Manager.m_bSoundOn ){
			return;
		}

		switch( nKind ){
			case Data_Manager.SOUND_KIND.BTN:
				m_asEffect.PlayOneShot( m_clipBTN );
				break;

			case Data_Manager.SOUND_KIND.ALARM:
				m_asEffect.PlayOneShot( m_clipALARM );
				break;
		}
	}
}
