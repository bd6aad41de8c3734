/*
 * Tests ThemeManager and ThemeData on the shipped themes, which are loaded once per run, with the
 * settings reset in a fresh save folder before each test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ThemeTest
{
	public ThemeTest()
	{
		Fresh.SaveFolder();
		JalneRen.Settings.instance.Reset();
		Fresh.Themes();
	}

	[Fact]
	public void SwitchingThemeRecoloursFromTheShippedData()
	{
		Color seen = Color.red;
		// The handler is removed again, so later tests on the shared instance do not run it.
		ThemeManager.ThemeManagerEventHandler handler = delegate { seen = ThemeManager.instance.backgroundColor; };
		ThemeManager.instance.ThemeSwitched += handler;
		ThemeManager.instance.SwitchToTheme("Dark");
		ThemeManager.instance.ThemeSwitched -= handler;

		Assert.Equal(NMMath.HexToColor("#1b1d26"), seen);
		Assert.Equal(NMMath.HexToColor("#5bc0eb"), ThemeManager.instance.pegColors[0]);
		Assert.Equal("Dark", JalneRen.Settings.instance.activeTheme);
		Assert.Equal(2, ThemeManager.instance.nrOfThemes);
		Assert.Equal(2f, ThemeManager.instance.trailSpeed);
	}

	[Fact]
	public void AThemeWithFewerThanSevenPegColoursGetsSevenReds()
	{
		Theme theme = new Theme();
		theme.pegColors = new List<Color> { Color.white, Color.black };
		// Two colours are too few, so all seven slots come back red.
		ThemeManager.instance.CopyThemeColors(theme);

		Assert.Equal(7, ThemeManager.instance.pegColors.Count);
		Assert.All(ThemeManager.instance.pegColors, c => Assert.Equal(Color.red, c));
	}

	[Fact]
	public void OnlyUnlockedThemesBecomeActive()
	{
		ThemeData.instance.Reset();
		JalneRen.Settings.instance.activeTheme = "Dark";
		// Dark is set but not unlocked after Reset, so Light is reported until all themes are
		// unlocked.
		Assert.Equal("Light", ThemeData.instance.GetActiveTheme());

		ThemeData.instance.UnlockAllThemes();
		Assert.Equal("Dark", ThemeData.instance.GetActiveTheme());
	}
}
