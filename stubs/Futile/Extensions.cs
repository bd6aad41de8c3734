// Stand-ins for two Futile add-ons: the physics helper FPWorld (the game moves its balls itself)
// and the drawing extension's FDrawingQuad, both plain.
public class FPWorld
{
	public float pixelsPerMeter;

	public static FPWorld Create(float pixelsPerMeter)
	{
		return new FPWorld { pixelsPerMeter = pixelsPerMeter };
	}
}

public class FDrawingQuad
{
}
