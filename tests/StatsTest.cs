/*
 * Tests Stats through its shared instance; the constructor gives each test a new save folder and
 * resets that instance. The tests cover saving and reloading, the load defaults, the run of
 * consecutive days, the last twelve scores and the medal counts.
 */
using System;
using Xunit;

public class StatsTest
{
	public StatsTest()
	{
		Fresh.SaveFolder();
		Stats.instance.Reset();
	}

	[Fact]
	public void StatsAreSavedAndLoadedBackWithTheirDates()
	{
		Stats.instance.Load();
		// Load sets the last played date to today, and the later reload keeps it at today.
		Assert.Equal(DateTime.Today, Stats.instance.lastPlayedDate);

		Stats.instance.scoreRecord = 42;
		Stats.instance.pegsRemoved[6] = 3;
		Stats.instance.lastCalltoRequestReview = new DateTime(2026, 1, 2, 3, 4, 5);
		Stats.instance.Save();
		Stats.instance.Load();

		Assert.Equal(42, Stats.instance.scoreRecord);
		Assert.Equal(3, Stats.instance.pegsRemoved[6]);
		Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), Stats.instance.lastCalltoRequestReview);
		Assert.Equal(DateTime.Today, Stats.instance.lastPlayedDate);
	}

	[Fact]
	public void ALoadGivesTheDefaultsAndSparesAFlaggedSessionRecordOnce()
	{
		Stats.instance.Load();
		Assert.Equal(3, Stats.instance.interstitialFrequencyGamesPlayed);
		Assert.Equal(2, Stats.instance.secondChanceNrOfRows);

		Stats.instance.scoreSessionRecord = 42;
		Stats.instance.skipNextSessionReset = true;
		Stats.instance.Save();
		// As a restart loads it, into a fresh object.
		new Stats().Load();
		Assert.Equal(42, Stats.instance.scoreSessionRecord);
		Assert.False(Stats.instance.skipNextSessionReset);
	}

	[Fact]
	public void ConsecutiveDaysGrowOnTheNextDayAndRestartAfterAGap()
	{
		Stats stats = Stats.instance;
		stats.lastPlayedDate = DateTime.Today.AddDays(-1);
		stats.consecutiveDays = 3;
		stats.scoreDailyRecord = 50;
		// One day after the last play the run grows from 3 to 4, the record follows it, and the
		// daily record starts again at 0.
		stats.CheckDailyRecordAndConsecutiveDays();
		Assert.Equal(4, stats.consecutiveDays);
		Assert.Equal(4, stats.consecutiveDaysRecord);
		Assert.Equal(0, stats.scoreDailyRecord);

		stats.scoreDailyRecord = 60;
		stats.CheckDailyRecordAndConsecutiveDays();
		Assert.Equal(4, stats.consecutiveDays);
		Assert.Equal(60, stats.scoreDailyRecord);

		// A three-day gap restarts the run at 1 but leaves the record at 4.
		stats.lastPlayedDate = DateTime.Today.AddDays(-3);
		stats.CheckDailyRecordAndConsecutiveDays();
		Assert.Equal(1, stats.consecutiveDays);
		Assert.Equal(4, stats.consecutiveDaysRecord);
	}

	[Fact]
	public void RecentScoresKeepTheLastTwelveAndRecordsFollow()
	{
		Stats stats = Stats.instance;
		for (int score = 1; score <= 13; score++)
		{
			stats.scoreLast = score;
			stats.UpdateRecords();
			stats.UpdateAverage();
		}
		// Scores 1 to 13 leave 2 to 13 in the list, while the total of 91 counts all thirteen and
		// the average of 7 is 91 over 13.
		Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 }, stats.recentScores);
		Assert.Equal(13, stats.mostRecentScore);
		Assert.Equal(13, stats.scoreRecord);
		Assert.Equal(91, stats.scoreTotal);
		Assert.Equal(7.0, stats.scoreAverage, 5);
	}

	[Fact]
	public void MedalsAreAwardedByThresholdAndReportedOnce()
	{
		Stats stats = Stats.instance;
		stats.medalsCollectedGame[(int)MedalIndex.TotalScore] = 1;
		// TotalScore has 1 from this game and screen clears reach the threshold at index 1; after
		// awarding, the counts read two bronze and one silver.
		stats.screenClearsTotal = Medal.valueThresholds[1];
		stats.AwardMedals();

		Assert.Equal(1, stats.medalsCollected[(int)MedalIndex.TotalScore]);
		Assert.Equal(Medal.valueThresholds[1], stats.medalsCollected[(int)MedalIndex.ScreenClearsTotal]);
		Assert.Equal(2, stats.nrOfBronzeMedals);
		Assert.Equal(1, stats.nrOfSilverMedals);
		Assert.Equal(0, stats.nrOfGoldMedals);
		Assert.True(stats.HasNewMedals());

		stats.ResetReportedMedals();
		Assert.False(stats.HasNewMedals());
	}
}
