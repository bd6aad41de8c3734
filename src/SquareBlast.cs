/// <summary>
/// A widening square that turns as it goes, left by a square peg.
/// </summary>
public class SquareBlast : Blast
{
	public float rotationSpeed;

	public SquareBlast() : base("Particles/SquareRing")
	{
	}

	public override void Update(float time)
	{
		base.Update(time);
		rotation += rotationSpeed * time;
	}
}
