/*
 * Recreates the main scene in code: two cameras, a Main_Manager with six managers as its children,
 * the game world with an inactive balloon prefab and the effects, and one GUI panel per screen
 * under the GUI camera. Build creates the managers before the Init steps, because each step hands
 * them to the scripts it builds. Most widget fields are filled through reflection by Init_Widgets,
 * which only fills fields that are still null. Set_Click then binds each button to a method named
 * as a string.
 */
using UnityEngine;
using System.Reflection;

// Engine scenes are not written: this builds, with the engine's own calls, what the Unity scene
// held, fills every public field of every script and wires each button, and hands back the
// Main_Manager. It does not call Start: the engine does.
public static class Main_Scene {

	public static Main_Manager Build(){

		Camera cMainCamera = Add<Camera>( null, "Main Camera" );
		// An orthographic size is half the view height, so the main view spans 12.8 world units
		// top to bottom; the camera at z -10 looks toward the z 0 plane.
		cMainCamera.orthographicSize = 6.4f;
		cMainCamera.transform.position = new Vector3( 0.0f, 0.0f, -10.0f );

		Camera cGUICamera = Add<Camera>( null, "GUI Camera" );
		// A half-height of 1 means a title letter placed at y 1.2 starts just above the top edge
		// of the GUI view, and one at 0.5 sits inside it.
		cGUICamera.orthographicSize = 1.0f;

		// The managers are children of this object, so they share its active state.
		Main_Manager cMain = Add<Main_Manager>( null, "Main_Manager" );
		cMain.m_cGame_Manger = Add<Game_Manager>( cMain.gameObject, "Game_Manager" );
		cMain.m_cGUI_Manager = Add<GUI_Manager>( cMain.gameObject, "GUI_Manager" );
		cMain.m_cSoundManager = Add<Sound_Manager>( cMain.gameObject, "Sound_Manager" );
		cMain.m_cADManager = Add<AD_Manager>( cMain.gameObject, "AD_Manager" );
		cMain.m_cInAppManager = Add<InApp_Manager>( cMain.gameObject, "InApp_Manager" );
		cMain.m_cAdmobManager = Add<AdmobManager>( cMain.gameObject, "AdmobManager" );
		// The back link lets a finished rewarded ad reach Main_Manager.Evt_AD_Finished.
		cMain.m_cADManager.m_cMain_Manager = cMain;

		Init_Sound( cMain.m_cSoundManager );
		Init_Game( cMain, cMainCamera );
		Init_GUI( cMain, cMainCamera, cGUICamera );

		return cMain;
	}

	/************************************************************/
	//                                INITIALIZE                                  //
	/************************************************************/

	private static void Init_Sound( Sound_Manager cSound ){

		cSound.m_asBGM = Add<AudioSource>( cSound.gameObject, "m_asBGM" );
		cSound.m_asBGM.clip = Resources.Load<AudioClip>( "Sound/BGM" );
		cSound.m_asBGM.loop = true;
		// With playOnAwake off, the music starts only when Sound_Manager.Initialize or
		// Req_Play_Music finds m_bMusicOn set.
		cSound.m_asBGM.playOnAwake = false;

		cSound.m_asEffect = Add<AudioSource>( cSound.gameObject, "m_asEffect" );
		cSound.m_asEffect.playOnAwake = false;

		cSound.m_clipBTN = Resources.Load<AudioClip>( "Sound/BTN" );
		cSound.m_clipALARM = Resources.Load<AudioClip>( "Sound/ALARM" );
	}

