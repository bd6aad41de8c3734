/*
 * Plays one additive flash that fades out while easing larger as progress goes from 0 to 1, then
 * sets obsolete for its owner to act on.
 */
using UnityEngine;

public class Flash : FContainer
{
	private FSprite _flash;
	
	public float progress;
	
	public bool obsolete;
	
	public float speed;
	
	private float _baseAlphaBlast = 0.5f;
	
	private float _baseAlphaHalo = 0.75f;

	public float size;
	
	public Flash()
	{
		_flash = new FSprite("Particles/Flash");
		_flash.scale = 4f;
		_flash.shader = FShader.Additive;
		AddChild(_flash);
		
		Reset();
	}
	
	public void Reset()
	{
		obsolete = false;
		progress = 0f;
		size = 1f;
		speed = 3f;
		
		_flash.alpha = _baseAlphaBlast;
	}
	
	public void Update(float time)
	{
		progress += time*speed;
		
		// With the default speed of 3, progress reaches 1 once the summed time passes about 0.33,
		// taking alpha linearly from 0.5 to 0.
		_flash.alpha = _baseAlphaBlast-progress*_baseAlphaBlast;
		
		// Scale eases from 10 to 15 times size, replacing the constructor's scale of 4 on the
		// first Update.
		_flash.scale = NMMath.Lerp_ease(10f*size, 15f*size, progress, EaseMethods.easeMethodOutCubic);
		
		if(progress > 1f) obsolete = true;
	}
	
	public Color color
	{
		set { _flash.color = value; }
	}
}
