/*
 * Plays the whole program as a player would, through GameTest's helpers. Each test presses buttons
 * or touches world points, lets the engine's loop run for a set time, then checks Data_Manager's
 * fields, widget values, sound counts and the ad network's counters. Runs are timed to land
 * between clock ticks. Calling Start_Program a second time restarts on the same data folder, so a
 * test can check what was saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each thing the game offers the player, through the scene and the engine's loop as the program joins them.
public class PlayTests : GameTest {

	[Fact]
	public void Start_ShowsTitleLettersMovingInBalloonsAndMusic(){
		// One frame leaves the title mark at its starting height of 1.2, and the three seconds
		// that follow carry it to about 0.5.
		Start_Program( Engine.FRAME_TIME );
		Assert.Equal( 1.2f, Title.m_effect_Mark.transform.localPosition.y, 3 );

		Engine.Run( 3 );

		Assert.Equal( Data_Manager.GAME_STATE.READY, Data_Manager.m_nGameState );
		Assert.True( Title.gameObject.activeSelf );
		Assert.False( GameGUI.gameObject.activeSelf );
		Assert.InRange( Title.m_effect_Mark.transform.localPosition.y, 0.47f, 0.53f );
		Assert.NotEmpty( Balloons() );
		Assert.True( Sound.m_asBGM.isPlaying );
		// With a fresh data folder the best score is 0 and sound is on.
		Assert.Equal( 0, Data_Manager.m_nBestScore );
		Assert.True( Data_Manager.m_bSoundOn );
	}

	[Fact]
	public void StartButton_OpensGameScreenWithBanner(){
		Start_Game();

		Assert.Equal( Data_Manager.GAME_STATE.PLAYING, Data_Manager.m_nGameState );
		Assert.False( Title.gameObject.activeSelf );
		// GameTest's constructor makes the store answer unpaid, so the ad area and the banner are
		// up.
		Assert.True( GameGUI.m_objAD_GUI.activeInHierarchy );
		Assert.False( GameGUI.m_objNO_AD_GUI.activeSelf );
		Assert.True( AdNetwork.IsBannerShown );
	}

	[Fact]
	public void Clock_CountsDownAlarmsUnderTenAndEndsInTimeOut(){
		Start_Game();
		Assert.Equal( "00:40", GameGUI.m_lbTime.text );
		SpriteRenderer spWall = Game.m_objWall_Down.GetComponent<SpriteRenderer>();

		Engine.Run( 30 );
		Assert.Equal( "00:10", GameGUI.m_lbTime.text );
		// Thirty seconds take the clock from 40 to 10. So far only one effect sound has played,
		// and the wall is still white.
		Assert.Equal( 1, Sound.m_asEffect.oneShotCount );
		Assert.Equal( Color.white, spWall.color );

		// Samples the wall and the time bar every 0.1 seconds for a second. Under ten seconds both
		// are red at some sample, and the alarms push the one-shot count past 3.
		var arrColors = Enumerable.Range( 0, 10 ).Select( i => { Engine.Run( 0.1f ); return ( spWall.color, Game.m_texTimebarFore.color ); } ).ToArray();
		Assert.Equal( "00:09", GameGUI.m_lbTime.text );
		Assert.Contains( ( Color.red, Color.red ), arrColors );
		Assert.True( Sound.m_asEffect.oneShotCount > 3 );

		Engine.Run( 9 );
		Assert.Equal( Data_Manager.GAME_STATE.GAMEOVER, Data_Manager.m_nGameState );
		Assert.Equal( 7 * 2, Game.m_cEffect_Ctrl.m_arrTimeOut[0].transform.parent.childCount );
		Assert.Equal( Color.white, spWall.color );
	}

	[Fact]
	public void Touch_PopsBalloonAndTouchingOnesOfItsColourOneAfterAnother(){
		Start_Game();
		Balloon_Object cRed = Place( Balloons( 0 )[0], -1, 2 );
		Balloon_Object cRed2 = Place( Balloons( 0 )[1], 0, 2 );
		Balloon_Object cBlue = Place( Balloons( 1 )[0], 1, 2 );

		// One frame pops only the touched balloon, and the same-coloured one beside it pops 0.1
		// seconds later.
		Touch( cRed.transform.position, Engine.FRAME_TIME );
		Assert.Equal( 1, Data_Manager.m_nScore );
		Engine.Run( 0.1f );

		Assert.Equal( 2, Data_Manager.m_nScore );
		Assert.Equal( "2", GameGUI.m_lbScore.text );
		// Two pops of the ten that a level needs fill the bar to 2 / 10 = 0.2.
		Assert.Equal( 0.2f, GameGUI.m_barLevelUp.value, 3 );
		Assert.True( Popped( cRed ) && Popped( cRed2 ) );
		Assert.False( Popped( cBlue ) );

		// Beside the balloons: the nearest one within 2 that is not a trap.
		Balloon_Object cTrap = Place( Balloons()[0], 1.8f, 3, Data_Manager.BALLOON_KIND.TOUCH_BOMB );
		// The touch bomb lies 0.8 from the touch and the blue balloon 1.0, yet only the blue one
		// pops and play goes on.
		Touch( new Vector3( 1, 3, 0 ) );
		Assert.True( Popped( cBlue ) );
		Assert.False( Popped( cTrap ) );
		Assert.Equal( Data_Manager.GAME_STATE.PLAYING, Data_Manager.m_nGameState );
	}

	[Fact]
	public void ChainOfThree_LeavesBonusBombThatPopsAllInItsReach(){
		Start_Game();
		Balloon_Object cBomb = Place( Balloons( 2 )[0], -1, 2 );
		Place( Balloons( 2 )[1], 0, 2 );
		Place( Balloons( 2 )[2], 1, 2 );

		// A chain of three keeps the touched balloon as a bonus bomb and pops the other two, for a
		// score of 2.
		Touch( cBomb.transform.position );
		Assert.Equal( Data_Manager.BALLOON_KIND.BONUS_BOMB, cBomb.Req_Get_Kind() );
		Assert.Equal( 2, Data_Manager.m_nScore );

		Balloon_Object cStone = Place( Balloons()[0], 0.5f, 2, Data_Manager.BALLOON_KIND.STONE );
		Balloon_Object cTrap = Place( Balloons()[0], -2.5f, 2, Data_Manager.BALLOON_KIND.TOUCH_BOMB );
		Balloon_Object cFar = Place( Balloons()[0], 1.5f, 2 );
		// Seen from the bomb at x = -1, the stone and the trap lie 1.5 away and the far balloon
		// 2.5. The three within reach add 3 to make 5, and the popped trap ends nothing.
		Touch( cBomb.transform.position );

		Assert.True( Popped( cBomb ) && Popped( cStone ) && Popped( cTrap ) );
		Assert.False( Popped( cFar ) );
		Assert.Equal( 5, Data_Manager.m_nScore );
		Assert.Equal( Data_Manager.GAME_STATE.PLAYING, Data_Manager.m_nGameState );
	}

	[Fact]
	public void TenPops_RaiseLevelAddFiveSecondsAndShowLevelUp(){
		Start_Game();
		Engine.Run( 9.4f );
		Assert.Equal( "00:31", GameGUI.m_lbTime.text );
		Balloon_Object[] arrRow = Balloons( 3 ).Take( 11 ).ToArray();
		for( int i = 0; i < arrRow.Length; i++ ){
			Place( arrRow[i], -3 + i * 0.6f, 2 );
		}

		// The 9.4 seconds took nine ticks. Touching the middle of eleven gives ten pops, since the
		// touched one stays as a bonus bomb, and the next 0.6 seconds take one more tick, so 30
		// plus five seconds reads 00:35.
		Touch( arrRow[5].transform.position, 0.6f );

		Assert.Equal( 10, Data_Manager.m_nScore );
		Assert.Equal( "LV2", GameGUI.m_lbLevel.text );
		Assert.Equal( "00:35", GameGUI.m_lbTime.text );
		Assert.Equal( 7 * 2, Game.m_cEffect_Ctrl.m_obj_Levelup_Effect.transform.childCount );
	}

	[Fact]
	public void Traps_TouchBombEndsGameAndTimeBombCountsDownToGameOver(){
		Start_Game();
		Touch_Bomb();
		Assert.Equal( Data_Manager.GAME_STATE.GAMEOVER, Data_Manager.m_nGameState );

		Start_Game();
		Balloon_Object cTimeBomb = Place( Balloons()[0], 0, 2, Data_Manager.BALLOON_KIND.TIME_BOMB );
		Engine.Run( 5.5f );
		// The time bomb counts down with the clock: after 5.5 seconds it shows 5, and five more
		// seconds pop it and end the round.
		Assert.Equal( "Image/Game/Letter/Count_5", cTimeBomb.m_TimeSprite.sprite.name );
		Assert.Equal( Data_Manager.GAME_STATE.PLAYING, Data_Manager.m_nGameState );

		Engine.Run( 5 );
		Assert.True( Popped( cTimeBomb ) );
		Assert.Equal( Data_Manager.GAME_STATE.GAMEOVER, Data_Manager.m_nGameState );
	}

	[Fact]
	public void HundredTraps_StartFeverTimeThatEndsByItself(){
		Start_Program();
		m_cMain.Evt_Get_Item_Btn( Data_Manager.AD_REQUEST.REWARD_TOUCH_ITEM );
		m_cMain.Evt_Get_Item_Btn( Data_Manager.AD_REQUEST.REWARD_TOUCH_ITEM );
		Press( Title.m_btnStart );
		foreach( Balloon_Object cBalloon in Balloons().Take( 99 ) ){
			cBalloon.Initialize( Data_Manager.BALLOON_KIND.TOUCH_BOMB );
		}
		Press( GameGUI.m_btnRemoveTouchTrap );
		Engine.Run( 0.5f );
		Assert.False( Data_Manager.m_bFeverTime );
		// 99 removed traps fill the fever gauge to 99 / 100 = 0.99 without fever, and the
		// hundredth, taken by the second item, starts it.
		Assert.Equal( 0.99f, GameGUI.m_barFeverGage.value, 3 );

		Balloons()[0].Initialize( Data_Manager.BALLOON_KIND.TOUCH_BOMB );
		Press( GameGUI.m_btnRemoveTouchTrap );
		Engine.Run( 0.5f );

		Assert.True( Data_Manager.m_bFeverTime );
		Assert.Equal( 9 * 2, Game.m_cEffect_Ctrl.m_arrFeverTime[0].transform.parent.childCount );
		Balloon_Object cStone = Place( Balloons()[0], 0, 2, Data_Manager.BALLOON_KIND.STONE );
		// The stone was made after fever began, so the fever look is put on it by hand, and in
		// fever a touch pops it.
		cStone.Req_ActivateFeverTime();
		Assert.Equal( "Image/Game/Concept_2/Bolloon_Trans", cStone.GetComponent<SpriteRenderer>().sprite.name );
		Touch( cStone.transform.position );
		Assert.True( Popped( cStone ) );

		Engine.Run( 7 );
		// After seven seconds the fever ends by itself, and the balloons get their coloured
		// sprites back.
		Assert.False( Data_Manager.m_bFeverTime );
		Assert.StartsWith( "Image/Game/Concept_2/Balloon_", Balloons()[0].GetComponent<SpriteRenderer>().sprite.name );
	}

	[Fact]
	public void ItemButtons_UseOneItemEach(){
		Start_Program();
		foreach( Data_Manager.AD_REQUEST nRequest in new[]{ Data_Manager.AD_REQUEST.REWARD_TOUCH_ITEM, Data_Manager.AD_REQUEST.REWARD_BOMB_ITEM,
		                                                     Data_Manager.AD_REQUEST.REWARD_TIME_ITEM, Data_Manager.AD_REQUEST.REWARD_TIME_ITEM } ){
			m_cMain.Evt_Get_Item_Btn( nRequest );
		}
		Press( Title.m_btnStart );
		Engine.Run( 5 );
		// Five ticks leave 35 seconds. The item adds ten, but the limit is held at 40.
		Press( GameGUI.m_btnAddTime );
		Engine.Run( 0.4f );
		Assert.Equal( 40, Data_Manager.m_nLimitTime );

		Engine.Run( 19.5f );
		Assert.Equal( "00:20", GameGUI.m_lbTime.text );
		Press( GameGUI.m_btnAddTime );
		Engine.Run( 0.4f );
		// From 00:20 the second item gives 30, and with none left its button is disabled.
		Assert.Equal( 30, Data_Manager.m_nLimitTime );
		Assert.False( GameGUI.m_btnAddTime.isEnabled );

		Balloon_Object cTouchBomb = Place( Balloons()[0], -1, 2, Data_Manager.BALLOON_KIND.TOUCH_BOMB );
		Balloon_Object cTimeBomb = Place( Balloons()[0], 1, 2, Data_Manager.BALLOON_KIND.TIME_BOMB );
		Press( GameGUI.m_btnRemoveTouchTrap );
		Engine.Run( 0.4f );
		Assert.True( Popped( cTouchBomb ) );
		Assert.False( Popped( cTimeBomb ) );
		Press( GameGUI.m_btnRemoveTimeTrap );
		Engine.Run( 0.4f );
		Assert.True( Popped( cTimeBomb ) );

		Assert.Equal( "0", GameGUI.m_lbRemoveTouchTrape.text );
		Assert.False( GameGUI.m_btnRemoveTimeTrap.isEnabled );
		Assert.Equal( Data_Manager.GAME_STATE.PLAYING, Data_Manager.m_nGameState );
		Start_Program( Engine.FRAME_TIME );
		// After the restart every item count is 0, so the spent items were saved as spent.
		Assert.Equal( 0, Data_Manager.m_nRemoveTouchTrap_Cnt + Data_Manager.m_nRemoveTimeTrap_Cnt + Data_Manager.m_nAddTime_Cnt );
	}

	[Fact]
	public void GameOverScreen_ShowsLevelScoreAndKeptBestScoreAfterASecond(){
		Start_Game();
		Place( Balloons( 4 )[0], -1, 2 );
		Touch( Place( Balloons( 4 )[1], 0, 2 ).transform.position );
		Touch_Bomb();
		// Two same-coloured balloons popped together score 2 before the touch bomb ends the round.
		Assert.Equal( "SCORE 2", GameOver.m_lbScore.text );

		Press( GameOver.m_btnReplay );
		Engine.Run( 1 );
		// Half a second after the touch bomb the game-over screen is still hidden, and it appears
		// once the full second has passed.
		Touch_Bomb( 0.5f );
		Assert.False( GameOver.gameObject.activeSelf );
		Engine.Run( 0.6f );

		Assert.True( GameOver.gameObject.activeSelf );
		Assert.Equal( "LEVEL 1", GameOver.m_lbLevel.text );
		Assert.Equal( "SCORE 0", GameOver.m_lbScore.text );
		// The replayed round scored 0, but the best score of 2 is kept, and the restart shows that
		// it was saved.
		Assert.Equal( "BEST SCORE\n2", GameOver.m_lbBestScore.text );
		Assert.False( AdNetwork.IsBannerShown );
		Start_Program( Engine.FRAME_TIME );
		Assert.Equal( 2, Data_Manager.m_nBestScore );
	}

	[Fact]
	public void Continue_GoesOnWithFortySecondsAndTimeBombsAtTenOnlyOnceARound(){
		Start_Game();
		Balloon_Object cTimeBomb = Place( Balloons()[0], 2, 2, Data_Manager.BALLOON_KIND.TIME_BOMB );
		Engine.Run( 5 );
		Touch_Bomb();
		// Before the first game over the time bomb has counted down, and at that game over
		// continue is offered.
		Assert.True( GameOver.m_btnContinue.isEnabled );

		Press( GameOver.m_btnContinue );

		Assert.Equal( Data_Manager.GAME_STATE.PLAYING, Data_Manager.m_nGameState );
		Assert.Equal( 40, Data_Manager.m_nLimitTime );
		// Continue plays a rewarded ad, which the ad network reports as watched, restores 40
		// seconds and sets the time bomb back to ten.
		Assert.Equal( "Image/Game/Letter/Count_10", cTimeBomb.m_TimeSprite.sprite.name );
		Assert.True( GameGUI.gameObject.activeSelf );
		Assert.False( GameOver.gameObject.activeSelf );
		Assert.Equal( 1, AdNetwork.RewardedAdsShown );

		Touch_Bomb();
		// A second game over in the same round offers no continue.
		Assert.False( GameOver.m_btnContinue.isEnabled );
	}

	[Fact]
	public void Replay_StartsNewRoundFourthAfterRewardedAdThirdWithInterstitial(){
		Start_Game();
		Place( Balloons( 0 )[0], -1, 2 );
		Touch( Place( Balloons( 0 )[1], 0, 2 ).transform.position );
		// Over four replays, the third shows an interstitial and the fourth a rewarded ad, and
		// each replay resets score, level and clock.
		for( int i = 1; i <= 4; i++ ){
			Touch_Bomb();
			Press( GameOver.m_btnReplay );

			Assert.Equal( i == 4 ? 1 : 0, AdNetwork.RewardedAdsShown );
			Assert.Equal( i >= 3 ? 1 : 0, AdNetwork.InterstitialsShown );
			Assert.Equal( Data_Manager.GAME_STATE.PLAYING, Data_Manager.m_nGameState );
			Assert.Equal( "0", GameGUI.m_lbScore.text );
			Assert.Equal( "LV1", GameGUI.m_lbLevel.text );
			Assert.Equal( "00:40", GameGUI.m_lbTime.text );
			Assert.Equal( 2, Data_Manager.m_nBestScore );
			Assert.True( Sound.m_asBGM.isPlaying );
			Engine.Run( 0.5f );
		}
	}

	[Fact]
	public void Pause_StopsClockAndMusicNoResumesYesReturnsToTitle(){
		Start_Game();
		Engine.Run( 2 );
		// Two ticks leave 00:38, and the pause stops the music and holds the clock for three
		// seconds.
		Press( GameGUI.m_btnPauseGame );
		Assert.Equal( Data_Manager.GAME_STATE.PAUSE, Data_Manager.m_nGameState );
		Assert.False( Sound.m_asBGM.isPlaying );
		Engine.Run( 3 );
		Assert.Equal( "00:38", GameGUI.m_lbTime.text );

		Press( GUI.m_cPause_GUI_Ctrl.m_btnNo );
		Assert.True( Sound.m_asBGM.isPlaying );
		Engine.Run( 1 );
		Assert.Equal( "00:37", GameGUI.m_lbTime.text );

		// Pressing the Back key during play opens the pause dialog again.
		Engine.Back();
		Engine.Run( Engine.FRAME_TIME );
		Assert.True( GUI.m_cPause_GUI_Ctrl.gameObject.activeSelf );
		Press( GUI.m_cPause_GUI_Ctrl.m_btnYes );

		Assert.Equal( Data_Manager.GAME_STATE.READY, Data_Manager.m_nGameState );
		Assert.True( Title.gameObject.activeSelf && Title.m_btnNoAD.gameObject.activeSelf );
		Assert.False( GameGUI.gameObject.activeSelf );
		Assert.False( AdNetwork.IsBannerShown );
	}

	[Fact]
	public void Setup_SwitchesMusicAndEffectsAndCancelCloses(){
		Start_Program();
		Press( Title.m_btnSetup );
		Setup_GUI_Ctrl cSetup = GUI.m_cSetup_GUI_Ctrl;
		Assert.True( cSetup.gameObject.activeSelf );

		Press( cSetup.m_btnSound );
		Assert.False( Sound.m_asBGM.isPlaying );
		Assert.True( cSetup.m_objSoundOff.activeSelf );
		// The effect button turns effect sounds off, so the cancel press below adds no one-shot.
		Press( cSetup.m_btnEffect );
		int nSounds = Sound.m_asEffect.oneShotCount;
		Press( cSetup.m_btnCancel );

		Assert.Equal( nSounds, Sound.m_asEffect.oneShotCount );
		Assert.False( cSetup.gameObject.activeSelf );
		Press( Title.m_btnSetup );
		Press( cSetup.m_btnSound );
		Assert.True( Sound.m_asBGM.isPlaying );
	}

	[Fact]
	public void Help_TurnsPagesAndClosingLetsClockRunAgain(){
		Start_Game();
		Press( GameGUI.m_btnHelp );
		Help_GUI_Ctrl cHelp = GUI.m_cHelp_GUI_Ctrl;
		Assert.True( cHelp.m_objPage_1.activeSelf );
		Press( cHelp.m_btnPage );
		Assert.True( cHelp.m_objPage_2.activeSelf && !cHelp.m_objPage_1.activeSelf );
		// While help is open the clock holds at 00:40, and closing it lets one second take one
		// tick.
		Assert.Equal( UIBasicSprite.Flip.Horizontally, cHelp.m_texPage_Arrow.flip );
		Engine.Run( 3 );
		Assert.Equal( "00:40", GameGUI.m_lbTime.text );

		Press( cHelp.m_btnClose );
		Engine.Run( 1 );

		Assert.False( cHelp.gameObject.activeSelf );
		Assert.Equal( "00:39", GameGUI.m_lbTime.text );
	}

	[Fact]
	public void ItemDialog_GivesOneItemAfterRewardedAdAndCancelCloses(){
		Start_Game();
		Touch_Bomb();
		Press( GameOver.m_btnItem );
		ItemAD_GUI_Ctrl cItemAD = GUI.m_cItemAD_GUI_Ctrl;
		Assert.True( cItemAD.gameObject.activeSelf );

		Press( Button( cItemAD, "m_btnGetTouch" ) );
		Press( Button( cItemAD, "m_btnGetBomb" ) );
		Press( Button( cItemAD, "m_btnGetTime" ) );
		Press( cItemAD.m_btnCancel );

		Assert.False( cItemAD.gameObject.activeSelf );
		// Each get button plays a rewarded ad and gives one item of its kind, and the restart
		// shows all three were saved.
		Assert.Equal( 3, AdNetwork.RewardedAdsShown );
		Start_Program( Engine.FRAME_TIME );
		Assert.Equal( ( 1, 1, 1 ), ( Data_Manager.m_nRemoveTouchTrap_Cnt, Data_Manager.m_nRemoveTimeTrap_Cnt, Data_Manager.m_nAddTime_Cnt ) );
	}

	[Fact]
	public void NoAD_UnpaidKeepsAdsPaidUsesNoAdScreen(){
		Start_Game();
		Touch_Bomb();
		Press( GameOver.m_btnNoAD );
		Press( GameOver.m_btnReplay );
		// Unpaid, NoAD changes nothing, and the next round still has the ad area and the banner.
		Assert.True( GameGUI.m_objAD_GUI.activeSelf );
		Assert.True( AdNetwork.IsBannerShown );

		Engine.Run( 0.5f );
		Touch_Bomb();
		// Once the store answers paid, NoAD sets the flag, and the next round has the no-ad area
		// and no banner.
		Store.AnswerPaidForTest( true );
		Press( GameOver.m_btnNoAD );
		Press( GameOver.m_btnReplay );

		Assert.True( Data_Manager.m_bNoAD );
		Assert.True( GameGUI.m_objNO_AD_GUI.activeSelf );
		Assert.False( GameGUI.m_objAD_GUI.activeSelf );
		Assert.False( AdNetwork.IsBannerShown );
	}

	[Fact]
	public void FaceBook_OpensTheGamesPage(){
		Start_Game();
		Touch_Bomb();
		// OpenURL writes the address to the console, so the console is captured here and restored
		// even if the press throws.
		TextWriter cOut = Console.Out;
		var cWriter = new StringWriter();
		Console.SetOut( cWriter );
		try{
			Press( GameOver.m_btnFace );
		}
		finally{
			Console.SetOut( cOut );
		}
		Assert.Equal( "open url: https://www.facebook.com/torrira", cWriter.ToString().Trim() );
	}

	[Fact]
	public void SavedData_SurvivesRestart(){
		Start_Program();
		m_cMain.Evt_Get_Item_Btn( Data_Manager.AD_REQUEST.REWARD_BOMB_ITEM );
		Press( Title.m_btnSetup );
		Press( GUI.m_cSetup_GUI_Ctrl.m_btnEffect );
		Press( Title.m_btnStart );
		Touch( Place( Balloons( 1 )[0], 0, 2 ).transform.position );
		Touch_Bomb();

		Start_Program( Engine.FRAME_TIME );

		// The restart loads the best score of 1, the unused bomb item and the sound settings from
		// the data folder.
		Assert.Equal( 1, Data_Manager.m_nBestScore );
		Assert.Equal( 1, Data_Manager.m_nRemoveTimeTrap_Cnt );
		Assert.False( Data_Manager.m_bSoundOn );
		Assert.True( Data_Manager.m_bMusicOn );
	}
}
