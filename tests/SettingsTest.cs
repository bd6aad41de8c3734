/*
 * Saves changed settings into a new empty save folder and reloads them, then checks that Reset
 * followed by Load brings back music on and an empty language.
 */
using JalneRen;
using Xunit;

public class SettingsTest
{
	[Fact]
	public void SettingsAreSavedAndLoadedBack()
	{
		Fresh.SaveFolder();
		Settings.instance.Load();
		Assert.True(Settings.instance.musicOn);

		Settings.instance.musicOn = false;
		Settings.instance.language = "de";
		Settings.instance.qualityLevel = QualityLevel.Low;
		Settings.instance.Save();
		Settings.instance.Load();

		Assert.False(Settings.instance.musicOn);
		Assert.Equal("de", Settings.instance.language);
		Assert.Equal(QualityLevel.Low, Settings.instance.qualityLevel);

		Settings.instance.Reset();
		Settings.instance.Load();
		Assert.True(Settings.instance.musicOn);
		Assert.Equal(string.Empty, Settings.instance.language);
	}
}
