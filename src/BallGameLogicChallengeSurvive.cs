/// <summary>
/// A fixed layout that rises two rows before each ball after the first; surviving every ball of
/// the challenge clears it.
/// </summary>
public class BallGameLogicChallengeSurvive : BallGameLogic
{
	public BallGameLogicChallengeSurvive(BallGame game) : base(game)
	{
	}

	public override void StartNewGame()
	{
		StartChallenge();
	}

	public override void AddNewBall()
	{
		if (!ballGone || game.ballStash.ballsLeft == 0)
		{
			return;
		}

		if (game.ballStash.ballsLeft < Core.currentChallenge.nrOfBalls)
		{
			game.SpawnPegs();
			game.SpawnPegs();
		}

		game.ballStash.TakeBall();
		game.AddBall();
	}

	/// <summary>
	/// Failed when the stack passes the top, cleared when the last ball is down without that.
	/// </summary>
	public override bool IsGameOver()
	{
		if (StackPassedTop())
		{
			cleared = false;
		}
		else if (noBallLeft)
		{
			cleared = true;
		}
		else
		{
			return false;
		}

		game.GameOver();
		return true;
	}
}
