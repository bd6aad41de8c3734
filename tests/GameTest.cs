/*
 * Drives whole games through the Fresh harness and checks what lands in the shared Stats.instance:
 * a normal game from the start menu to game over and its saved record, a second chance that
 * continues the same game, medals at score steps, and the new-record message with its sound. Each
 * test starts with Fresh.Start or Fresh.Play and then reads Stats.instance, so counts such as
 * gamesPlayed being 1 assume each test begins from fresh stats.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class GameTest
{
	/// <summary>
	/// Drops at most 60 balls at the top peg, stopping as soon as the state is Game_Over, then runs
	/// 70 more frames before the caller checks the result; the cap keeps a game that never ends
	/// from looping forever.
	/// </summary>
	private static void PlayUntilOver(BallGame game)
	{
		for (int drop = 0; drop < 60 && game.state != GameStates.Game_Over; drop++)
			Fresh.DropAtTopPeg();
		Fresh.Frames(70);
	}

	[Fact]
	public void TheStartOpensTheMenuAndANormalGameScoresEndsAndIsSaved()
	{
		Fresh.Start();
		Assert.Contains("label \"Play\"", Futile.Describe());
		// Nothing of the game is drawn over the menu, whose last line is the version label.
		string[] screen = Futile.Describe().TrimEnd().Split('\n');
		// The version label is built from versionNr followed by buildNr in brackets.
		Assert.StartsWith("label \"" + JalneRen.Version.versionNr + " (" + JalneRen.Version.buildNr + ")\"", screen[screen.Length - 1]);

		BallGame game = Fresh.Play(1);
		Assert.Equal(GameStates.Playing, game.state);
		PlayUntilOver(game);

		Assert.Equal(GameStates.Game_Over, game.state);
		Assert.True(Stats.instance.scoreLast > 0);
		// Every scored point is also a removed peg, so the all-time removal count can't be below
		// this game's score.
		Assert.True(Stats.instance.pegsRemovedTotal >= Stats.instance.scoreLast);
		// At game over the rows created reach more than Core.pegsHigh pegs high.
		Assert.True(game.world.CalcGameHeightInPegs(game.rowsCreated) > Core.pegsHigh);
		Assert.NotNull(Fresh.Find<NMLabel>(l => l.text == "Game over"));
		int score = Stats.instance.scoreLast;
		// Reloading the stats means the checks below read what was stored at game over, not only
		// the values held in memory.
		Stats.instance.Load();
		Assert.Equal(1, Stats.instance.gamesPlayed);
		Assert.Equal(score, Stats.instance.scoreRecord);
		Assert.Equal(score, Stats.instance.mostRecentScore);
	}

	[Fact]
	public void ASecondChanceGivesBackTheRowsOnceAndTheGameCountsOnce()
	{
		BallGame game = Fresh.Play(1);
		PlayUntilOver(game);
		int firstScore = Stats.instance.scoreLast;
		int rows = game.rowsCreated;

		// The second chance gives two spare rows; the next drop uses both up while rowsCreated
		// stays the same, so the rows come from the spares and no new ones are made.
		Fresh.Tap(Fresh.Find<NMButton>(b => "SECOND_CHANCE".Equals(b.data)));
		Assert.Equal(2, game.spareRows);
		Fresh.WaitForBall();
		Assert.Equal(GameStates.Playing, game.state);
		Fresh.Drop(new Vector2(150, 150));
		Assert.Equal(0, game.spareRows);
		Assert.Equal(rows, game.rowsCreated);

		PlayUntilOver(game);
		// After the second game over the button is gone, only one game is counted and stored as a
		// recent score, and the total equals this game's score.
		Assert.Null(Fresh.Find<NMButton>(b => "SECOND_CHANCE".Equals(b.data)));
		Assert.Equal(1, Stats.instance.gamesPlayed);
		Assert.Equal(1, Stats.instance.recentScoreIdx);
		Assert.Equal(Stats.instance.scoreGame, Stats.instance.scoreTotal);
		Assert.True(Stats.instance.scoreLast >= firstScore);
	}

	[Fact]
	public void MedalsComeAsTheScorePassesFiftyAHundredAndTwoHundred()
	{
		Fresh.Play(2);
		// Setting scoreGame just before each drop puts the score past 50, then 100, then 200, and
		// each drop collects the medal for that step once.
		foreach (int score in new[] { 60, 110, 210 })
		{
			Stats.instance.scoreGame = score;
			Fresh.Drop(new Vector2(150, 150));
		}

		Assert.Equal(new[] { 1, 1, 1 }, new[] { Stats.instance.medalsCollectedGame[0], Stats.instance.medalsCollectedGame[1], Stats.instance.medalsCollectedGame[2] });
		Assert.NotNull(Fresh.Find<MedalBar>(b => true));
	}

	[Fact]
	public void PassingTheRecordShowsTheEncouragementWithItsSound()
	{
		Fresh.Play(1);
		// With the record set to 2, balls are dropped until the game score reaches 2, at most 20
		// times; clearing the played list first means the "Medal" sound found afterwards came from
		// this run.
		Stats.instance.scoreRecord = 2;
		AudioController.played.Clear();
		for (int drop = 0; drop < 20 && Stats.instance.scoreGame < 2; drop++)
			Fresh.DropAtTopPeg();
		Fresh.Frames(90);

		Assert.NotNull(Fresh.Find<NMLabel>(l => l.text == "New record!"));
		Assert.Contains("Medal", AudioController.played);
	}
}
