/*
 * Holds the settings for a drawn border, namely its thickness, colour, gradient flag and top and
 * bottom quad slots, and lets them be copied into another border.
 */
using UnityEngine;

public class FDrawingBorder
{
	public Color color;
	public float thickness;
	public bool gradient;

	public FDrawingQuad topQuad = null;
	public FDrawingQuad bottomQuad = null;
	
	public FDrawingBorder (float thickness, Color color, bool gradient) 
	{
		this.thickness = thickness;
		this.gradient = gradient;
		this.color = color;

		this.topQuad = this.bottomQuad = null;
	}

	public FDrawingBorder (FDrawingBorder model)
	{
		this.Copy(model);
	}

	public FDrawingBorder Clone()
	{
		return new FDrawingBorder(this);
	}

	public void Copy(FDrawingBorder model)
	{
		this.thickness = model.thickness;
		this.gradient = model.gradient;
		this.color = model.color;

		// Copy assigns the model's quad fields directly, so Clone gives the new border the same
		// topQuad and bottomQuad values as its model.
		this.topQuad = model.topQuad;
		this.bottomQuad = model.bottomQuad;
	}
}
