using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The balls a challenge has left, as a row of small balls. A taken ball fades out in its place,
/// so the row keeps its width.
/// </summary>
public class BallStash : FContainer
{
	private const float BallSize = 10.0f;
	private const float Spacing = 4.0f;

	private List<FSprite> _balls = new List<FSprite>();
	private int _ballsLeft;

	public void SetBalls(int count)
	{
		RemoveAllChildren();
		_balls.Clear();
		_ballsLeft = count;

		float pitch = BallSize + Spacing;

		for (int i = 0; i < count; i++)
		{
			FSprite ball = new FSprite("Ball");
			ball.width = BallSize;
			ball.height = BallSize;
			ball.color = ThemeManager.instance.ballColor;
			ball.x = (i - (count - 1) * 0.5f) * pitch;
			AddChild(ball);
			_balls.Add(ball);
		}
	}

	/// <summary>
	/// Takes the leftmost ball still there; false when none is left.
	/// </summary>
	public bool TakeBall()
	{
		if (_ballsLeft <= 0)
		{
			return false;
		}

		_ballsLeft--;
		Go.to(_balls[_balls.Count - _ballsLeft - 1], 0.25f, new TweenConfig().floatProp("alpha", 0.0f));
		return true;
	}

	public int ballsLeft
	{
		get { return _ballsLeft; }
	}

	public float width
	{
		get { return Mathf.Max(0.0f, _balls.Count * (BallSize + Spacing) - Spacing); }
	}

	public float height
	{
		get { return BallSize; }
	}
}