	private static void Init_Game( Main_Manager cMain, Camera cMainCamera ){

		Game_Manager cGame = cMain.m_cGame_Manger;
		cGame.m_cMain_Manager = cMain;
		cGame.m_MainCamera = cMainCamera;
		cGame.m_cSoundManager = cMain.m_cSoundManager;

		cGame.m_objWall_Left = Add<SpriteRenderer>( null, "Wall_Left" ).gameObject;
		cGame.m_objWall_Right = Add<SpriteRenderer>( null, "Wall_Right" ).gameObject;
		cGame.m_objWall_Down = Add<SpriteRenderer>( null, "Wall_Down" ).gameObject;
		cGame.m_objBalloonGroup = New_Object( "BalloonGroup", null );

		// The prefab stands inside the view, on the floor: nothing falls here.
		Balloon_Object cBalloon = Add<Balloon_Object>( null, "Balloon" );
		cBalloon.transform.position = new Vector3( 0.0f, -4.0f, 0.0f );
		cBalloon.gameObject.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( "Image/Game/Concept_2/Balloon_0" );
		cBalloon.gameObject.AddComponent<CircleCollider2D>();
		cBalloon.gameObject.AddComponent<Rigidbody2D>();
		cBalloon.m_MainCamera = cMainCamera;
		cBalloon.m_Parent = cGame;

		SpriteRenderer spExploBound = Add<SpriteRenderer>( cBalloon.gameObject, "m_ObjExploBound" );
		spExploBound.sprite = Resources.Load<Sprite>( "Image/Game/Concept_2/Bolloon_Trans" );
		cBalloon.m_ObjExploBound = spExploBound.gameObject;

		cBalloon.m_TimeSprite = Add<SpriteRenderer>( cBalloon.gameObject, "m_TimeSprite" );
		cBalloon.m_TimeSprite.sprite = Resources.Load<Sprite>( "Image/Game/Letter/Count_10" );

		Init_Widgets( cBalloon, cBalloon.gameObject );
		// It is deactivated only after Init_Widgets has given it its children, so the prefab and
		// everything under it get no Update.
		cBalloon.gameObject.SetActive( false );
		cGame.m_cBalloon = cBalloon;

		Effect_Ctrl cEffect = Add<Effect_Ctrl>( cMain.gameObject, "Effect_Ctrl" );
		GameObject objEffect = cEffect.gameObject;
		// Passing true makes these inactive and gives them Effect_Auto_Destroy; the letter and
		// item effects built later pass false and stay active.
		cEffect.m_objBalloon_Effect = New_Effect( "m_objBalloon_Effect", objEffect, true );
		cEffect.m_objExploBalloon_Effect = New_Effect( "m_objExploBalloon_Effect", objEffect, true );
		cEffect.m_objBonus_Effect = New_Effect( "m_objBonus_Effect", objEffect, true );
		cEffect.m_objTrapBomb_Effect = New_Effect( "m_objTrapBomb_Effect", objEffect, true );
		cEffect.m_objTimeBomb_Effect = New_Effect( "m_objTimeBomb_Effect", objEffect, true );

		// Only the level-up parent is kept in a field; the FeverTime and TimeOut parents are
		// reachable only through their letters.
		cEffect.m_obj_Levelup_Effect = New_Object( "m_obj_Levelup_Effect", objEffect );
		cEffect.m_arrLevelUp = New_Letters( "LEVELUP", cEffect.m_obj_Levelup_Effect );
		cEffect.m_arrFeverTime = New_Letters( "FEVERTIME", New_Object( "FeverTime", objEffect ) );
		cEffect.m_arrTimeOut = New_Letters( "TIMEOUT", New_Object( "TimeOut", objEffect ) );

		cEffect.m_cTouchTrap_Item_Effect = New_Item_Effect( "m_cTouchTrap_Item_Effect", objEffect, cGame );
		cEffect.m_cTimeTrap_Item_Effect = New_Item_Effect( "m_cTimeTrap_Item_Effect", objEffect, cGame );
		cEffect.m_cAddTime_Item_Effect = New_Item_Effect( "m_cAddTime_Item_Effect", objEffect, cGame );
		cGame.m_cEffect_Ctrl = cEffect;
	}

