// The start: the engine's part and no more. It empties the engine, builds the scene and plays its
// first frame, keeps the saved data beside the program, then reads commands, one a line (see README.md):
//   wait S | touch X Y | back | press NAME | show
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// Reset must come first: the engine keeps its objects in static lists, so anything left from an
// earlier build would stay in the scene and keep getting frames.
Engine.Reset();
Engine.DataPath = AppContext.BaseDirectory;
Main_Manager cMain = Main_Scene.Build();
Engine.Run( Engine.FRAME_TIME );

string strLine;
while( ( strLine = Console.ReadLine() ) != null ){

	// Runs of spaces collapse, so "touch  10   20" still gives three words, and a blank line gives
	// none and is skipped.
	string[] arrWords = strLine.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
	if( arrWords.Length == 0 ){
		continue;
	}

	switch( arrWords[0] ){
		// A case whose when guard fails falls through to default, so "wait x" or "touch 5" prints
		// the usage line instead of running anything.
		case "wait" when arrWords.Length == 2 && Number( arrWords[1], out float fSeconds ):
			Engine.Run( fSeconds );
			break;

		case "touch" when arrWords.Length == 3 && Number( arrWords[1], out float fX ) && Number( arrWords[2], out float fY ):
			Engine.Touch( fX, fY );
			// Touch only queues input for the next frame, so one frame is played to deliver it;
			// back and press do the same.
			Engine.Run( Engine.FRAME_TIME );
			break;

		case "back" when arrWords.Length == 1:
			Engine.Back();
			Engine.Run( Engine.FRAME_TIME );
			break;

		case "press" when arrWords.Length == 2:
			Press( arrWords[1] );
			break;

		case "show" when arrWords.Length == 1:
			Show();
			break;

		default:
			Console.WriteLine( "not a command: " + strLine + " (wait S, touch X Y, back, press NAME, show)" );
			break;
	}
}

// The invariant culture keeps the decimal point a dot on any locale, so "0.5" always parses;
// NumberStyles.Float also accepts a sign and an exponent such as 1e1.
bool Number( string strWord, out float fValue ){
	return float.TryParse( strWord, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue );
}

// Presses the active button of that name, then runs one frame.
void Press( string strName ){

	// The first button with the name ends the search, in the order FindObjectsOfType returns them,
	// so a disabled one answers "is off" even when an enabled one shares its name.
	foreach( UIButton btn in UnityEngine.Object.FindObjectsOfType<UIButton>() ){

		if( btn.name != strName ){
			continue;
		}
		if( !btn.isEnabled ){
			Console.WriteLine( strName + " is off" );
			return;
		}
		btn.OnClick();
		Engine.Run( Engine.FRAME_TIME );
		return;
	}
	Console.WriteLine( strName + " is not on screen" );
}

// The screen as text.
void Show(){

	Console.WriteLine( "state " + Data_Manager.m_nGameState );

	foreach( UILabel lb in UnityEngine.Object.FindObjectsOfType<UILabel>() ){
		Console.WriteLine( "label " + lb.name + ": " + lb.text.Replace( "\n", " " ) );
	}
	foreach( UIButton btn in UnityEngine.Object.FindObjectsOfType<UIButton>() ){
		Console.WriteLine( "button " + btn.name + ( btn.isEnabled ? " on" : " off" ) );
	}

	Balloon_Object[] arrBalloons = UnityEngine.Object.FindObjectsOfType<Balloon_Object>();
	// The sorted keys keep the counts in enum order on every run; TryGetValue leaves nCount at 0
	// for a kind not yet seen, so the first balloon of a kind stores 1.
	var dicCount = new SortedDictionary<Data_Manager.BALLOON_KIND, int>();
	foreach( Balloon_Object cBalloon in arrBalloons ){
		dicCount.TryGetValue( cBalloon.Req_Get_Kind(), out int nCount );
		dicCount[cBalloon.Req_Get_Kind()] = nCount + 1;
	}
	Console.WriteLine( "balloons " + arrBalloons.Length + ( dicCount.Count > 0 ? ": " + string.Join( ", ", dicCount ) : "" ) );

	foreach( Balloon_Object cBalloon in arrBalloons ){
		Vector3 vecScreen = cMain.m_cGame_Manger.m_MainCamera.WorldToScreenPoint( cBalloon.transform.position );
		// The ?. only covers a renderer with no sprite; a balloon with no SpriteRenderer at all
		// throws here.
		string strSprite = cBalloon.GetComponent<SpriteRenderer>().sprite?.name;
		Console.WriteLine( string.Format( CultureInfo.InvariantCulture, "balloon {0} {1} at {2:0} {3:0}",
		                                  cBalloon.Req_Get_Kind(), strSprite, vecScreen.x, vecScreen.y ) );
	}

	AudioSource asEffect = cMain.m_cSoundManager.m_asEffect;
	Console.WriteLine( "music " + ( cMain.m_cSoundManager.m_asBGM.isPlaying ? "playing" : "stopped" )
	                   + ", effect sounds played " + asEffect.oneShotCount
	                   + ", banner " + ( AdNetwork.IsBannerShown ? "shown" : "hidden" ) );
}
