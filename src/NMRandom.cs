/// <summary>
/// Random numbers for the game.
/// </summary>
public static class NMRandom
{
	private static System.Random _random = new System.Random();

	/// <summary>
	/// From 0 up to, not including, max.
	/// </summary>
	public static int Int(int max)
	{
		return _random.Next(max);
	}

	public static float Float(float max)
	{
		return (float)_random.NextDouble() * max;
	}

	public static float Range(float min, float max)
	{
		return min + Float(max - min);
	}
}
