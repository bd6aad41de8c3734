using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// The game's texts in the chosen language, read from Resources/Texts/&lt;language&gt;.
/// </summary>
public class TextManager
{
	public static string[] languages = { "en", "de" };
	public static string[] languageNames = { "English", "Deutsch" };

	private static TextManager _instance;
	private Dictionary<string, string> _texts = new Dictionary<string, string>();

	public string language = string.Empty;

	public static TextManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new TextManager();
			_instance.LoadLanguage(languages[0]);
		}
		return _instance;
	}

	/// <summary>
	/// A language without texts falls back to the first one.
	/// </summary>
	public void LoadLanguage(string newLanguage)
	{
		TextAsset asset = Resources.Load<TextAsset>("Texts/" + newLanguage);
		if (asset == null)
		{
			newLanguage = languages[0];
			asset = Resources.Load<TextAsset>("Texts/" + newLanguage);
		}
		_texts = JsonReader.Deserialize<Dictionary<string, string>>(asset.text);
		language = newLanguage;
	}

	/// <summary>
	/// A key without a text comes back as itself.
	/// </summary>
	public string GetText(string key)
	{
		string text;
		return _texts.TryGetValue(key, out text) ? text : key;
	}
}
