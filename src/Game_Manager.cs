/*
 * Runs one round of a balloon-popping game: it lays out the walls and balloon size from the
 * camera, spawns balloons on a timer, turns touches into picks, and counts down the time limit.
 * Round state (score, level, time, item counts, fever) lives in static Data_Manager fields, which
 * this class reads and writes and which Main_Manager redraws through Evt_Update_GameGUI. Four
 * InvokeRepeating timers drive the round; Init_Invokes starts them, while Evt_GameOver and
 * Evt_GamePause_Btn cancel them. Balloons report back through the Evt_ methods, and Effect_Ctrl
 * plays the visuals for each event.
 */
using UnityEngine;

public class Game_Manager : MonoBehaviour {

    [Header("Parent Class")]
    public Main_Manager m_cMain_Manager;

    [Header("Child Class")]
    public Effect_Ctrl m_cEffect_Ctrl;

    [Header("Camera Object")]
    public Camera m_MainCamera;

    [Header("Wall Objects")]
    public GameObject m_objWall_Down;
    public GameObject m_objWall_Left;
    public GameObject m_objWall_Right;

    [Header("Balloon Object")]
    public GameObject m_objBalloonGroup;
    public Balloon_Object m_cBalloon;

    [Header("Sound")]
    public Sound_Manager m_cSoundManager;

    [Header("GUI")]
    public UILabel m_lbScore;
    public UITexture m_texTimebarFore;
    public UIProgressBar m_barFeverGage;

    private float m_fHeight_3D;
    private float m_fWidth_3D;
    private float m_fWall_Left_Pos_X;
    private float m_fWall_Right_Pos_X;
    private float m_fWall_Down_Pos_Y;
    private float m_fBalloon_Size;
    private float m_fBalloon_Size_Rate;
    private Color m_colWallColor;
    private Color m_colAlarmColor;
    private Color m_TimeBarColor;

    /// <summary>
    /// Sets up the round. Init_3D_Coordinate must run before the wall and size steps because they
    /// read the fields it fills.
    /// </summary>
    public void Initialize() {
        // Captures the wall's starting colour before the alarm flashing can change it; every later
        // restore goes back to this value.
        m_colWallColor =  m_objWall_Down.GetComponent<SpriteRenderer>().color;
        m_colAlarmColor = Color.red;

        m_cEffect_Ctrl.Initialize();

        m_objWall_Down.SetActive(true);
        m_objWall_Left.SetActive(true);
        m_objWall_Right.SetActive(true);
        m_objBalloonGroup.SetActive(true);
        // The template balloon stays hidden. It only serves as the source for clones in
        // Invoke_Balloon_Create.
        m_cBalloon.gameObject.SetActive(false);

        Init_3D_Coordinate();
        Init_Wall_Position();
        Init_Balloon_Size();

        Init_Invokes();

        m_TimeBarColor = Data_Manager.hexToColor("97CBFFFF");
    }

    /// <summary>
    /// Clears the old balloons and restarts the timers. It expects the timers to be stopped
    /// already, as Evt_GameOver leaves them, because InvokeRepeating adds another schedule rather
    /// than replacing one.
    /// </summary>
    public void Initialize_Replay() {
        Destroy_Balloons();

        Init_Invokes();

        Data_Manager.Clear_Memory();
    }

