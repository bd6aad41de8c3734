using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A burst of particle sprites from one point: each flies outward at the emitter's speed in a
/// random direction, falls with its gravity, turns, scales and fades over its life.
/// </summary>
public class ParticleEmitter
{
	private class Particle
	{
		public FSprite sprite;
		public Vector2 velocity;
		public float age;
	}

	private string _elementName;
	private FContainer _layer;
	private int _maxParticles;
	private List<Particle> _particles = new List<Particle>();

	public Vector2 position;
	public Color color = Color.white;
	public float speed = 100.0f;
	public float life = 1.0f;
	public float gravity;
	public float spin;
	public float startScale = 1.0f;
	public float endScale;

	public ParticleEmitter(string elementName, FContainer layer, int maxParticles)
	{
		_elementName = elementName;
		_layer = layer;
		_maxParticles = maxParticles;
	}

	/// <summary>
	/// Sends out up to the emitter's maximum of particles at once.
	/// </summary>
	public void Emit(int amount)
	{
		for (int i = 0; i < amount && _particles.Count < _maxParticles; i++)
		{
			Particle particle = new Particle();
			float angle = NMRandom.Float(Mathf.PI * 2.0f);
			float particleSpeed = speed * NMRandom.Range(0.5f, 1.0f);
			particle.velocity = new Vector2(Mathf.Cos(angle) * particleSpeed, Mathf.Sin(angle) * particleSpeed);
			particle.sprite = new FSprite(_elementName);
			particle.sprite.color = color;
			particle.sprite.x = position.x;
			particle.sprite.y = position.y;
			particle.sprite.scale = startScale;
			_layer.AddChild(particle.sprite);
			_particles.Add(particle);
		}
	}

	public bool isDone
	{
		get { return _particles.Count == 0; }
	}

	public void Update(float time, float offsetX, float offsetY)
	{
		for (int i = _particles.Count - 1; i >= 0; i--)
		{
			Particle particle = _particles[i];
			particle.age += time;
			float p = particle.age / life;
			if (p >= 1.0f)
			{
				particle.sprite.RemoveFromContainer();
				_particles.RemoveAt(i);
				continue;
			}
			particle.velocity.y -= gravity * time;
			particle.sprite.x += particle.velocity.x * time + offsetX;
			particle.sprite.y += particle.velocity.y * time + offsetY;
			particle.sprite.rotation += spin * time;
			particle.sprite.scale = NMMath.Lerp(startScale, endScale, p);
			particle.sprite.alpha = 1.0f - p;
		}
	}
}

/// <summary>
/// Runs up to a number of emitters at once, each with up to a number of particles; an emitter
/// whose particles are gone is dropped.
/// </summary>
public class ParticleSystems
{
	private int _maxEmitters;
	private int _maxParticles;
	private List<ParticleEmitter> _emitters = new List<ParticleEmitter>();

	public ParticleSystems(int maxEmitters, int maxParticles)
	{
		_maxEmitters = maxEmitters;
		_maxParticles = maxParticles;
	}

	/// <summary>
	/// With every emitter busy, the oldest one makes way.
	/// </summary>
	public ParticleEmitter AddParticleEmitter(string elementName, FContainer layer)
	{
		if (_emitters.Count >= _maxEmitters)
		{
			_emitters[0].Update(float.MaxValue, 0, 0);
			_emitters.RemoveAt(0);
		}
		ParticleEmitter emitter = new ParticleEmitter(elementName, layer, _maxParticles);
		_emitters.Add(emitter);
		return emitter;
	}

	public void Update(float time, float offsetX, float offsetY)
	{
		for (int i = _emitters.Count - 1; i >= 0; i--)
		{
			_emitters[i].Update(time, offsetX, offsetY);
			if (_emitters[i].isDone)
			{
				_emitters.RemoveAt(i);
			}
		}
	}
}
