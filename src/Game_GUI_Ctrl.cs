/*
 * Keeps the in-game HUD in step with the static game state in Data_Manager. Each update pushes
 * level, score, remaining time, level progress, fever gauge and item counts into two parallel
 * widget sets, one under m_objAD_GUI and one under m_objNO_AD_GUI, so whichever set
 * Req_Activate_Ctrl shows is already current. Initialize also repositions the no-ad level and
 * fever bars from the main camera's view into GUI camera space; Initialize_Replay does the same
 * refresh without moving them. Pause and resume switch the buttons, and resume recomputes item
 * buttons from their counts.
 */
using UnityEngine;

public class Game_GUI_Ctrl : MonoBehaviour {

    [Header("Camera")]
    public Camera m_MainCamera;
    public Camera m_GUICamera;

    [Header("Parent Class")]
    public Main_Manager m_cMain_Manager;
    public GUI_Manager m_cGUI_Manager;

    [Header("Labels")]
    public UILabel m_lbRemoveTouchTrape;
    public UILabel m_lbRemoveTimeTrap;
    public UILabel m_lbAddTime;

    [Header("Texture")]
    public UITexture m_texPause_Back;
    public UITexture m_texHelp_Back;

    [Header("Buttons")]
    public UIButton m_btnRemoveTouchTrap;
    public UIButton m_btnRemoveTimeTrap;
    public UIButton m_btnAddTime;
    public UIButton m_btnPauseGame;
    public UIButton m_btnHelp;

    [Header("AD_GUI")]
    public UIProgressBar m_barLimitTime;
    public UIProgressBar m_barLevelUp;
    public UIProgressBar m_barFeverGage;
    public UILabel m_lbScore;
    public UILabel m_lbLevel;
    public UILabel m_lbTime;

    [Header("NO_AD_GUI")]
    public UIProgressBar m_barLimitTime_2;
    public UIProgressBar m_barLevelUp_2;
    public UIProgressBar m_barFeverGage_2;
    public UILabel m_lbScore_2;
    public UILabel m_lbLevel_2;
    public UILabel m_lbTime_2;

    [Header("Object")]
    public GameObject m_objAD_GUI;
    public GameObject m_objNO_AD_GUI;

    public void Initialize() {
        m_lbLevel.text = "LV" + Data_Manager.m_nLevel.ToString();
        m_lbLevel_2.text = "LV" + Data_Manager.m_nLevel.ToString();

        m_lbScore.text = Data_Manager.m_nScore.ToString();
        m_lbScore_2.text = Data_Manager.m_nScore.ToString();

        // Bar placement depends only on the camera and screen size, so it runs here but not in
        // Initialize_Replay.
        Init_FeverBar_Coordinate();
        Init_LevelBar_Coordinate();

        Update_LimitTime_GUI();
        Update_LevelBar_GUI();
        Update_Fever_GUI();
        Update_ItemBtns();
    }

    public void Initialize_Replay() {
        m_lbLevel.text = "LV" + Data_Manager.m_nLevel.ToString();
        m_lbLevel_2.text = "LV" + Data_Manager.m_nLevel.ToString();

        m_lbScore.text = Data_Manager.m_nScore.ToString();
        m_lbScore_2.text = Data_Manager.m_nScore.ToString();

        Update_LimitTime_GUI();
        Update_LevelBar_GUI();
        Update_Fever_GUI();
        Update_ItemBtns();
    }

    public void Req_Activate_Ctrl() {
        // The banner request runs on both branches; only the non-NoAD branch also activates the
        // AD_Manager banner.
        m_cMain_Manager.m_cAdmobManager.Req_Show_Banner();

        if (Data_Manager.m_bNoAD) {
            m_objAD_GUI.SetActive(false);
            m_objNO_AD_GUI.SetActive(true);
        } else {
            AD_Manager.instance.Req_Activate_Banner();
            m_objAD_GUI.SetActive(true);
            m_objNO_AD_GUI.SetActive(false);
        }

        m_texPause_Back.color = Data_Manager.Get_RandomColor();
        m_texHelp_Back.color = Data_Manager.Get_RandomColor();

        // The idle button tint is copied from the freshly randomised background so each button
        // matches its panel.
        m_btnPauseGame.defaultColor = m_texPause_Back.color;
        m_btnHelp.defaultColor = m_texHelp_Back.color;

        m_btnPauseGame.isEnabled = true;

        this.gameObject.SetActive(true);
    }

    public void Req_Deactivate_Ctrl() {
        // The banner is deactivated only when it was activated, which mirrors the NoAD check in
        // Req_Activate_Ctrl.
        if (!Data_Manager.m_bNoAD) {
            AD_Manager.instance.Req_Deactivate_Banner();
        }
        this.gameObject.SetActive(false);
    }

    public void Req_Update_GameGUI() {
        m_lbLevel.text = "LV" + Data_Manager.m_nLevel.ToString();
        m_lbLevel_2.text = "LV" + Data_Manager.m_nLevel.ToString();

        m_lbScore.text = Data_Manager.m_nScore.ToString();
        m_lbScore_2.text = Data_Manager.m_nScore.ToString();

        Update_LimitTime_GUI();
        Update_LevelBar_GUI();
        Update_Fever_GUI();
        Update_ItemBtns();
    }