	private static void Init_GUI( Main_Manager cMain, Camera cMainCamera, Camera cGUICamera ){

		GUI_Manager cGUI = cMain.m_cGUI_Manager;
		Game_Manager cGame = cMain.m_cGame_Manger;
		Sound_Manager cSound = cMain.m_cSoundManager;
		// Every panel hangs under the GUI camera's object, apart from the main camera's world.
		GameObject objRoot = cGUICamera.gameObject;
		cGUI.m_cMain_Manager = cMain;
		cGUI.m_cSound_Manager = cSound;

		// Title
		Title_GUI_Ctrl cTitle = Add<Title_GUI_Ctrl>( objRoot, "Title_GUI" );
		cTitle.m_cMain_Manager = cMain;
		cTitle.m_cGUI_Manager = cGUI;
		cTitle.m_cSound_Manager = cSound;
		// The index sets x to (index - 5) * 0.15, so B at 0 sits at -0.75, the mark at 10 at 0.75,
		// and index 5 is centred.
		cTitle.m_effect_B = New_TitleLetter( "m_effect_B", cTitle.gameObject, cGUICamera, "B", 0 );
		cTitle.m_effect_A = New_TitleLetter( "m_effect_A", cTitle.gameObject, cGUICamera, "A", 1 );
		cTitle.m_effect_L = New_TitleLetter( "m_effect_L", cTitle.gameObject, cGUICamera, "L", 2 );
		cTitle.m_effect_L2 = New_TitleLetter( "m_effect_L2", cTitle.gameObject, cGUICamera, "L", 3 );
		cTitle.m_effect_O = New_TitleLetter( "m_effect_O", cTitle.gameObject, cGUICamera, "O", 4 );
		cTitle.m_effect_O2 = New_TitleLetter( "m_effect_O2", cTitle.gameObject, cGUICamera, "O", 5 );
		cTitle.m_effect_N = New_TitleLetter( "m_effect_N", cTitle.gameObject, cGUICamera, "N", 6 );
		cTitle.m_effect_P = New_TitleLetter( "m_effect_P", cTitle.gameObject, cGUICamera, "P", 7 );
		cTitle.m_effect_O3 = New_TitleLetter( "m_effect_O3", cTitle.gameObject, cGUICamera, "O", 8 );
		cTitle.m_effect_P2 = New_TitleLetter( "m_effect_P2", cTitle.gameObject, cGUICamera, "P", 9 );
		cTitle.m_effect_Mark = New_TitleLetter( "m_effect_Mark", cTitle.gameObject, cGUICamera, "!", 10 );
		// The eleven letter fields are already set, so Init_Widgets skips them and only creates
		// the still-null widgets such as the buttons bound below.
		Init_Widgets( cTitle, cTitle.gameObject );
		Set_Click( cTitle.m_btnStart, cTitle, "Evt_Start_Btn" );
		Set_Click( cTitle.m_btnSetup, cGUI, "Evt_SetupBtn" );
		Set_Click( cTitle.m_btnHelp, cGUI, "Evt_Help_Btn" );
		Set_Click( cTitle.m_btnNoAD, cGUI, "Evt_NoAD_Btn" );
		Set_Click( cTitle.m_btnItem, cGUI, "Evt_Get_Item_Btn" );
		cGUI.m_cTitle_GUI_Ctrl = cTitle;

		// Game: the _2 widgets stand under the no-ad GUI, their twins under the ad GUI.
		Game_GUI_Ctrl cGameGUI = Add<Game_GUI_Ctrl>( objRoot, "Game_GUI" );
		cGameGUI.m_MainCamera = cMainCamera;
		cGameGUI.m_GUICamera = cGUICamera;
		cGameGUI.m_cMain_Manager = cMain;
		cGameGUI.m_cGUI_Manager = cGUI;
		cGameGUI.m_objAD_GUI = New_Object( "m_objAD_GUI", cGameGUI.gameObject );
		cGameGUI.m_objNO_AD_GUI = New_Object( "m_objNO_AD_GUI", cGameGUI.gameObject );
		// The three calls must run in this order, since each skips fields already filled. The
		// first creates only fields ending in _2, under the no-ad object. The second creates each
		// field that has a _2 twin, under the ad object. The third places every field still null
		// on the panel itself. For fields X and X_2, X goes under m_objAD_GUI and X_2 under
		// m_objNO_AD_GUI. A field named Y_2 fails the second filter, because no Y_2_2 exists.
		Init_Widgets( cGameGUI, cGameGUI.m_objNO_AD_GUI, strName => strName.EndsWith( "_2" ) );
		Init_Widgets( cGameGUI, cGameGUI.m_objAD_GUI, strName => typeof(Game_GUI_Ctrl).GetField( strName + "_2" ) != null );
		Init_Widgets( cGameGUI, cGameGUI.gameObject );
		Set_Click( cGameGUI.m_btnRemoveTouchTrap, cGame, "Evt_RemoveTouchTrap_Btn" );
		Set_Click( cGameGUI.m_btnRemoveTimeTrap, cGame, "Evt_RemoveTimeTrap_Btn" );
		Set_Click( cGameGUI.m_btnAddTime, cGame, "Evt_AddTime_Btn" );
		Set_Click( cGameGUI.m_btnPauseGame, cGame, "Evt_GamePause_Btn" );
		Set_Click( cGameGUI.m_btnHelp, cGUI, "Evt_Help_Btn" );
		cGUI.m_cGame_GUI_Ctrl = cGameGUI;

		// Game_Manager is given the same widget objects, so a score it writes is what the Game GUI
		// shows.
		cGame.m_lbScore = cGameGUI.m_lbScore;
		cGame.m_barFeverGage = cGameGUI.m_barFeverGage;
		// This must follow Init_Widgets, which creates m_barLimitTime; before that the field is
		// null and reading its gameObject throws.
		cGame.m_texTimebarFore = Add<UITexture>( cGameGUI.m_barLimitTime.gameObject, "m_texTimebarFore" );

		// Game Over
		GameOver_GUI_Ctrl cGameOver = Add<GameOver_GUI_Ctrl>( objRoot, "GameOver_GUI" );
		cGameOver.m_cMain_Manager = cMain;
		cGameOver.m_cGUI_Manager = cGUI;
		cGameOver.m_cAdmobManager = cMain.m_cAdmobManager;
		cGameOver.m_cSoundManager = cSound;
		// An empty letter at index 5 sits centred at x 0. Its label becomes m_lbGameOver before
		// Init_Widgets runs, so no second label is made. The rename makes the show command list it
		// as m_lbGameOver.
		cGameOver.m_GameOverEffect = New_TitleLetter( "m_GameOverEffect", cGameOver.gameObject, cGUICamera, "", 5 );
		cGameOver.m_lbGameOver = cGameOver.m_GameOverEffect.m_lbLetter;
		cGameOver.m_lbGameOver.name = "m_lbGameOver";
		Init_Widgets( cGameOver, cGameOver.gameObject );
		Set_Click( cGameOver.m_btnContinue, cGUI, "Evt_Continue_Btn" );
		Set_Click( cGameOver.m_btnReplay, cGameOver, "Evt_Replay_Btn" );
		Set_Click( cGameOver.m_btnNoAD, cGUI, "Evt_NoAD_Btn" );
		Set_Click( cGameOver.m_btnItem, cGUI, "Evt_Get_Item_Btn" );
		Set_Click( cGameOver.m_btnSetup, cGUI, "Evt_SetupBtn" );
		Set_Click( cGameOver.m_btnHelp, cGUI, "Evt_Help_Btn" );
		Set_Click( cGameOver.m_btnFace, cGameOver, "Evt_FaceBook_Btn" );
		// The title's Facebook button goes to the Game Over panel's handler, so this binding has
		// to wait until that panel exists.
		Set_Click( cTitle.m_btnFace, cGameOver, "Evt_FaceBook_Btn" );
		cGUI.m_cGameOver_GUI_Ctrl = cGameOver;

		// Setup
		Setup_GUI_Ctrl cSetup = Add<Setup_GUI_Ctrl>( objRoot, "Setup_GUI" );
		cSetup.m_cSoundManager = cSound;
		Init_Widgets( cSetup, cSetup.gameObject );
		Set_Click( cSetup.m_btnSound, cSetup, "Evt_Sound_Btn" );
		Set_Click( cSetup.m_btnEffect, cSetup, "Evt_Effect_Btn" );
		Set_Click( cSetup.m_btnCancel, cSetup, "Evt_Cancel_Btn" );
		cGUI.m_cSetup_GUI_Ctrl = cSetup;

		// Item dialog
		ItemAD_GUI_Ctrl cItemAD = Add<ItemAD_GUI_Ctrl>( objRoot, "ItemAD_GUI" );
		cItemAD.m_cSoundManager = cSound;
		cItemAD.m_cMainManager = cMain;
		Init_Widgets( cItemAD, cItemAD.gameObject );
		Set_Click( cItemAD.m_btnCancel, cItemAD, "Evt_Cancel_Btn" );
		// These three buttons are not fields: they are reachable only by their names, for example
		// press m_btnGetTouch.
		Set_Click( Add<UIButton>( cItemAD.gameObject, "m_btnGetTouch" ), cItemAD, "Evt_GetTouch_Btn" );
		Set_Click( Add<UIButton>( cItemAD.gameObject, "m_btnGetBomb" ), cItemAD, "Evt_GetBomb_Btn" );
		Set_Click( Add<UIButton>( cItemAD.gameObject, "m_btnGetTime" ), cItemAD, "Evt_GetTime_Btn" );
		cGUI.m_cItemAD_GUI_Ctrl = cItemAD;

		// Pause
		Pause_GUI_Ctrl cPause = Add<Pause_GUI_Ctrl>( objRoot, "Pause_GUI" );
		cPause.m_cSoundManager = cSound;
		cPause.m_cMainManager = cMain;
		cPause.m_cAdmobManager = cMain.m_cAdmobManager;
		Init_Widgets( cPause, cPause.gameObject );
		Set_Click( cPause.m_btnYes, cPause, "Evt_Yes_Btn" );
		Set_Click( cPause.m_btnNo, cPause, "Evt_No_Btn" );
		cGUI.m_cPause_GUI_Ctrl = cPause;

		// Help
		Help_GUI_Ctrl cHelp = Add<Help_GUI_Ctrl>( objRoot, "Help_GUI" );
		cHelp.m_cSoundManager = cSound;
		Init_Widgets( cHelp, cHelp.gameObject );
		Set_Click( cHelp.m_btnPage, cHelp, "Evt_Page_Btn" );
		Set_Click( cHelp.m_btnClose, cHelp, "Evt_Close_Btn" );
		cGUI.m_cHelp_GUI_Ctrl = cHelp;
	}

