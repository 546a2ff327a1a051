/*
 * Gives static access to saved progress and settings kept in PlayerPrefs. Two nested classes, each
 * created on first use, map every value to a fixed key. Getters read PlayerPrefs on every call and
 * setters write straight through, so no values are held in memory.
 */
using UnityEngine;

public static class Game 
{
	public static int GetOpenedScene()
	{
		return GetSavedGame().OpenedScene;
	}

	public static int GetCurrentScene()
	{
		return GetSavedGame().CurrentScene;
	}

	public static int GetCurrentAct()
	{
		return GetSavedGame().CurrentAct;
	}

	public static int GetGlowingJarStatus()
	{
		return GetSavedGame().GlowingJarStatus;
	}


	public static string GetLanguage()
	{
		return GetGameSettings().Language;
	}

	public static float GetVolumeSound()
	{
		return GetGameSettings().VolumeSound;
	}

	public static float GetVolumeMusic()
	{
		return GetGameSettings().VolumeMusic;
	}

	public static bool IsFirstRunning()
	{
		return GetGameSettings().IsFirstRunning;
	}

	public static void SetVolumeMusic(float value)
	{
		GetGameSettings().VolumeMusic = value;
	}

	public static void SetVolumeSound(float value)
	{
		GetGameSettings().VolumeSound = value;
	}

	public static void SetLanguage(string value)
	{
		GetGameSettings().Language = value;
	}

	public static void SetIsFirstRunning()
	{
		GetGameSettings().IsFirstRunning = false;
	}



	private static SavedGame savedGame;

	private static SavedGame GetSavedGame()
	{
		if (savedGame == null) {
			savedGame = new SavedGame();
		}
		return savedGame;
	}


	private static GameSettings gameSettings;

	private static GameSettings GetGameSettings()
	{
		if (gameSettings == null) {
			gameSettings = new GameSettings();
		}
		return gameSettings;
	}



	public static void SetOpenedScene(int value)
	{
		// if max opened scene index
		if (GetOpenedScene() < value) {
			GetSavedGame().OpenedScene = value;
		}
	}

	public static void SetCurrentScene(int value)
	{
		GetSavedGame().CurrentScene = value;
	}

	public static void SetCurrentAct(int value)
	{
		GetSavedGame().CurrentAct = value;
	}

	public static void SetGlowingJarStatus(int value)
	{
		GetSavedGame().GlowingJarStatus = value;
	}
	
	public static void ResetSaveData()
	{
		// The reset leaves GlowingJarStatus untouched.
		GetSavedGame().OpenedScene = 0;
		GetSavedGame().CurrentScene = 0;
		GetSavedGame().CurrentAct = 0;
	}


	private class SavedGame
	{
		private string openedSceneName = "Opened Scene";
		private string currentSceneName = "Current Scene";
		private string currentActName = "Current Act";
		private string glowingJarStatusName = "Glowing Jar Status";

		public int OpenedScene
		{
			// When a key is absent, each progress value reads as 0.
			get { return PlayerPrefs.GetInt(openedSceneName, 0); }
			set { PlayerPrefs.SetInt(openedSceneName, value); }
		}

		public int CurrentScene
		{
			get { return PlayerPrefs.GetInt(currentSceneName, 0); }
			set { PlayerPrefs.SetInt(currentSceneName, value); }
		}
		
		public int CurrentAct
		{
			get { return PlayerPrefs.GetInt(currentActName, 0); }
			set { PlayerPrefs.SetInt(currentActName, value); }
		}

		public int GlowingJarStatus
		{
			get { return PlayerPrefs.GetInt(glowingJarStatusName, 0); }
			set { PlayerPrefs.SetInt(glowingJarStatusName, value); }
		}
	}



	private class GameSettings
	{
		private string languageName = "Language";
		private string volumeSoundName = "Volume Sound";
		private string volumeMusicName = "Volume Music";
		private string isFirstRunning = "Is First Running";
	
		public string Language
		{
			get {
				// Default language
				if (PlayerPrefs.HasKey(languageName)) {
					return PlayerPrefs.GetString(languageName);
				}
				else {
					// Get language form system
					SystemLanguage systemLanguage = Application.systemLanguage;
					string suffix = "en";
					switch (systemLanguage) {
					case SystemLanguage.French: suffix = "fr"; break;
					case SystemLanguage.German: suffix = "de"; break;
					case SystemLanguage.Dutch: suffix = "ne"; break;
					case SystemLanguage.Russian: suffix = "ru"; break;
					case SystemLanguage.Spanish: suffix = "es"; break;
					default: suffix = "en"; break;
					}
					PlayerPrefs.SetString(languageName, suffix);
					return suffix;
				}
			}
			set { PlayerPrefs.SetString(languageName, value); }
		}
		
		public float VolumeSound
		{
			// Volumes default to 0.5 when no value is stored.
			get { return PlayerPrefs.GetFloat(volumeSoundName, 0.5f); }
			set { PlayerPrefs.SetFloat(volumeSoundName, value); }
		}

		public float VolumeMusic
		{
			get { return PlayerPrefs.GetFloat(volumeMusicName, 0.5f); }
			set { PlayerPrefs.SetFloat(volumeMusicName, value); }
		}

		public bool IsFirstRunning
		{
			// An absent key or 0 reads as true. The setter writes 0 for true and int.MaxValue for
			// false, and any nonzero value reads as false.
			get { return (0 == PlayerPrefs.GetInt(isFirstRunning, 0)); }
			set { PlayerPrefs.SetInt(isFirstRunning, value ? 0 : int.MaxValue); }
		}
	}
}
