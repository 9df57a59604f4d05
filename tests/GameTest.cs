using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the engine's and the game's static state.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

// Each test starts the program as example/ does: an empty engine, the scene from Main_Scene,
// a fresh data folder, and a fixed seed for the balloons' places and kinds.
public abstract class GameTest : IDisposable {

	/// <summary>
	/// Every test object gets its own folder, which Dispose deletes with all the data saved into
	/// it.
	/// </summary>
	protected readonly string m_strDataPath = Directory.CreateTempSubdirectory().FullName;
	protected Main_Manager m_cMain;

	protected Game_Manager Game => m_cMain.m_cGame_Manger;
	protected GUI_Manager GUI => m_cMain.m_cGUI_Manager;
	protected Title_GUI_Ctrl Title => GUI.m_cTitle_GUI_Ctrl;
	protected Game_GUI_Ctrl GameGUI => GUI.m_cGame_GUI_Ctrl;
	protected GameOver_GUI_Ctrl GameOver => GUI.m_cGameOver_GUI_Ctrl;
	protected Sound_Manager Sound => m_cMain.m_cSoundManager;

	protected GameTest(){
		// The store's answer is static, so it is set back to unpaid before and after each test; a
		// test that sets paid cannot reach the next one.
		Store.AnswerPaidForTest( false );
	}

	public void Dispose(){
		Store.AnswerPaidForTest( false );
		Directory.Delete( m_strDataPath, true );
	}

	// The title stays up until 120 balloons lie on the floor; with seed 2 none of them is a trap.
	// The clock then ticks half a second after each whole second of play.
	protected void Start_Program( float fSeconds = 6.5f ){
		// The data path and the seed are set before Build, so saved data is read from this test's
		// folder and the scene's balloons are drawn in the same order every time.
		Engine.Reset();
		Engine.DataPath = m_strDataPath;
		UnityEngine.Random.InitState( 2 );
		m_cMain = Main_Scene.Build();
		Engine.Run( fSeconds );
	}

	protected void Start_Game(){
		Start_Program();
		Press( Title.m_btnStart );
	}

	protected static void Press( UIButton btn ){
		btn.OnClick();
		// One frame runs so that the click's effects can be checked.
		Engine.Run( Engine.FRAME_TIME );
	}

	protected static UIButton Button( MonoBehaviour cScreen, string strName ){
		Transform screen = cScreen.transform;
		return Enumerable.Range( 0, screen.childCount ).Select( i => screen.GetChild( i ) )
			.First( t => t.name == strName ).GetComponent<UIButton>();
	}

	// The plain balloons in the group; with a colour, only those of that colour.
	protected Balloon_Object[] Balloons( int nColor = -1 ){
		Transform group = Game.m_objBalloonGroup.transform;
		return Enumerable.Range( 0, group.childCount )
			.Select( i => group.GetChild( i ).GetComponent<Balloon_Object>() )
			.Where( b => b.Req_Get_Kind() == Data_Manager.BALLOON_KIND.BALLOON
			             && ( nColor < 0 || b.GetComponent<SpriteRenderer>().sprite.name.EndsWith( "Balloon_" + nColor ) ) )
			.ToArray();
	}

	// Takes a balloon from the pile on the floor, makes it of that kind and lays it at x, y.
	protected Balloon_Object Place( Balloon_Object cBalloon, float x, float y, Data_Manager.BALLOON_KIND nKind = Data_Manager.BALLOON_KIND.NONE ){
		// With NONE the balloon keeps its own kind and colour.
		if( nKind != Data_Manager.BALLOON_KIND.NONE ){
			cBalloon.Initialize( nKind );
		}
		cBalloon.transform.position = new Vector3( x, y, 0 );
		return cBalloon;
	}

	protected static bool Popped( Balloon_Object cBalloon ){
		// A popped balloon is no longer a child of the group, so Balloons() no longer returns it.
		return cBalloon.transform.parent == null;
	}

	// A touch at a point of the world, then the frames that follow it.
	protected void Touch( Vector3 vecWorld, float fSeconds = 0.5f ){
		// The touch is given in screen coordinates through the game's camera, so it lands where a
		// player's touch on that world point would.
		Vector3 vecScreen = Game.m_MainCamera.WorldToScreenPoint( vecWorld );
		Engine.Touch( vecScreen.x, vecScreen.y );
		Engine.Run( fSeconds );
	}

	// Ends the round on a touch bomb; the game-over screen comes a second later.
	protected void Touch_Bomb( float fSeconds = 1.1f ){
		// The default 1.1 seconds covers the one-second wait before the game-over screen.
		Touch( Place( Balloons()[0], 0, 2, Data_Manager.BALLOON_KIND.TOUCH_BOMB ).transform.position, fSeconds );
	}
}
