/// <summary>
/// Random numbers for the game, from the engine's.
/// </summary>
public static class NMRandom
{
	/// <summary>
	/// From 0 up to, not including, max.
	/// </summary>
	public static int Int(int max)
	{
		return UnityEngine.Random.Range(0, max);
	}

	public static float Float(float max)
	{
		return UnityEngine.Random.Range(0.0f, max);
	}

	public static float Range(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}
}
