/*
 * Tests of the game rules run against the game through GameTest helpers: each starts the game or
 * the program, places balloons, touches the screen or presses buttons, and advances the engine
 * clock. They then assert on static state in Data_Manager, on GUI controls and on the AdNetwork
 * counters.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that play rests on.
public class RuleTests : GameTest {

	[Fact]
	public void Chain_JoinsSameColourAndTrapsButNeverStonesOrOtherColours(){
		Start_Game();
		// cTouched and cRed come from the same Balloons(0) set and sit side by side, while cBlue,
		// from another set, sits on the touched balloon's other side.
		Balloon_Object cTouched = Place( Balloons( 0 )[0], -1, 2 );
		Balloon_Object cRed = Place( Balloons( 0 )[1], 0, 2 );
		Balloon_Object cTrap = Place( Balloons()[0], 0, 3, Data_Manager.BALLOON_KIND.TOUCH_BOMB );
		Balloon_Object cStone = Place( Balloons()[0], 1, 2, Data_Manager.BALLOON_KIND.STONE );
		Balloon_Object cBlue = Place( Balloons( 1 )[0], -2, 2 );
		// Past the trap the chain keeps its own colour, whatever colour the trap drew.
		Balloon_Object[] arrBesideTrap = { Place( Balloons( 1 )[1], -1, 3 ), Place( Balloons( 2 )[0], 1, 3 ),
		                                   Place( Balloons( 3 )[0], 0, 4 ), Place( Balloons( 4 )[0], 0.7f, 3.7f ) };

		// One touch starts the chain, and the assertions read the result at once without running
		// the engine.
		Touch( cTouched.transform.position );

		Assert.True( Popped( cRed ) && Popped( cTrap ) );
		Assert.False( Popped( cStone ) || Popped( cBlue ) );
		Assert.DoesNotContain( arrBesideTrap, Popped );
		// The touched balloon itself becomes a BONUS_BOMB, and the trap taken in the chain counts
		// as one removed trap without ending play.
		Assert.Equal( Data_Manager.BALLOON_KIND.BONUS_BOMB, cTouched.Req_Get_Kind() );
		Assert.Equal( 1, Data_Manager.m_nTrapRemoveCnt );
		Assert.Equal( Data_Manager.GAME_STATE.PLAYING, Data_Manager.m_nGameState );
	}

	[Fact]
	public void LevelUp_CarriesPopsOverAndCapsClockAtForty(){
		Start_Game();
		Pop( 10 );
		// Ten pops reach level 2, reset the pop count to 0 and set the clock to 40.
		Assert.Equal( ( 2, 0, 40 ), ( Data_Manager.m_nLevel, Data_Manager.m_nPop_Cnt, Data_Manager.m_nLimitTime ) );

		Pop( 19 );
		Assert.Equal( 2, Data_Manager.m_nLevel );
		// 19 pops leave the bar at 0.95, that is 19 of 20, so the 20th pop gives level 3.
		Assert.Equal( 0.95f, GameGUI.m_barLevelUp.value, 3 );
		Pop( 1 );
		Assert.Equal( ( 3, 0 ), ( Data_Manager.m_nLevel, Data_Manager.m_nPop_Cnt ) );
	}

	[Fact]
	public void TimeBomb_CountsOnlyWhileInViewAndPlaying(){
		Start_Program();
		Balloon_Object cTimeBomb = Place( Balloons()[0], 0, 2, Data_Manager.BALLOON_KIND.TIME_BOMB );
		// Before Start is pressed, three seconds leave the count at 10.
		Engine.Run( 3 );
		Assert.Equal( "Image/Game/Letter/Count_10", cTimeBomb.m_TimeSprite.sprite.name );

		// At y 7 the bomb is out of view, so even in play its count holds.
		cTimeBomb.transform.position = new Vector3( 0, 7, 0 );
		Press( Title.m_btnStart );
		Engine.Run( 3 );
		Assert.Equal( "Image/Game/Letter/Count_10", cTimeBomb.m_TimeSprite.sprite.name );

		cTimeBomb.transform.position = new Vector3( 0, 2, 0 );
		// Back in view, one second drops it to 9.
		Engine.Run( 1 );
		Assert.Equal( "Image/Game/Letter/Count_9", cTimeBomb.m_TimeSprite.sprite.name );
	}

	[Fact]
	public void Counters_EveryThirdReplayOrMenuReturnShowsInterstitial(){
		Start_Game();
		Touch_Bomb();
		Press( GameOver.m_btnReplay );
		Engine.Run( 0.5f );
		Touch_Bomb();
		Press( GameOver.m_btnReplay );
		// Two replays show no interstitial, and the third return, to the menu through pause and
		// yes, shows the first.
		Assert.Equal( 0, AdNetwork.InterstitialsShown );

		Press( GameGUI.m_btnPauseGame );
		Press( GUI.m_cPause_GUI_Ctrl.m_btnYes );

		Assert.Equal( 1, AdNetwork.InterstitialsShown );
		Assert.Equal( 0, AdNetwork.RewardedAdsShown );
	}

	[Fact]
	public void NoAD_OwnedAtStartMeansNoBannerNoInterstitialAndNoAdBeforeReplay(){
		Store.AnswerPaidForTest( true );
		Start_Game();
		Assert.True( GameGUI.m_objNO_AD_GUI.activeSelf );

		// Four rounds of bomb and replay are more than the three that bring an interstitial.
		for( int i = 0; i < 4; i++ ){
			Assert.False( AdNetwork.IsBannerShown );
			Engine.Run( 0.5f );
			Touch_Bomb();
			Press( GameOver.m_btnReplay );
		}

		Assert.Equal( ( 0, 0 ), ( AdNetwork.RewardedAdsShown, AdNetwork.InterstitialsShown ) );
		Assert.Equal( Data_Manager.GAME_STATE.PLAYING, Data_Manager.m_nGameState );
	}

	[Fact]
	public void DisabledItemButtons_DoNothing(){
		Start_Game();
		Engine.Run( 5 );

		Press( GameGUI.m_btnRemoveTouchTrap );
		Press( GameGUI.m_btnRemoveTimeTrap );
		Press( GameGUI.m_btnAddTime );
		Engine.Run( 0.4f );

		Assert.Equal( ( 0, 0, 0 ), ( Data_Manager.m_nRemoveTouchTrap_Cnt, Data_Manager.m_nRemoveTimeTrap_Cnt, Data_Manager.m_nAddTime_Cnt ) );
		// 35 shows that only the five seconds changed the clock, and the buttons did not.
		Assert.Equal( 35, Data_Manager.m_nLimitTime );
	}

	/// <summary>
	/// Fires the explosion event directly, so pops are counted without placing or touching
	/// balloons.
	/// </summary>
	private void Pop( int nCount ){
		for( int i = 0; i < nCount; i++ ){
			Game.Evt_Balloon_Explosion( Data_Manager.BALLOON_KIND.BALLOON, new Vector3( 0, 2, 0 ), Color.white, true, false );
		}
	}
}