    /// <summary>
    /// Touch picking works in three stages: a direct collider hit, then each balloon's own
    /// Req_Picked(wp) test, then the nearest non-trap balloon within 2 world units. Any return
    /// inside the loop stops the frame's remaining touches from being handled.
    /// </summary>
    private void Update() {
        if(Data_Manager.m_nGameState != Data_Manager.GAME_STATE.PLAYING) {
            return;
        }

        if (Application.platform == RuntimePlatform.Android) {
            if (Input.GetKeyUp(KeyCode.Escape)) {
                Evt_GamePause_Btn();
                return;
            }
        }

        Touch[] myTouches = Input.touches;
        if (myTouches.Length > 0) {
            for (int i = 0; i < myTouches.Length; i++) {
                if (myTouches[i].phase == TouchPhase.Began) {
                    // For an orthographic camera, x and y give the world point. Setting z to 0
                    // flattens it onto the 2D plane.
                    Vector3 wp = m_MainCamera.ScreenToWorldPoint(myTouches[i].position);
                    wp.z = 0;
                    Vector2 touchPos = new Vector2(wp.x, wp.y);
                    // A zero direction with zero distance turns the raycast into a point test,
                    // which returns whichever 2D collider lies under the touch.
                    RaycastHit2D hit = Physics2D.Raycast(touchPos, Vector2.zero, 0);
                    if (hit) {
                        // A touch on a wall is swallowed. Because clone names are built from the
                        // template's name, the template must not contain "Wall" or every balloon
                        // would be ignored here.
                        if (hit.transform.gameObject.name.Contains("Wall")) {
                            return;
                        } else {
                            Balloon_Object cBalloon = hit.transform.gameObject.GetComponent<Balloon_Object>();
                            if (cBalloon != null) {
                                cBalloon.Req_Picked();
                                return;
                            }
                        }
                    }

                    // fDist starts at 10, but the < 2 filter below means only balloons closer than
                    // 2 can ever be chosen. Example: balloons at 1.5 and 0.8 → index of the 0.8
                    // one.
                    float fDist = 10;
                    int ChildIndex = -1;
                    for (int j = 0; j < m_objBalloonGroup.transform.childCount; j++) {
                        if (m_objBalloonGroup.transform.GetChild(j).gameObject.GetComponent<Balloon_Object>().Req_Picked(wp)) {
                            return;
                        } else {
                            if (m_objBalloonGroup.transform.GetChild(j).gameObject.GetComponent<Balloon_Object>().Req_NotTrap()) {
                                if (m_objBalloonGroup.transform.GetChild(j).gameObject.GetComponent<Balloon_Object>().Req_GetDist(wp) < 2) {
                                    if (fDist > m_objBalloonGroup.transform.GetChild(j).gameObject.GetComponent<Balloon_Object>().Req_GetDist(wp)) {
                                        fDist = m_objBalloonGroup.transform.GetChild(j).gameObject.GetComponent<Balloon_Object>().Req_GetDist(wp);
                                        ChildIndex = j;
                                    }
                                }
                            }
                        }
                    }
                    if(ChildIndex >= 0) {
                        m_objBalloonGroup.transform.GetChild(ChildIndex).gameObject.GetComponent<Balloon_Object>().Req_Picked();
                    }
                }
            }
        }
    }


    /// <summary>
    /// Adds one item for a rewarded ad. The GUI refresh and save still run for kinds not matched by
    /// the switch.
    /// </summary>
    public void Req_Get_Item(Data_Manager.AD_REQUEST ReqKind) {
        switch(ReqKind) {
            case Data_Manager.AD_REQUEST.REWARD_TOUCH_ITEM:
                Data_Manager.m_nRemoveTouchTrap_Cnt++;
                break;
            case Data_Manager.AD_REQUEST.REWARD_BOMB_ITEM:
                Data_Manager.m_nRemoveTimeTrap_Cnt++;
                break;
            case Data_Manager.AD_REQUEST.REWARD_TIME_ITEM:
                Data_Manager.m_nAddTime_Cnt++;
                break;
        }

        m_cMain_Manager.Evt_Update_GameGUI();
        File_Manager.Save_Info();
    }

    /// <summary>
    /// Refills the clock to the 40 cap, resets every live balloon's bomb timer, and restarts the
    /// timers that game over cancelled.
    /// </summary>
    public void Req_Continue_Game() {

        m_cSoundManager.Req_Play_Music(Data_Manager.SOUND_KIND.BGM);

        Data_Manager.m_nLimitTime = 40;
        Init_TimeBomb_Time();
        Init_Invokes();
    }

    /// <summary>
    /// Runs after Evt_GamePause_Btn. Init_Invokes restarts the fever countdown only if fever was
    /// active, so a paused fever resumes where it stopped.
    /// </summary>
    public void Req_ResumeGame() {

        m_cSoundManager.Req_Play_Music(Data_Manager.SOUND_KIND.BGM);

        Data_Manager.m_nGameState = Data_Manager.GAME_STATE.PLAYING;
        Init_Invokes();
    }