	/************************************************************/
	//                                  OBJECTS                                   //
	/************************************************************/

	private static GameObject New_Object( string strName, GameObject objParent ){

		// The GameObject constructor registers the object with Engine, so it takes part in frames
		// from then on.
		GameObject obj = new GameObject( strName );
		if( objParent != null ){
			// The parent setter keeps the world position. A new object, still at the world origin,
			// therefore gets a localPosition equal to minus its parent's position; a parent at y
			// -4 gives a child local y 4.
			obj.transform.parent = objParent.transform;
		}
		return obj;
	}

	/// <summary>
	/// The new() constraint is what lets AddComponent construct T.
	/// </summary>
	private static T Add<T>( GameObject objParent, string strName ) where T : Component, new() {
		return New_Object( strName, objParent ).AddComponent<T>();
	}

	// A particle effect with its sound; the scene's effect prefabs also destroy themselves.
	private static GameObject New_Effect( string strName, GameObject objParent, bool bPrefab = false ){

		GameObject obj = New_Object( strName, objParent );
		obj.AddComponent<ParticleSystem>();
		obj.AddComponent<AudioSource>();
		if( bPrefab ){
			obj.AddComponent<Effect_Auto_Destroy>();
			obj.SetActive( false );
		}
		return obj;
	}

	private static Letter_Object[] New_Letters( string strWord, GameObject objParent ){

		Letter_Object[] arrLetters = new Letter_Object[strWord.Length];
		for( int i = 0; i < strWord.Length; i++ ){
			Letter_Object cLetter = Add<Letter_Object>( objParent, strWord[i].ToString() );
			// Letters are spaced 0.8 apart and centred: LEVELUP has 7 letters, so i 0 sits at (0 -
			// 3) * 0.8 = -2.4 and i 6 at 2.4. With an even count the centre falls between two
			// letters; 4 letters give -1.2, -0.4, 0.4 and 1.2.
			cLetter.transform.localPosition = new Vector3( ( i - ( strWord.Length - 1 ) / 2.0f ) * 0.8f, 0.0f, -5.0f );
			// Objects are named after their letter, so LEVELUP holds two objects named E.
			cLetter.m_spBalloon = Add<SpriteRenderer>( cLetter.gameObject, "m_spBalloon" );
			cLetter.m_objEffect = New_Effect( "m_objEffect", cLetter.gameObject );
			Init_Widgets( cLetter, cLetter.gameObject );
			arrLetters[i] = cLetter;
		}
		return arrLetters;
	}

