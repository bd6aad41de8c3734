using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Short streaks that shoot from a point to another and fade out on the way.
/// </summary>
public class Spikes : FContainer
{
	private class Spike
	{
		public FSprite sprite;
		public Vector2 from;
		public Vector2 to;
		public float duration;
		public float progress;
	}

	private string _elementName;
	private List<Spike> _spikes = new List<Spike>();

	public Spikes(string elementName)
	{
		_elementName = elementName;
	}

	public void AddSpikeOn(float x1, float y1, float x2, float y2, float duration, Color color)
	{
		Spike spike = new Spike();
		spike.sprite = new FSprite(_elementName);
		spike.sprite.color = color;
		// The streak points along its path; Futile turns clockwise, so the angle is negated.
		spike.sprite.rotation = 90.0f - Mathf.Atan2(y2 - y1, x2 - x1) * 180.0f / Mathf.PI;
		spike.from = new Vector2(x1, y1);
		spike.to = new Vector2(x2, y2);
		spike.duration = duration;
		AddChild(spike.sprite);
		_spikes.Add(spike);
		UpdateSpike(spike);
	}

	public void Update(float time)
	{
		for (int i = _spikes.Count - 1; i >= 0; i--)
		{
			Spike spike = _spikes[i];
			spike.progress += time / spike.duration;
			if (spike.progress >= 1.0f)
			{
				spike.sprite.RemoveFromContainer();
				_spikes.RemoveAt(i);
			}
			else
			{
				UpdateSpike(spike);
			}
		}
	}

	private void UpdateSpike(Spike spike)
	{
		float p = EaseMethods.easeMethodOutCubic(spike.progress);
		spike.sprite.x = NMMath.Lerp(spike.from.x, spike.to.x, p);
		spike.sprite.y = NMMath.Lerp(spike.from.y, spike.to.y, p);
		spike.sprite.alpha = 1.0f - spike.progress;
	}
}
