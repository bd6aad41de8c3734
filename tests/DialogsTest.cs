/*
 * The constructor runs Fresh.Start before every test, so each test begins from a fresh game. Each
 * test shows one dialog directly, taps its buttons, and checks the language, what the opener is
 * told on close, the chosen challenge, the medal text and the message bar's life cycle.
 */
using UnityEngine;
using Xunit;

public class DialogsTest
{
	public DialogsTest()
	{
		Fresh.Start();
	}

	[Fact]
	public void ALanguageButtonChangesTheLanguageAndSavesIt()
	{
		new DialogLanguage().Show();
		Fresh.Frames(30);
		Fresh.Tap(Fresh.Find<NMButton>(b => "de".Equals(b.data)));

		// The German label and a reload from disk show that the choice took effect on screen and
		// was saved, not just set in memory.
		Assert.Equal("de", TextManager.GetInstance().language);
		Assert.NotNull(Fresh.Find<NMLabel>(l => l.text == "Sprache"));
		JalneRen.Settings.instance.Load();
		Assert.Equal("de", JalneRen.Settings.instance.language);
	}

	[Fact]
	public void TheCloseButtonHidesTheDialogAndTellsTheOpener()
	{
		DialogLanguage dialog = new DialogLanguage();
		object closedWith = null;
		dialog.SignalHidden += d => closedWith = d.lastPressedButtonData;
		dialog.Show();
		Fresh.Frames(30);
		Fresh.Tap(Fresh.Find<NMButton>(b => "Close".Equals(b.data)));
		Fresh.Frames(30);

		Assert.Equal("Close", closedWith);
		Assert.Null(dialog.container);
		// Closing without a choice leaves the language at en.
		Assert.Equal("en", TextManager.GetInstance().language);
	}

	[Fact]
	public void ATapOnAChallengeCellPicksItAndHidesTheDialog()
	{
		DialogChallenges dialog = new DialogChallenges();
		dialog.Show();
		Fresh.Frames(30);
		Fresh.Tap(Fresh.Find<ChallengeView>(v => v.challengeInfo.id == "trick_2"));
		Fresh.Frames(30);

		Assert.Equal("trick_2", Core.currentChallenge.id);
		Assert.Equal(DialogStates.Hidden, dialog.state);
	}

	[Fact]
	public void TheMedalsDialogCountsToTheNextThreshold()
	{
		Stats.instance.medalsCollected[0] = 3;
		Stats.instance.medalsReported[0] = 1;
		new DialogProgress().Show();

		// With 3 collected and 1 reported, the text shows 2 for the last game; line breaks are
		// turned into spaces before the comparison.
		Assert.NotNull(Fresh.Find<NMLabel>(l => l.text.Replace("\n", " ") == "2 in the last game, 7 more for silver"));
	}

	[Fact]
	public void AQueuedMessageAppearsShowsAndLeaves()
	{
		MessageBar.instance.AddMessageToQueue("Hello", "World", "Achievement", 0.6f, 1);
		Fresh.Frames(20);
		Assert.True(MessageBar.instance.IsMessageOpen());
		Assert.Contains("label \"World\"", Futile.Describe());

		// After 110 frames in all, the bar is closed and has let go of its stage.
		Fresh.Frames(90);
		Assert.False(MessageBar.instance.IsMessageOpen());
		Assert.Null(MessageBar.instance.stage);
	}
}
