/// <summary>
/// The endless game: two new rows a drop, a ball every drop, over when the stack passes the top.
/// </summary>
public class BallGameLogicNormal : BallGameLogic
{
	public BallGameLogicNormal(BallGame game) : base(game)
	{
	}

	public override void StartNewGame()
	{
		game.SpawnPegs();
		game.SpawnPegs();
	}

	public override void AddNewBall()
	{
		if (!ballGone)
		{
			return;
		}

		game.AddBall();

		if (game.starRequested)
		{
			game.ball.SetBallType(BallTypes.Fever);
		}
	}

	public override bool IsGameOver()
	{
		if (!StackPassedTop())
		{
			return false;
		}

		game.GameOver();
		return true;
	}

	public override void GameOver(NMLabel recordLabel, FSprite recordBadge, BallStash ballStash, NMButton buttonRetry, ButtonBombs buttonBombs)
	{
		base.GameOver(recordLabel, recordBadge, ballStash, buttonRetry, buttonBombs);

		Stats stats = Stats.instance;
		bool goesOn = game.secondChanceUsed;
		if (goesOn)
		{
			// The game was recorded at its first end; its entry now takes the points scored since.
			stats.scoreTotal -= stats.scoreLast;
			stats.scoreAverage += (stats.scoreGame - stats.scoreLast) / (double)stats.scoreAverageCount;
			stats.recentScoreIdx--;
		}
		stats.scoreLast = stats.scoreGame;
		stats.UpdateRecords();
		if (!goesOn)
		{
			stats.UpdateAverage();
			stats.gamesPlayed++;
			if (stats.scoreGame == 0)
			{
				stats.zeroPointsGameOvers++;
			}
		}
		stats.AwardMedals();
		// The medals just awarded are not added again when the game goes on after a second chance.
		System.Array.Clear(stats.medalsCollectedGame, 0, stats.medalsCollectedGame.Length);
		stats.Save();
	}
}
