/*
 * Draws a growing, fading ring; the owner calls Update each frame and drops the blast once it is
 * obsolete.
 */
using UnityEngine;

/// <summary>
/// A ring that widens to its end radius and fades, after an optional delay. Thicker rings are
/// stronger.
/// </summary>
public class Blast : FContainer
{
	protected FSprite _ring;
	protected float _thickness;
	protected float _progress;

	public float speed;
	public float radiusEnd;
	public float delay;
	public bool obsolete;

	public Blast() : this("Particles/Ring")
	{
	}

	protected Blast(string elementName)
	{
		_ring = new FSprite(elementName);
		AddChild(_ring);
		Reset(3.0f);
	}

	public void Reset(float thickness)
	{
		_thickness = thickness;
		_progress = 0.0f;
		delay = 0.0f;
		obsolete = false;
		// At scale 0 the ring stays unseen until Update runs.
		_ring.scale = 0.0f;
	}

	public Color color
	{
		set { _ring.color = value; }
	}

	public virtual void Update(float time)
	{
		if (delay > 0.0f)
		{
			delay -= time;
			return;
		}
		// speed is progress a second, so a speed of 2 ends in 0.5 s.
		_progress += time * speed;
		float radius = NMMath.Lerp_ease(0.0f, radiusEnd, Mathf.Min(1.0f, _progress), EaseMethods.easeMethodOutCubic);
		// The scale turns the eased radius into a diameter over the sprite's own width.
		_ring.scale = radius * 2.0f / _ring.element.sourceRect.width;
		// A thickness of 3 starts at alpha 0.6; 5 or more starts opaque.
		_ring.alpha = Mathf.Min(1.0f, _thickness / 5.0f) * (1.0f - Mathf.Min(1.0f, _progress));
		if (_progress >= 1.0f)
		{
			obsolete = true;
		}
	}
}
