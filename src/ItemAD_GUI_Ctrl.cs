/*
 * Shows the reward-item panel and turns each item button into an ad request. The touch, bomb and
 * time buttons pass their AD_REQUEST kind to Main_Manager, which forwards it to AD_Manager. The
 * item is granted only when Main_Manager.Evt_AD_Finished receives that kind back.
 */
using UnityEngine;

public class ItemAD_GUI_Ctrl : MonoBehaviour {

	[Header("Sound")]
	public Sound_Manager m_cSoundManager;

	[Header("Reference Class")]
	public Main_Manager m_cMainManager;
	
	[Header("Textures")]
	public UITexture m_texCancel_Back;

	[Header("Buttons")]
	public UIButton m_btnCancel;

	
	public void Req_Activate_Ctrl(){
		m_texCancel_Back.color = Data_Manager.Get_RandomColor();
		m_btnCancel.defaultColor = m_texCancel_Back.color;
		gameObject.SetActive(true);
	}

	public void Evt_Cancel_Btn(){
		m_cSoundManager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);
		// Cancel only hides the panel; no ad is requested.
		gameObject.SetActive(false);
	}

	public void Evt_GetTouch_Btn(){
		m_cSoundManager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);
		m_cMainManager.Evt_Get_Item_Btn(Data_Manager.AD_REQUEST.REWARD_TOUCH_ITEM);
	}
	public void Evt_GetBomb_Btn(){
		m_cSoundManager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);
		m_cMainManager.Evt_Get_Item_Btn(Data_Manager.AD_REQUEST.REWARD_BOMB_ITEM);
	}
	public void Evt_GetTime_Btn(){
		m_cSoundManager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);
		m_cMainManager.Evt_Get_Item_Btn(Data_Manager.AD_REQUEST.REWARD_TIME_ITEM);
	}

}