    /// <summary>
    /// Called for each popped balloon. m_nTrapRemoveCnt is not raised in this class; once it
    /// reaches 100, ActivateFeverTime resets it to 0.
    /// </summary>
    public void Evt_Balloon_Explosion(Data_Manager.BALLOON_KIND nKind, Vector3 ExpPos, Color col, bool bNoSound, bool bExploBalloon) {

        Update_Score();

        m_lbScore.color = col;

        m_cEffect_Ctrl.Req_Activate_Balloon_Explosion(nKind, ExpPos, col, bNoSound, bExploBalloon);

        m_cMain_Manager.Evt_Update_GameGUI();

        if (Data_Manager.m_nTrapRemoveCnt >= 100) {
            m_cEffect_Ctrl.Req_Activate_FeverTime_Effect();
            ActivateFeverTime();
        }
    }

    public void Evt_Balloon_Trap(Data_Manager.BALLOON_KIND nKind, Vector3 ExpPos, Color col, bool bNoSound) {
        m_cEffect_Ctrl.Req_Activate_Balloon_Trap(nKind, ExpPos, col, bNoSound);
        m_cMain_Manager.Evt_Update_GameGUI();
    }

    /// <summary>
    /// Stops every timer so no tick runs after game over. It also resets the wall colours, because
    /// the alarm may have left them red.
    /// </summary>
    public void Evt_GameOver() {

        m_cSoundManager.Req_Stop_Music(Data_Manager.SOUND_KIND.BGM);

        CancelInvoke("Invoke_Limit_Time");
        CancelInvoke("Invoke_Limit_Time_Alarm");
        CancelInvoke("Invoke_Balloon_Create");
        CancelInvoke("Invoke_Fever_Time");

        m_objWall_Down.GetComponent<SpriteRenderer>().color = m_colWallColor;
        m_objWall_Left.GetComponent<SpriteRenderer>().color = m_colWallColor;
        m_objWall_Right.GetComponent<SpriteRenderer>().color = m_colWallColor;
        m_texTimebarFore.color = Color.white;

        m_cMain_Manager.Evt_GameOver();
    }

    /// <summary>
    /// Uses up one touch-trap item and saves at once so the count persists.
    /// </summary>
    public void Evt_RemoveTouchTrap_Btn() {

        m_cSoundManager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);

        m_cEffect_Ctrl.Req_Activate_TouchTrap_Item_Effect();

        Data_Manager.m_nRemoveTouchTrap_Cnt--;

        m_cMain_Manager.Evt_Update_GameGUI();

