/*
 * Checks the hidden debug panel: four taps on the version button leave it closed and the fifth
 * opens it, then its medal button and colour fields change the saved stats and the theme.
 */
using UnityEngine;
using Xunit;

public class DebugPanelTest
{
	[Fact]
	public void FiveTapsOnTheVersionOpenThePanelWhoseButtonsAndColoursWork()
	{
		Fresh.Start();
		NMButton version = Fresh.Find<NMButton>(b => b.label != null && b.label.text == JalneRen.Version.versionNr + " (" + JalneRen.Version.buildNr + ")");
		for (int i = 0; i < 4; i++)
			Fresh.Tap(version);
		Assert.DoesNotContain("button Unlock All Medals", GUI.controls);
		Fresh.Tap(version);
		Fresh.Frames(1);
		Assert.Contains("button Unlock All Medals", GUI.controls);

		GUI.Click("Unlock All Medals");
		Fresh.Frames(1);
		Stats.instance.Load();
		Assert.All(Stats.instance.medalsCollected, m => Assert.Equal(100, m));
		Assert.Equal(100, Stats.instance.pegsRemoved[6]);

		// Starts black so the check can tell the handler ran; the colours are typed as hex text,
		// one with alpha and one without.
		Color seen = Color.black;
		ThemeManager.instance.ThemeSwitched += () => seen = ThemeManager.instance.backgroundColor;
		GUI.Type("backgroundColor", "ff0000ff");
		GUI.Type("pegColor2", "00ff00");
		Fresh.Frames(2);
		Assert.Equal(Color.red, seen);
		Assert.Equal(new Color(0, 1, 0), ThemeManager.instance.pegColors[1]);
	}
}
