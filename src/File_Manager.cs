/*
 * Keeps the best score, the three item counts and the two sound switches in a text file under
 * Application.persistentDataPath, one value per line. Save_Info writes them in a fixed order and
 * Load_Info reads them back by position, so both lists must change together.
 */
using UnityEngine;
using System.IO;

public static class File_Manager {

	private const string FILE_NAME = "BalloonPop_Info.txt";

	// Best score, the three item counts, the music and effect switches: a line each.
	public static void Save_Info(){

		string[] arrLines = {
			Data_Manager.m_nBestScore.ToString(),
			Data_Manager.m_nRemoveTouchTrap_Cnt.ToString(),
			Data_Manager.m_nRemoveTimeTrap_Cnt.ToString(),
			Data_Manager.m_nAddTime_Cnt.ToString(),
			Data_Manager.m_bMusicOn.ToString(),
			Data_Manager.m_bSoundOn.ToString()
		};

		File.WriteAllLines( Get_FilePath(), arrLines );
	}

	public static void Load_Info(){

		if( !File.Exists( Get_FilePath() ) ){
			// With no file yet, the values already in Data_Manager are kept as they are.
			return;
		}

		string[] arrLines = File.ReadAllLines( Get_FilePath() );

		// A file with fewer than six lines, or a line that is not a number or True/False, throws
		// here.
		Data_Manager.m_nBestScore = int.Parse( arrLines[0] );
		Data_Manager.m_nRemoveTouchTrap_Cnt = int.Parse( arrLines[1] );
		Data_Manager.m_nRemoveTimeTrap_Cnt = int.Parse( arrLines[2] );
		Data_Manager.m_nAddTime_Cnt = int.Parse( arrLines[3] );
		Data_Manager.m_bMusicOn = bool.Parse( arrLines[4] );
		Data_Manager.m_bSoundOn = bool.Parse( arrLines[5] );
	}

	private static string Get_FilePath(){
		return Path.Combine( Application.persistentDataPath, FILE_NAME );
	}
}