        File_Manager.Save_Info();
    }

    public void Evt_RemoveTimeTrap_Btn() {

        m_cSoundManager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);

        m_cEffect_Ctrl.Req_Activate_TimeTrap_Item_Effect();

        Data_Manager.m_nRemoveTimeTrap_Cnt--;

        m_cMain_Manager.Evt_Update_GameGUI();

        File_Manager.Save_Info();
    }

    public void Evt_AddTime_Btn() {

        m_cSoundManager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);

        m_cEffect_Ctrl.Req_AddTime_Item_Effect();

        Data_Manager.m_nAddTime_Cnt--;

        m_cMain_Manager.Evt_Update_GameGUI();

        File_Manager.Save_Info();
    }

    /// <summary>
    /// ADD_TIME adds 10 seconds up to the 40 cap: 35 → 45 → 40. Any other kind explodes every
    /// on-screen balloon of that same kind.
    /// </summary>
    public void Evt_Excute_Item_Func(Data_Manager.BALLOON_KIND nKind) {
        if(nKind == Data_Manager.BALLOON_KIND.ADD_TIME) {
            Data_Manager.m_nLimitTime += 10;
            if(Data_Manager.m_nLimitTime > 40) {
                Data_Manager.m_nLimitTime = 40;
            }
        } else {
            int nCount = m_objBalloonGroup.transform.childCount;
            for (int i = 0; i < nCount; i++) {
                Balloon_Object cBalloon = m_objBalloonGroup.transform.GetChild(i).gameObject.GetComponent<Balloon_Object>();
                if (cBalloon != null) {
                    if (cBalloon.Req_Get_Kind() == nKind) {
                        if (cBalloon.Req_IS_inScreen()) {
                            cBalloon.Req_Explosion(0, false, false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cancels the same four timers as game over and sets PAUSE, which also stops Update from
    /// handling touches.
    /// </summary>
    public void Evt_GamePause_Btn() {
        m_cSoundManager.Req_Play_Sound(Data_Manager.SOUND_KIND.BTN);
        m_cSoundManager.Req_Stop_Music(Data_Manager.SOUND_KIND.BGM);

        CancelInvoke("Invoke_Limit_Time");
        CancelInvoke("Invoke_Limit_Time_Alarm");
        CancelInvoke("Invoke_Balloon_Create");
        CancelInvoke("Invoke_Fever_Time");

        Data_Manager.m_nGameState = Data_Manager.GAME_STATE.PAUSE;

        m_cMain_Manager.Evt_GamePause();
    }

    /// <summary>
    /// Example: orthographicSize 5 gives a height of 10, and a 1080×1920 screen gives a width of
    /// 5.625. The left wall sits at -2.8125 + 0.28125 = -2.53125 and the floor at -5 + 1.45 =
    /// -3.55. The float cast keeps 1080/1920 from becoming integer 0.
    /// </summary>
    private void Init_3D_Coordinate() {
        m_fHeight_3D = m_MainCamera.orthographicSize * 2;
        m_fWidth_3D = (float)Screen.width / Screen.height * m_fHeight_3D;

        m_fWall_Left_Pos_X  = 0 - (m_fWidth_3D / 2) + m_fWidth_3D * 0.05f;
        m_fWall_Right_Pos_X = (m_fWidth_3D / 2) - m_fWidth_3D * 0.05f;
        m_fWall_Down_Pos_Y  = 0 - (m_fHeight_3D / 2) + m_fHeight_3D * 0.145f;
    }

    /// <summary>
    /// Moves only the axis each wall controls and keeps its other coordinates from the scene.
    /// </summary>
    private void Init_Wall_Position() {
        Vector3 Temp = m_objWall_Left.transform.position;
        Temp.x = m_fWall_Left_Pos_X;
        m_objWall_Left.transform.position = Temp;

        Temp = m_objWall_Right.transform.position;
        Temp.x = m_fWall_Right_Pos_X;
        m_objWall_Right.transform.position = Temp;

        Temp = m_objWall_Down.transform.position;
        Temp.y = m_fWall_Down_Pos_Y;
        m_objWall_Down.transform.position = Temp;
    }

    /// <summary>
    /// Six balloons fit across the 90% of the width between the walls: 5.625 × 0.9 / 6 = 0.84375.
    /// The rate divides that by the sprite's world width, and the uniform scale is set on the
    /// template, so clones take it from Instantiate.
    /// </summary>
    private void Init_Balloon_Size() {
        m_fBalloon_Size = (m_fWidth_3D - m_fWidth_3D * 0.05f * 2) / 6;
        m_fBalloon_Size_Rate = m_fBalloon_Size / m_cBalloon.gameObject.GetComponent<SpriteRenderer>().bounds.size.x;

        m_cBalloon.gameObject.transform.localScale = new Vector3(m_fBalloon_Size_Rate, m_fBalloon_Size_Rate, m_fBalloon_Size_Rate);
    }

    /// <summary>
    /// Timer periods: 1 s for the clock, 0.1 s for the alarm, 0.05 s for spawning (up to 20 per
    /// second), and 0.05 s for the fever countdown when fever is active.
    /// </summary>
    private void Init_Invokes() {
        InvokeRepeating("Invoke_Limit_Time", 1.0f, 1.0f);
        InvokeRepeating("Invoke_Limit_Time_Alarm", 0.1f, 0.1f);
        InvokeRepeating("Invoke_Balloon_Create", 0.05f, 0.05f);
        if (Data_Manager.m_bFeverTime) {
            InvokeRepeating("Invoke_Fever_Time", 0.05f, 0.05f);
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so children keep their indices during the loop.
    /// </summary>
    private void Destroy_Balloons() {
        int nCount = m_objBalloonGroup.transform.childCount;
        for (int i = 0; i < nCount; i++) {
            Destroy(m_objBalloonGroup.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Random.Range(int, int) excludes its max, so each kind appears with probability 1/n. At level
    /// 1 that gives touch 1/100, bomb 1/200 and stone 1/200; at level 50 it gives 1/2, 1/4 and 1/4.
    /// The order of the checks gives touch bombs priority.
    /// </summary>
    private Data_Manager.BALLOON_KIND Get_Balloon_Kind() {
        int _Trap_Touch = 100 / Data_Manager.m_nLevel;
        int _Trap_Bomb = 200 / Data_Manager.m_nLevel;
        int _Trap_Stone = 200 / Data_Manager.m_nLevel;

        // The floor of 2 keeps 1 inside the range. With n = 1 the roll is always 0, and that trap
        // would never appear.
        if(_Trap_Touch < 2) { _Trap_Touch = 2; }
        if(_Trap_Bomb < 2) { _Trap_Bomb = 2; }
        if(_Trap_Stone < 2) { _Trap_Stone = 2; }

        int nRanTouch = Random.Range(0, _Trap_Touch);
        int nRanBomb = Random.Range(0, _Trap_Bomb);
        int nRanStone = Random.Range(0, _Trap_Stone);

        if(nRanTouch == 1) {
            return Data_Manager.BALLOON_KIND.TOUCH_BOMB;
        } else if(nRanBomb == 1) {
            return Data_Manager.BALLOON_KIND.TIME_BOMB;
        } else if(nRanStone == 1) {
            return Data_Manager.BALLOON_KIND.STONE;
        } else {
            return Data_Manager.BALLOON_KIND.BALLOON;
        }
    }

    /// <summary>
    /// Starts a 7-second fever: 140 ticks of 0.05 s take the gauge from 1 to 0. Every live balloon
    /// is switched to fever mode as well.
    /// </summary>
    private void ActivateFeverTime() {
        Data_Manager.m_bFeverTime = true;
        Data_Manager.m_fFeverTime = 7.0f;
        Data_Manager.m_nTrapRemoveCnt = 0;

        InvokeRepeating("Invoke_Fever_Time", 0.05f, 0.05f);

        int iCount = m_objBalloonGroup.transform.childCount;
        for (int i = 0; i < iCount; i++) {
            Balloon_Object cChild = m_objBalloonGroup.transform.GetChild(i).gameObject.GetComponent<Balloon_Object>();
            if (cChild != null) {
                cChild.Req_ActivateFeverTime();
            }
        }
    }

    /// <summary>
    /// Ends fever, stops the countdown, and returns every live balloon to normal.
    /// </summary>
    private void DeactivateFeverTime() {
        Data_Manager.m_bFeverTime = false;
        CancelInvoke("Invoke_Fever_Time");

        int iCount = m_objBalloonGroup.transform.childCount;
        for (int i = 0; i < iCount; i++) {
            Balloon_Object cChild = m_objBalloonGroup.transform.GetChild(i).gameObject.GetComponent<Balloon_Object>();
            if (cChild != null) {
                cChild.Req_DeactivateFeverTime();
            }
        }
    }

    /// <summary>
    /// Resets the bomb timer on every balloon, so continuing a round does not end it straight away.
    /// </summary>
    private void Init_TimeBomb_Time() {
        int iCount = m_objBalloonGroup.transform.childCount;
        for (int i = 0; i < iCount; i++) {
            Balloon_Object cChild = m_objBalloonGroup.transform.GetChild(i).gameObject.GetComponent<Balloon_Object>();
            if (cChild != null) {
                cChild.Req_InitBombTime();
            }
        }
    }

    /// <summary>
    /// Each pop adds one point. A level-up needs level × 10 pops: at level 3, the 30th pop gives
    /// nCnt = 1, the counter goes to 0, and the level becomes 4. Each level-up adds 5 seconds,
    /// capped at 40.
    /// </summary>
    private void Update_Score() {
        Data_Manager.m_nScore++;
        Data_Manager.m_nPop_Cnt++;

        if (Data_Manager.m_nPop_Cnt >= (Data_Manager.m_nLevel * 10)) {
            int nCnt = Data_Manager.m_nPop_Cnt / (Data_Manager.m_nLevel * 10);
            Data_Manager.m_nPop_Cnt -= nCnt * (Data_Manager.m_nLevel * 10);
            Data_Manager.m_nLevel += nCnt;
            Data_Manager.m_nLimitTime += 5;
            if(Data_Manager.m_nLimitTime > 40) {
                Data_Manager.m_nLimitTime = 40;
            }

            m_cEffect_Ctrl.Req_Activate_LevelUp_Effect();
        }
    }

    /// <summary>
    /// Spawns one balloon per tick until the spawn counter reaches 120. New balloons join fever
    /// mode if it is active, so they match the existing ones.
    /// </summary>
    private void Invoke_Balloon_Create() {
        if(Data_Manager.m_nBalloon_Cnt < 120) {
            Balloon_Object Temp = Instantiate(m_cBalloon);
            Temp.transform.parent = m_objBalloonGroup.transform;
            Temp.Initialize(Get_Balloon_Kind());
            Data_Manager.m_nBalloon_Cnt++;

            // The counter suffix gives each clone a distinct name.
            Temp.gameObject.name = Temp.gameObject.name + "_" + Data_Manager.m_nBalloon_Cnt;

            if(Data_Manager.m_bFeverTime) {
                Temp.Req_ActivateFeverTime();
            }
        }
    }

    /// <summary>
    /// Counts down one second per tick, but only while PLAYING. At 0, Evt_GameOver cancels this
    /// timer, so the timeout fires once.
    /// </summary>
    private void Invoke_Limit_Time() {
        if (Data_Manager.m_nGameState == Data_Manager.GAME_STATE.PLAYING) {
            Data_Manager.m_nLimitTime--;
            m_cMain_Manager.Evt_Update_GameGUI();
            if (Data_Manager.m_nLimitTime <= 0) {
                m_cEffect_Ctrl.Req_Activate_TimeOut_Effect();
                Evt_GameOver();
            }
        }
    }

    /// <summary>
    /// Below 10 seconds this plays the alarm every 0.1 s and swaps the walls and time bar between
    /// red and their normal colours: 0.2 s for a full flash. At 10 or above it restores the normal
    /// colours.
    /// </summary>
    private void Invoke_Limit_Time_Alarm() {
        if (Data_Manager.m_nGameState == Data_Manager.GAME_STATE.PLAYING) {
            if (Data_Manager.m_nLimitTime < 10) {
                m_cSoundManager.Req_Play_Sound(Data_Manager.SOUND_KIND.ALARM);
                if (m_objWall_Down.GetComponent<SpriteRenderer>().color == m_colAlarmColor) {
                    m_objWall_Down.GetComponent<SpriteRenderer>().color = m_colWallColor;
                    m_objWall_Left.GetComponent<SpriteRenderer>().color = m_colWallColor;
                    m_objWall_Right.GetComponent<SpriteRenderer>().color = m_colWallColor;
                    m_texTimebarFore.color = m_TimeBarColor;
                } else if(m_objWall_Down.GetComponent<SpriteRenderer>().color == m_colWallColor) {
                    m_objWall_Down.GetComponent<SpriteRenderer>().color = m_colAlarmColor;
                    m_objWall_Left.GetComponent<SpriteRenderer>().color = m_colAlarmColor;
                    m_objWall_Right.GetComponent<SpriteRenderer>().color = m_colAlarmColor;
                    m_texTimebarFore.color = m_colAlarmColor;
                }
            } else {
                m_objWall_Down.GetComponent<SpriteRenderer>().color = m_colWallColor;
                m_objWall_Left.GetComponent<SpriteRenderer>().color = m_colWallColor;
                m_objWall_Right.GetComponent<SpriteRenderer>().color = m_colWallColor;
                m_texTimebarFore.color = m_TimeBarColor;
            }
        }
    }

    /// <summary>
    /// Time spent paused does not count down, because the tick returns early unless PLAYING. The
    /// gauge shows the remaining share: 3.5 / 7 = 0.5.
    /// </summary>
    private void Invoke_Fever_Time() {
        if (Data_Manager.m_nGameState == Data_Manager.GAME_STATE.PLAYING) {
            Data_Manager.m_fFeverTime -= 0.05f;
            float fValue = Data_Manager.m_fFeverTime / 7;
            m_barFeverGage.value = fValue;
            if (Data_Manager.m_fFeverTime <= 0) {
                DeactivateFeverTime();
            }
        }
    }
}