    /// <summary>
    /// Disables every gameplay button; Req_ResumeGame undoes this.
    /// </summary>
    public void Req_PauseGame() {
        m_btnRemoveTouchTrap.isEnabled = false;
        m_btnRemoveTimeTrap.isEnabled = false;
        m_btnAddTime.isEnabled = false;
        m_btnPauseGame.isEnabled = false;
    }

    public void Req_ResumeGame() {
        m_btnPauseGame.isEnabled = true;
        // Item buttons are not simply re-enabled; their state is recomputed so a button with zero
        // stock stays disabled.
        Update_ItemBtns();
    }

    /// <summary>
    /// Places the no-ad level bar 5% of the view width in from the left edge and 14.5% of the
    /// height up from the bottom. Example: orthographicSize 5 on a 16:9 screen gives height 10 and
    /// width 17.78, so the point is (-8.0, -3.55). That world point is converted to screen pixels,
    /// then into the GUI camera's world space, and z is zeroed.
    /// </summary>
    private void Init_LevelBar_Coordinate() {
        float fHeight = m_MainCamera.orthographicSize * 2;
        float fWidth = (float)Screen.width / Screen.height * fHeight;

        float fLeftPos = 0 - (fWidth / 2) + fWidth * 0.05f;
        float fDownPos = 0 - (fHeight / 2) + fHeight * 0.145f;

        Vector2 v2TargetPos = m_MainCamera.WorldToScreenPoint(new Vector3(fLeftPos, fDownPos, 0));
        Vector3 v3FinalPos = m_GUICamera.ScreenToWorldPoint(v2TargetPos);
        v3FinalPos.z = 0;

        m_barLevelUp_2.transform.position = v3FinalPos;
    }

    /// <summary>
    /// Mirrors Init_LevelBar_Coordinate on the right side: 5% in from the right edge, at the same
    /// height, applied to the no-ad fever bar.
    /// </summary>
    private void Init_FeverBar_Coordinate() {
        float fHeight = m_MainCamera.orthographicSize * 2;
        float fWidth = (float)Screen.width / Screen.height * fHeight;

        float fRightPos = (fWidth / 2) - fWidth * 0.05f;
        float fDownPos = 0 - (fHeight / 2) + fHeight * 0.145f;

        Vector2 v2TargetPos = m_MainCamera.WorldToScreenPoint(new Vector3(fRightPos, fDownPos, 0));
        Vector3 v3FinalPos = m_GUICamera.ScreenToWorldPoint(v2TargetPos);
        v3FinalPos.z = 0;

        m_barFeverGage_2.transform.position = v3FinalPos;
    }

    private void Update_LimitTime_GUI() {

        // Splits seconds into minutes and seconds; 75 displays as "01:15".
        int nMin = Data_Manager.m_nLimitTime / 60;
        int nSec = Data_Manager.m_nLimitTime % 60;

        m_lbTime.text = string.Format("{0:00}:{1:00}", nMin, nSec);
        m_lbTime_2.text = string.Format("{0:00}:{1:00}", nMin, nSec);

        // The bar treats 40 seconds as full, so 20 seconds left shows 0.5.
        m_barLimitTime.value = (float)Data_Manager.m_nLimitTime / 40;
        m_barLimitTime_2.value = (float)Data_Manager.m_nLimitTime / 40;
    }

    private void Update_LevelBar_GUI() {
        // A level needs level*10 pops; at level 3, 15 pops gives 0.5. The float cast keeps this
        // from being integer division.
        float fValue = ((float)Data_Manager.m_nPop_Cnt / (Data_Manager.m_nLevel * 10));
        m_barLevelUp.value = fValue;
        m_barLevelUp_2.value = fValue;
    }

    private void Update_Fever_GUI() {
        // During fever time the gauge is left as it is rather than tracking the trap count.
        if(!Data_Manager.m_bFeverTime) {
            // 100 removed traps fill the gauge; 25 gives 0.25.
            float fValue = (float)Data_Manager.m_nTrapRemoveCnt / 100;
            m_barFeverGage.value = fValue;
            m_barFeverGage_2.value = fValue;
        }
    }

    private void Update_ItemBtns() {
        m_lbRemoveTouchTrape.text = Data_Manager.m_nRemoveTouchTrap_Cnt.ToString();
        m_lbRemoveTimeTrap.text = Data_Manager.m_nRemoveTimeTrap_Cnt.ToString();
        m_lbAddTime.text = Data_Manager.m_nAddTime_Cnt.ToString();

        // A count of zero or below disables the item; its label still shows the number.
        if(Data_Manager.m_nRemoveTouchTrap_Cnt <= 0) {
            m_btnRemoveTouchTrap.isEnabled = false;
        } else {
            m_btnRemoveTouchTrap.isEnabled = true;
        }

        if(Data_Manager.m_nRemoveTimeTrap_Cnt <= 0) {
            m_btnRemoveTimeTrap.isEnabled = false;
        } else {
            m_btnRemoveTimeTrap.isEnabled = true;
        }

        if(Data_Manager.m_nAddTime_Cnt <= 0) {
            m_btnAddTime.isEnabled = false;
        } else {
            m_btnAddTime.isEnabled = true;
        }
    }
}