	private static Item_Effect New_Item_Effect( string strName, GameObject objParent, Game_Manager cGame ){

		Item_Effect cItem = Add<Item_Effect>( objParent, strName );
		cItem.m_cGameManager = cGame;
		cItem.m_objEffect = New_Effect( "m_objEffect", cItem.gameObject );
		Init_Widgets( cItem, cItem.gameObject );
		return cItem;
	}

	// The letters start above the view and move in to m_fDestPosY.
	private static TitleLetter_Effect New_TitleLetter( string strName, GameObject objParent, Camera cGUICamera, string strLetter, int nIndex ){

		TitleLetter_Effect cLetter = Add<TitleLetter_Effect>( objParent, strName );
		cLetter.transform.localPosition = new Vector3( ( nIndex - 5 ) * 0.15f, 1.2f, 0.0f );
		cLetter.m_GUICamera = cGUICamera;
		cLetter.m_fDestPosY = 0.5f;
		cLetter.m_fRandomMax = 0.02f;
		cLetter.m_lbLetter = Add<UILabel>( cLetter.gameObject, "m_lbLetter" );
		cLetter.m_lbLetter.text = strLetter;
		return cLetter;
	}

	// Each empty widget field of the script gets a child object named after the field.
	private static void Init_Widgets( MonoBehaviour cScript, GameObject objParent, System.Predicate<string> Filter = null ){

		// GetFields() without flags returns only public fields, so a private or serialized-only
		// field is never filled here.
		foreach( FieldInfo field in cScript.GetType().GetFields() ){

			// A field set before the call is kept, which is how callers pass their own objects in;
			// Filter returning false also skips the field.
			if( field.GetValue( cScript ) != null || ( Filter != null && !Filter( field.Name ) ) ){
				continue;
			}

			// Types must match exactly: a field declared as a base class or another widget type is
			// left null.
			if( field.FieldType == typeof(GameObject) ){
				field.SetValue( cScript, New_Object( field.Name, objParent ) );
			}
			else if( field.FieldType == typeof(UILabel) ){
				field.SetValue( cScript, Add<UILabel>( objParent, field.Name ) );
			}
			else if( field.FieldType == typeof(UITexture) ){
				field.SetValue( cScript, Add<UITexture>( objParent, field.Name ) );
			}
			else if( field.FieldType == typeof(UIButton) ){
				field.SetValue( cScript, Add<UIButton>( objParent, field.Name ) );
			}
			else if( field.FieldType == typeof(UIProgressBar) ){
				field.SetValue( cScript, Add<UIProgressBar>( objParent, field.Name ) );
			}
		}
	}

	private static void Set_Click( UIButton btn, MonoBehaviour cTarget, string strMethod ){
		// Each call adds another entry, so binding a button twice runs both. The method is looked
		// up by name only when the button is clicked. btn must already exist, or this throws.
		btn.onClick.Add( new EventDelegate( cTarget, strMethod ) );
	}
}
