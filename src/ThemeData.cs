using System.Collections.Generic;

/// <summary>
/// Which colour themes the player has unlocked, stored under the key "ThemeData". "Light" is always
/// open; the active theme is the one Settings remembers, when it is open.
/// </summary>
public class ThemeData
{
	private static ThemeData _instance;
	private static string _key = "ThemeData";

	public List<string> unlockedThemes = new List<string>();

	public static ThemeData instance
	{
		get
		{
			if (_instance == null)
			{
				SavedData saved = SavedData.Load(_key);
				_instance = saved != null ? JsonFx.Json.JsonReader.Deserialize<ThemeData>(saved.decryptedData) : new ThemeData();
			}
			return _instance;
		}
	}

	public bool IsThemeUnlocked(string themeId)
	{
		return themeId == "Light" || unlockedThemes.Contains(themeId);
	}

	public string GetActiveTheme()
	{
		string themeId = JalneRen.Settings.instance.activeTheme;
		return IsThemeUnlocked(themeId) ? themeId : "Light";
	}

	public void UnlockAllThemes()
	{
		unlockedThemes = new List<string>(ThemeManager.themeIds);
		Save();
	}

	public void Reset()
	{
		_instance = new ThemeData();
		Save();
	}

	public void Save()
	{
		SavedData.Save(_instance, _key);
	}
}
