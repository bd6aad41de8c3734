using UnityEngine;

/// <summary>
/// A coin in a row of pegs; collecting it adds to the coin balance.
/// </summary>
public class Coin : Pickup
{
	public static Coin Create(World world)
	{
		Coin coin = new GameObject("Coin").AddComponent<Coin>();
		coin._world = world;
		coin.holder = new FContainer();
		world.coinHolder.AddChild(coin.holder);
		return coin;
	}

	public void Init(float x, float y, int pegNr, int rowNr)
	{
		Init(x, y, pegNr, rowNr, "Coin");
	}

	public override void Destroy()
	{
		base.Destroy();
		_world.coins.Remove(this);
	}
}
