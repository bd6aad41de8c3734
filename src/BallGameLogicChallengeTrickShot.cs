/// <summary>
/// A fixed layout to clear with the challenge's balls; the field does not rise.
/// </summary>
public class BallGameLogicChallengeTrickShot : BallGameLogic
{
	public BallGameLogicChallengeTrickShot(BallGame game) : base(game)
	{
	}

	public override void StartNewGame()
	{
		StartChallenge();
	}

	public override void AddNewBall()
	{
		if (ballGone && game.ballStash.TakeBall())
		{
			game.AddBall();
		}
	}

	/// <summary>
	/// Cleared when every peg is gone, failed when the balls ran out first.
	/// </summary>
	public override bool IsGameOver()
	{
		cleared = game.world.CountEnabledPegs() == 0;

		if (!cleared && !noBallLeft)
		{
			return false;
		}

		game.GameOver();
		return true;
	}
}
